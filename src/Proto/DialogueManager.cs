/*
 * Shows the conversation in a UI chat: it listens to DialogueData's static events, spawns a bubble
 * prefab under chatParent for each added line and destroys all bubbles on a clear.
 */
using UnityEngine;
using TMPro;
using static Quavelia.PostPoners.Proto.DialogueData;
using DG.Tweening;

namespace Quavelia.PostPoners.Proto
{
    public class DialogueManager : MonoBehaviour
    {
        public DialogueData data;

        public GameObject responsePrefab;
        public GameObject instigatePrefab;
        public Transform chatParent;

        public float fadeAfterTime = 10;
        public float fadeLength = 1;

        private void Awake()
        {
            // Subscribing in Awake and unsubscribing in OnDestroy keeps the static events from
            // calling into a destroyed manager.
            DialogueData.DialogueAddedEvent += DialogueAddedEvent;
            DialogueData.DialogueClearEvent += DialogueClearEvent;
        }

        private void OnDestroy()
        {
            DialogueData.DialogueAddedEvent -= DialogueAddedEvent;
            DialogueData.DialogueClearEvent -= DialogueClearEvent;
        }

        private void DialogueClearEvent()
        {
            // Walks from the last child down so each index read stays in range.
            for (int i = chatParent.childCount - 1; i >= 0; i--)
            {
                Destroy(chatParent.GetChild(i).gameObject);
            }
        }

        private void DialogueAddedEvent(Text text)
        {
            // Player lines use instigatePrefab and others responsePrefab; the prefab needs a
            // CanvasGroup on its root, a TextMeshProUGUI below it and a first child for the
            // background.
            GameObject go = Instantiate(text.player ? instigatePrefab : responsePrefab, chatParent);
            go.GetComponentInChildren<TextMeshProUGUI>().text = text.text;
            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.DOFade(1, 1);

            Transform bgSprite = go.transform.GetChild(0);
            var startPos = (Vector2)bgSprite.localPosition;
            bgSprite.localPosition += Vector3.down * 200;
            bgSprite.DOLocalMove(startPos, 0.5f);
        }
    }
}
