using Quavelia.PostPoners.UI;
using UnityEngine;
using static Quavelia.PostPoners.Scenes.SceneKit;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's scene files: the "Main Menu" scene.
    /// </summary>
    public static class MainMenuScene
    {
        /// <summary>
        /// Places the camera, event system, audio manager and the menu with its three buttons.
        /// </summary>
        public static void Build()
        {
            CameraAndEventSystem();
            MakeAudioManager();
            Transform canvas = Child("Canvas").transform;
            var menu = Child("Menu", canvas).AddComponent<MainMenuUI>();
            menu.state = GameAssets.State;
            UiButton("New Game", menu.transform, menu.NewGame);
            menu.continueButton = UiButton("Continue", menu.transform, menu.Continue);
            menu.quitButton = UiButton("Quit", menu.transform, menu.Quit);
        }
    }
}
