/*
 * Holds one pony's look, name and mail, and fills in anything not supplied with random values. The
 * constructor treats a null name or a fully transparent colour as absent, and it always picks the
 * pony type at random. The name lists and random helpers are static and shared by all ponies. The
 * serialized fields back the public properties, of which only the type is read-only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    [System.Serializable]
    public class PonyData
    {
        /// <summary>
        /// Types
        /// Earth
        /// Unicorn
        /// Pegasus
        /// </summary>
        public enum PonyType
        {
            Earth,
            Unicorn,
            Pegasus
        }

        [SerializeField]
        private string fullName;
        [SerializeField]
        private PonyType type;
        [SerializeField]
        private Color coatColor;
        [SerializeField]
        private Color maneColor;
        [SerializeField]
        private Color eyeColor;

        /// <summary>
        /// Not set by the constructor; callers assign it through Mail.
        /// </summary>
        [SerializeField]
        private MailData mail;

        private static List<string> FirstNames = new List<string>()
        {
            "Apple",
            "Orange",
            "Pear",
            "Melon",
            "Rainbow",
            "Linky",
            "Cherry",
            "Berry",
            "Swirly",
            "Cloudy",
            "Clear",
            "Fluffy",
            "Vinyl",
            "Lyra",
            "Cheer",       
            "Hoofy",         
            "Blue",
        };

        private static List<string> SurNames = new List<string>()
        {
            "Shine",
            "Berry",
            "Drop",
            "Fall",
            "Pearl",
            "Twinkle",
            "Swirl",
            "Twirl",
            "Skies",
            "Show",
            "Melody",
            "Heartstrings",
            "Hooves",
            "Bloom"
        };

        /// <summary>
        /// Create new pony
        /// </summary>
        /// <param name="name">Full Name of pony (Optional)</param>
        /// <param name="coat">coat color of pony (Optional)</param>
        /// <param name="mane">mane color of pony (Optional)</param>
        /// <param name="eye">Eye color of pony (Optional)</param>
        public PonyData(string name, Color coat, Color mane, Color eye)
        {
            // A null name gets a generated one, while an empty string is kept as given.
            fullName = name;
            if (fullName == null)
                fullName = GetName();
            coatColor = coat;
            maneColor = mane;
            eyeColor = eye;
            // Alpha zero marks a colour as unset, so Color.clear yields a random pastel, while any
            // other alpha keeps the given colour.
            if(coatColor.a == 0)
            {
                coatColor = GetRandomPastelColor();
            }
            if(maneColor.a == 0)
            {
                maneColor = GetRandomPastelColor();
            }
            if(eyeColor.a == 0)
            {
                eyeColor = GetRandomPastelColor();
            }
            type = randomType();
        }

        PonyType randomType()
        {
            // The integer Range excludes 3, so each of the three types is equally likely.
            int type = UnityEngine.Random.Range(0, 3);
            if (type == 0)
                return PonyType.Earth;
            if (type == 1)
                return PonyType.Unicorn;
            return PonyType.Pegasus;
        }

        Color GetRandomPastelColor()
        {
            // Any hue is possible, with saturation from 0.5 to 0.8 and brightness from 0.7 to 1.0.
            return Color.HSVToRGB(UnityEngine.Random.value, 0.5f + 0.3f * UnityEngine.Random.value, 0.7f + 0.3f * UnityEngine.Random.value);
        }

        string GetName()
        {
            // The integer Range excludes the count, so every entry in the list can be picked.
            string rtn = FirstNames[UnityEngine.Random.Range(0, FirstNames.Count)];
            // About half of all names get a surname, for example "Cherry" or "Cherry Bloom".
            if (UnityEngine.Random.value > 0.5f)
                rtn = rtn + " " + SurNames[UnityEngine.Random.Range(0, SurNames.Count)];
            return rtn;
        }

        #region getters & setters
        public PonyType Type { get { return type; } }
        public string FullName { get => fullName; set => fullName = value; }
        public Color CoatColor { get => coatColor; set => coatColor = value; }
        public Color ManeColor { get => maneColor; set => maneColor = value; }
        public Color EyeColor { get => eyeColor; set => eyeColor = value; }
        public MailData Mail { get => mail; set => mail = value; }

		#endregion
	}
}
