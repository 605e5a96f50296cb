using System.Collections.Generic;
using Quavelia.PostPoners.Logging;
using Quavelia.PostPoners.Proto;
using UnityEngine;
using UnityEngine.Audio;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's scene and asset files: the assets
    /// both scenes share, made once on first use and kept loaded, as the engine keeps its assets.
    /// Art and sound are blank placeholders that carry only a readable name.
    /// </summary>
    public static class GameAssets
    {
        /// <summary>
        /// Invented towns in unlock order, with the base stamps a letter to each needs.
        /// </summary>
        static readonly (string town, int stamps)[] towns =
        {
            ("Brambleford", 1), ("Hollowmere", 1), ("Quillbrook", 2),
            ("Dunmarsh", 2), ("Fernhaven", 3), ("Saltcombe", 3),
        };

        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static readonly GameState State;
        public static readonly DialogueData Dialogue;
        public static readonly LoggingData Log;
        public static readonly AudioMixer Mixer;

        /// <summary>
        /// The register flippers' digit textures: empty first, then 0 to 9.
        /// </summary>
        public static readonly Texture2D[] Digits;

        static GameAssets()
        {
            State = ScriptableObject.CreateInstance<GameState>();
            // TimeUI reads the remainder of time / hourLength as minutes, so an hour lasts 60 s.
            State.hourLength = 60;
            State.endDay = 4;
            State.destinationsUnlocked = new[] { 3, 4, 5, 6 };
            State.poniesPerDay = new[] { 3, 4, 5, 6 };
            State.allDestinations = new Destination[towns.Length];
            for (int i = 0; i < towns.Length; i++)
            {
                Destination destination = ScriptableObject.CreateInstance<Destination>();
                destination.name = towns[i].town;
                destination.DestName = towns[i].town;
                destination.Stamps = towns[i].stamps;
                destination.Icon = Art(towns[i].town + " Icon");
                destination.LocationStamp = Art(towns[i].town + " Postmark");
                State.allDestinations[i] = destination;
            }

            Dialogue = ScriptableObject.CreateInstance<DialogueData>();
            Log = ScriptableObject.CreateInstance<LoggingData>();
            Mixer = new AudioMixer { name = "Main Mixer" };

            Digits = new Texture2D[11];
            Digits[0] = new Texture2D(1, 1) { name = "Digit Empty" };
            for (int i = 0; i < 10; i++)
                Digits[i + 1] = new Texture2D(1, 1) { name = "Digit " + i };
        }

        /// <summary>
        /// The blank sprite of that name (it takes its texture's name), made on first use.
        /// </summary>
        public static Sprite Art(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite sprite))
            {
                sprite = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                sprites[name] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// The silent clip of that name, made on first use.
        /// </summary>
        public static AudioClip Clip(string name)
        {
            if (!clips.TryGetValue(name, out AudioClip clip))
            {
                clip = AudioClip.Create(name, 1, 1, 44100, false);
                clips[name] = clip;
            }
            return clip;
        }
    }
}
