using UnityEngine;
using UnityEngine.UI;

namespace Quavelia.PostPoners.Tools
{
    /// <summary>
    /// Pushes request to audio manager when a button is clicked
    /// </summary>
    public class ButtonAudio : MonoBehaviour
    {
        private Button button;
        private ColliderButton colliderButton;
        // Start is called before the first frame update
        void Start()
        {
            // Initialize and set listener for UI button
            button = GetComponent<Button>();
            // A GameObject may have either button type or both; each one present gets the click
            // sound.
            if (button)
            {
                button.onClick.AddListener(PlayClickAudio);
            }

            // Initialize and set listener for collider button
            colliderButton = GetComponent<ColliderButton>();
            if (colliderButton)
            {
                colliderButton.onClick.AddListener(PlayClickAudio);
            }
        }

        /// <summary>
        /// Plays the button click sound
        /// </summary>
        private void PlayClickAudio()
        {
            // AudioManager.Instance must exist by the time any button is clicked.
            AudioManager.Instance.PlayUISound();
        }
    }
}
