/*
 * Writes the state's "message" string to the Unity console at the severity chosen in type, passing
 * the state's gameObject as the log context. The public Log, Warning and Error methods can also be
 * called directly, and all of them do nothing while enableLogging is false.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Log Message Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Log Message Command")]
    public class LogMessageCommand : DelegatorCommandData
    {
        public enum LogLevel
        {
            Info = 0,
            Warning = 1,
            Error = 2
        }

        public LogLevel type;
        public bool enableLogging = true;

        public override void Execute(CommandStateCache state)
        {
            string msg = state.GetString("message");

            // A null or empty message logs nothing at any level.
            if (string.IsNullOrEmpty(msg))
                return;

            switch (type)
            {
                case LogLevel.Info:
                    Log(msg, state.gameObject);
                    break;
                case LogLevel.Warning:
                    Warning(msg, state.gameObject);
                    break;
                case LogLevel.Error:
                    Error(msg, state.gameObject);
                    break;
                // An enum value outside 0 to 2, possible through a cast or edited data, falls here
                // and logs nothing.
                default:
                    return;
            }
        }

        public void Log(string message, Object caller)
        {
            if (enableLogging)
                Debug.Log(message, caller);
        }

        public void Warning(string message, Object caller)
        {
            if (enableLogging)
                Debug.LogWarning(message, caller);
        }

        public void Error(string message, Object caller)
        {
            if (enableLogging)
                Debug.LogError(message, caller);
        }

        //
        // Default indentical callbacks without the caller object passed as a parameter
        //

        public void Log(string message)
        {
            // A null context object logs the message with no object to highlight in the console.
            Log(message, null);
        }

        public void Warning(string message)
        {
            Warning(message, null);
        }

        public void Error(string message)
        {
            Error(message, null);
        }
    }
}
