using System;
using PlayFab;

public static class PlayFabErrorExtensions
{
    /// <summary>
    /// Wraps a PlayFab error so it can reject a promise, which takes an exception.
    /// </summary>
    public static PlayFabServiceException ToException(this PlayFabError error)
    {
        return new PlayFabServiceException(error);
    }
}

/// <summary>
/// PlayFab Exception
/// </summary>
public class PlayFabServiceException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlayFabServiceException"/> class.
    /// </summary>
    public PlayFabServiceException(PlayFabError source)
    {
        this.Error = source;
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public PlayFabError Error { get; private set; }

    /// <summary>
    /// Gets a message that describes the current exception.
    /// </summary>
    /// <value>The message.</value>
    public override string Message
    {
        get
        {
            // The message is built from the wrapped error on each read and is never stored.
            return Error.GenerateErrorReport();
        }
    }
}
