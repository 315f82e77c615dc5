/*
 * Holds the data for one splash screen: an ID, a title, two info strings, a float time value and
 * optional button data. Every field is public and can be set directly.
 */
using BE;

namespace BE
{
    [System.Obsolete("Use Zalvelix.ZalneZo.Models.SplashScreenData instead")]
    public class SplashScreenData
    {
        public ButtonData[] ButtonData;
        public string TitleText;
        public string Info1Str;
        public string Info2Str;
        public float TimeBased;
        public int ID;

        public SplashScreenData()
        {
        }

        /// <summary>
        /// buttonData defaults to null, so callers that leave it out get a screen with no
        /// ButtonData array, not an empty one.
        /// </summary>
        public SplashScreenData(int id, string title, string info1Str, string info2Str, float timeBased, ButtonData[] buttonData = null)
        {
            this.ID = id;
            this.TitleText = title;
            this.Info1Str = info1Str;
            this.Info2Str = info2Str;
            this.TimeBased = timeBased;
            this.ButtonData = buttonData;
        }
    }
}
