/*
 * Listens to the static log event and, for each message, instantiates a prefab under the log
 * parent and fills in its text. It then fades the prefab in while sliding its first child up into
 * place.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Quavelia.PostPoners.Logging.UI
{
    /// <summary>
    /// Supports the display of the logging messages to the player
    /// </summary>
    public class LoggingUI : MonoBehaviour
    {
        public GameObject logPrefab;
        public Transform logParent;

        private void Start()
        {
            LoggingData.LogAddedEvent += LoggingData_LogAddedEvent;
        }

        private void OnDestroy()
        {
            // The event is static, so without this it would keep calling into a destroyed
            // component.
            LoggingData.LogAddedEvent -= LoggingData_LogAddedEvent;
        }

        private void LoggingData_LogAddedEvent(string message)
        {
            GameObject messageObj = Instantiate(logPrefab, logParent);
            messageObj.GetComponentInChildren<TextMeshProUGUI>().text = message;

            // Animate the new log
            CanvasGroup group = messageObj.GetComponent<CanvasGroup>();
            group.alpha = 0f;
            group.DOFade(1f, 1f);

            Transform textObj = messageObj.transform.GetChild(0);
            // Saved before the offset so the tween brings the text back to its layout position
            // from 200 units below.
            Vector2 localPos = textObj.localPosition;
            textObj.localPosition += Vector3.down * 200f;
            textObj.DOLocalMove(localPos, 0.5f);
        }
    }
}
