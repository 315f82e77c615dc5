/*
 * Tests internet access by downloading a file from the title's PlayFab API host on a coroutine
 * started through PlayFabDataStore, then records the outcome in IsInternetReachable.
 */
using strange.extensions.command.impl;
using System.Collections;
using UnityEngine;

	public class IsInternetUnreachableCommand : Command
	{
		[Inject]
		public PlayFabDataStore PlayFabDataStore { get; set; }

		[Inject]
		public InternetUnreachableSignal InternetUnreachableSignal { get; set; }

		public override void Execute()
		{
			// Retain keeps the command pending. The coroutine ends it with Fail on empty text and
			// Release otherwise.
			Retain();
			PlayFabDataStore.StartCoroutine(Ping());
		}

		private IEnumerator Ping()
		{
			string url = "https://{0}.playfabapi.com/crossdomain.xml";
			WWW www = new WWW(string.Format(url, PlayFabDataStore.TitleId));
			yield return www;
			if(string.IsNullOrEmpty(www.text))
			{
				PlayFabDataStore.IsInternetReachable = false;
				Fail();
			}
			else
			{
				PlayFabDataStore.IsInternetReachable = true;
				Release();
			}
		}
	}
