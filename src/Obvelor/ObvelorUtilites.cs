namespace Obvelor
{
    /// <summary>
    /// Binding names of the utility service.
    /// </summary>
    public static class ObvelorUtilites
    {
        /// <summary>Name of the MonoBehaviour binding that runs the service's coroutines.</summary>
        public const string CoroutineRunner = "ObvelorUtilites.CoroutineRunner";
    }
}
