/*
 * Opens the string carried by the command state through Application.OpenURL.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Open URL Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Open URL")]
    public class OpenURLCommand : DelegatorCommandData
    {
        public override void Execute(CommandStateCache State)
        {
            // A missing state is reported to the console as an ArgumentNullException instead of
            // being thrown.
            if(State == null)
            {
                UnityEngine.Debug.LogException(new System.ArgumentNullException("State"));
                return;
            }

            OpenURL(State.String);
        }

        public void OpenURL(string url)
        {
            // Null or empty strings never reach Application.OpenURL; an error is logged instead.
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
            else
            {
                Debug.LogError($"Unable to open URL. Invalid URL path");
                return;
            }
        }
    }
}
