/*
 * Command that has an injected event name and settings dictionary; its Execute body is empty.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

public class PlayerDataCommand : Command
{
	[Inject]
	public string EventName{get;set;}
	[Inject]
    public Dictionary<string, object> settings { get; set; }

	public override void Execute()
	{
	}

	
}
