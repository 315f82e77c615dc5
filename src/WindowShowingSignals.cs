/*
 * Parameterless signals that request the terms-updated notice or showing and hiding the login,
 * register and profile windows.
 */
using UnityEngine;
using strange.extensions.signal.impl;

// Tnc stuff
public class TermsUpdateSignal : Signal
{
}

public class ShowLoginSignal : Signal
{
}

public class HideLoginSignal : Signal
{
}

public class ShowRegisterSignal : Signal
{
}

public class HideRegisterSignal : Signal
{
}

public class ShowProfileSignal : Signal
{
}

public class HideProfileSignal : Signal
{
}
