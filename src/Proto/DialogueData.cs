/*
 * Holds the lines of a conversation as Text entries, each flagged as the player's or not and
 * tagged with a mood, and announces every added line and every clear through static events.
 */
using System.Collections.Generic;
using UnityEngine;
using static Quavelia.PostPoners.Proto.DialogueData;

namespace Quavelia.PostPoners.Proto
{
    [CreateAssetMenu(fileName = "Dialogue", menuName = "Post Poners/Proto/Dialogue")]
    public class DialogueData : ScriptableObject
    {
        public enum Mood
        {
            Happy,
            Angry,
            Sad,
            Confused,
        }

        public delegate void DialogueAddedEvt(Text text);
        public delegate void DialogueClearedEvt();

        public struct Text
        {
            public bool player;
            public string text;
            public Mood mood;
        }

        /// <summary>
        /// The events are static, so listeners hear additions and clears from every DialogueData
        /// asset; they are null with no subscriber, hence the ?.Invoke calls.
        /// </summary>
        public static event DialogueAddedEvt DialogueAddedEvent;
        public static event DialogueClearedEvt DialogueClearEvent;

        private List<Text> conversation = new List<Text>();

        public void AddConversation(bool isPlayer, string text, Mood mood = Mood.Happy)
        {
            Text addedText = new Text()
            {
                mood = mood,
                text = text,
                player = isPlayer
            };
            conversation.Add(addedText);
            DialogueAddedEvent?.Invoke(addedText);
        }

        public void Clear()
        {
            conversation.Clear();
            DialogueClearEvent?.Invoke();
        }
    }
}
