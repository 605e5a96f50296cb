/*
 * Lets the player ask the pony at the desk a question with a UI button: the question appears as a
 * player line, and a second later the answer appears as the pony's line, built from a response
 * template and a value read from GameState.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Quavelia.PostPoners.Proto
{
    [RequireComponent(typeof(Button))]
    public class QuestionButton : MonoBehaviour
    {
        public enum ResponseValue
        {
            Destination,
            MailType,
        }

        public GameState state;
        public DialogueData dialogue;
        public string question;
        public string response;
        public ResponseValue responseValue;
        private float cooldown = 5;

        private double askTime;

        private Button button;

        // Start is called before the first frame update
        void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(Click);
        }

        private void Click()
        {
            // Clicks count only while a pony is at the desk and no conversation runs, and only
            // once cooldown (5) seconds of real time, unaffected by time scale, have passed since
            // the last accepted click.
            if (!state.ponyAtDesk || state.inConversation)
                return;
            if (Time.realtimeSinceStartup < askTime + cooldown)
                return;

            askTime = Time.realtimeSinceStartup;
            var seq = DOTween.Sequence();
            seq.AppendCallback(() => dialogue.AddConversation(true, question, DialogueData.Mood.Happy));
            seq.AppendInterval(1);
            // response is a format string whose {0} takes GetResponseValue(), read when this
            // callback runs one second later.
            seq.AppendCallback(() => dialogue.AddConversation(false, string.Format(response, GetResponseValue()), DialogueData.Mood.Happy));
            seq.Play();
        }

        public string GetResponseValue()
        {
            switch (responseValue)
            {
                case ResponseValue.Destination:
                    return state.CurrentPony.Mail.Dest.DestName;
                case ResponseValue.MailType:
                    return "Regular";
                default:
                    return "";
            }
        }
    }
}
