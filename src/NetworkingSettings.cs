/*
 * Holds networking state shared by injection: the connection target, NetworkManager and
 * NetworkClient references, and an authentication flag. It also lets plain code start coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public class NetworkingSettings
{
	public bool IsLocalNetwork;
	public string Host="localhost";
	public int Port=7777;

	public NetworkManager Manager;
	public NetworkClient Client;

	public bool IsClientAuthenticated;

	public MonoBehaviour runner { get; set; }
	
	//this method lets our model define coroutines for us, without importing monobehaviors
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		// Returns null without starting anything when the runner is missing, inactive or disabled.
		if (!runner)
			return null;

		if (!runner.gameObject.activeInHierarchy)
			return null;

		if (!runner.isActiveAndEnabled)
			return null;

		return runner.StartCoroutine(routine);
	}
}
