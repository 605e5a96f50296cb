/*
 * Each time the end screen is enabled, it shows the overall success and failure totals read from
 * the shared game state.
 */
using UnityEngine;
using TMPro;

namespace Quavelia.PostPoners.Proto
{
    public class GameFinishedUI : MonoBehaviour
    {
        public TextMeshProUGUI totalSuccess;
        public TextMeshProUGUI totalFailure;

        public GameState state;

        private void OnEnable()
        {
            totalSuccess.text = string.Format("Total: {0}", state.totalSuccess);
            totalFailure.text = string.Format("Total: {0}", state.totalFailed);
        }
    }
}
