/*
 * Shows or hides the pause panel whenever the game manager raises its static pause event.
 */
using UnityEngine;
using UnityEngine.UI;
using Quavelia.PostPoners.Proto;

namespace Quavelia.PostPoners.UI
{
    /// <summary>
    /// Manages the visibility of the pause menu
    /// </summary>
    public class PauseUI : MonoBehaviour
    {
        public GameObject panel;
        public Button quitButton;

        private void Start()
        {
            GameManager.PauseEvent += GameManager_PauseEvent;
        }

        private void OnDestroy()
        {
            // The event is static, so without unsubscribing it would keep calling into this
            // destroyed object.
            GameManager.PauseEvent -= GameManager_PauseEvent;
        }

        private void GameManager_PauseEvent(bool paused)
        {
            panel.SetActive(paused);
        }
    }
}
