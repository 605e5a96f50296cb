using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Logging
{
    /// <summary>
    /// Very simple logging system that supports displaying strings to the player.
    /// </summary>
    [CreateAssetMenu(fileName = "Logging", menuName = "Post Poners/Logging")]
    public class LoggingData : ScriptableObject
    {
        public delegate void LogAddedEvt(string message);
        /// <summary>
        /// The event is static, so every listener hears logs from any LoggingData asset.
        /// </summary>
        public static event LogAddedEvt LogAddedEvent;

        /// <summary>
        /// Kept for the lifetime of the asset and never trimmed or read here.
        /// </summary>
        List<string> logs = new List<string>();

        /// <summary>
        /// Adds a log that will be displayed to the player
        /// </summary>
        public void AddLog(string log)
        {
            logs.Add(log);
            LogAddedEvent?.Invoke(log);
        }
    }
}
