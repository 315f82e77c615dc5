namespace BE
{
    /// <summary>Volumes (0 to 100) of the old music manager.</summary>
    public static class BESetting
    {
        public static int MusicVolume = 100;
        public static int SoundVolume = 100;
        public static int CrowdVolume = 100;
    }
}
