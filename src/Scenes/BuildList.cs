using UnityEngine.SceneManagement;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's build settings: scene 0 is
    /// "Main Menu" and scene 1 "Main Game", the names the scripts load.
    /// </summary>
    public static class BuildList
    {
        /// <summary>
        /// Hands the engine the scenes it builds when one is loaded.
        /// </summary>
        public static void Register()
        {
            SceneManager.SetBuildList(("Main Menu", MainMenuScene.Build), ("Main Game", MainGameScene.Build));
        }
    }
}
