/*
 * Each time the day-end screen is enabled, it writes the shared count of ponies left unhelped into
 * its text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Quavelia.PostPoners.Proto
{
    public class DayFinishedUI : MonoBehaviour
    {
        public TextMeshProUGUI remainingText;
        public Button quitButton;

        public GameState state;

        private void OnEnable()
        {
            remainingText.text = string.Format("{0}", state.unhelpedPonyCount);
        }
    }
}
