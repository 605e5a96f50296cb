/*
 * Shows or hides the banned-mail notice once at start, following the banned-countries switch in
 * the shared game state.
 */
using UnityEngine;
using TMPro;

namespace Quavelia.PostPoners.Proto
{
    public class BannedListUI : MonoBehaviour
    {
        public GameState state;
        public GameObject bannedListParent;
        public TextMeshProUGUI bannedText;

        void Start()
        {
            SetupList();
        }

        private void SetupList()
        {
            bannedListParent.SetActive(state.enableBannedCountries);
            if (!state.enableBannedCountries)
                return;
            // Only the first banned destination is named, so the list needs at least one entry
            // whenever the switch is on.
            bannedText.text = "All mail to " + state.bannedDestinations[0].DestName + " is banned";
        }
    }
}
