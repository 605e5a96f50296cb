// Stand-in for the Unity engine's audio mixer: it stores each value set and reports it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Runtime.Report("mixer " + name + " " + Runtime.Number(value));
            return true;
        }
    }
}
