using UnityEngine;

namespace Quavelia.PostPoners
{
    /// <summary>
    /// Script that actives a game object if the game is at a certain day.
    /// This allows for progression of the environment.
    /// </summary>
    public class ProgressionElement : MonoBehaviour
    {
        public Proto.GameState state;

        public GameObject obj;
        public int activeFromDay;

        private void Start()
        {
            // Evaluated only once at Start, so a change of day takes effect only when the scene
            // loads again.
            obj.SetActive(state.day >= activeFromDay);
        }
    }
}
