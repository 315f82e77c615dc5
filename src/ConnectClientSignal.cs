/*
 * Carries a host string and port number to ConnectClientCommand.
 */
using strange.extensions.signal.impl;

public class ConnectClientSignal: Signal<string,int>
{

}
