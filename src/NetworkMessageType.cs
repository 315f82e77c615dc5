/*
 * Adds two custom network message ids, Authenticate and OnAuthenticated, to MsgType.
 */
using UnityEngine.Networking;

public class NetworkMessageType : MsgType
{ 
	public const short Authenticate = 200;
	public const short OnAuthenticated = 201;
}
