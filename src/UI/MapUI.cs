/*
 * Shows one icon per destination in the game state, using each destination's sprite. Icon slots
 * beyond the destination count are hidden, and destinations beyond the icon array get no icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quavelia.PostPoners.UI
{
    /// <summary>
    /// Supports displaying the available and selected location as icons
    /// </summary>
    public class MapUI : MonoBehaviour
    {
        public Proto.GameState state;
        public Image[] icons;

        private void Start()
        {
            for (int i = 0; i < icons.Length; i++)
            {
                if (i < state.destinations.Count)
                    icons[i].sprite = state.destinations[i].Icon;

                icons[i].gameObject.SetActive(i < state.destinations.Count);
            }
        }
    }
}
