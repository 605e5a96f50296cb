/*
 * Checks the shared success and failure counts every frame, and when one changes, updates its text
 * and pops its icon. The cached counts start at 0, so nothing pops until a count moves away from
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Quavelia.PostPoners.Proto
{
    public class ScoreUI : MonoBehaviour
    {
        public Image successIcon;
        public Image failureIcon;
        public TextMeshProUGUI successText;
        public TextMeshProUGUI failureText;

        public GameState state;

        int success;
        int failed;

        private void Update()
        {
            if(success != state.success)
            {
                success = state.success;
                // Doubles the current scale, then bounces it back to 1 over one second.
                successIcon.transform.localScale *= 2;
                successIcon.transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce, 0.2f);
                successText.text = state.success.ToString();
            }
            if(failed != state.failed)
            {
                failed = state.failed;
                failureIcon.transform.localScale *= 2;
                failureIcon.transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBounce, 0.2f);
                failureText.text = state.failed.ToString();
            }
        }
    }
}
