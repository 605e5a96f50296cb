/*
 * Main menu handlers: Continue is enabled only when the game state reports a save, New Game clears
 * the save before loading the game scene, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Quavelia.PostPoners.Proto;

namespace Quavelia.PostPoners.UI
{
    public class MainMenuUI : MonoBehaviour
    {
        public GameState state;
        public Button continueButton;
        public Button quitButton;

        private void Start()
        {
            continueButton.interactable = state.IsSaveAvailable();
        }

        public void NewGame()
        {
            state.ClearSave();
            LoadGame();
        }

        public void Continue()
        {
            LoadGame();
        }

        public void LoadGame()
        {
            // The name must match a scene in the build settings.
            SceneManager.LoadScene("Main Game");
        }

        public void Quit()
        {
            Application.Quit();
        }

    }
}
