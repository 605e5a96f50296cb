/*
 * Shows the tutorial pages for the current day, where each day's pages are the children of one of
 * four containers. Start picks the container from the day, hides all pages and wires the buttons,
 * then opens page zero. UpdateUI swaps the visible page and plays the page sound. It also shows
 * next and previous only when a neighbouring page exists, and changes the close label from Skip to
 * Close once the last page has been reached.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Quavelia.PostPoners
{
    /// <summary>
    /// SUpports management of the tutorial pages.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public Proto.GameState state;

        public GameObject rootPanel;
        public Button next;
        public Button prev;
        public Button close;
        public TextMeshProUGUI closeButtonText;

        public Transform objectsDay1;
        public Transform objectsDay2;
        public Transform objectsDay3;
        public Transform objectsDay4;
        public AudioSource audioSource;
        public AudioClip pageSound;

        private Transform objects;
        private int tutIndex;
        private bool seenLastPage = false;

        private void Start()
        {
            objectsDay1.gameObject.SetActive(false);
            objectsDay2.gameObject.SetActive(false);
            objectsDay3.gameObject.SetActive(false);
            objectsDay4.gameObject.SetActive(false);

            switch (state.day)
            {
                case 1:
                    objects = objectsDay1;
                    break;
                case 2:
                    objects = objectsDay2;
                    break;
                case 3:
                    objects = objectsDay3;
                    break;
                case 4:
                    objects = objectsDay4;
                    break;
            }

            objects.gameObject.SetActive(true);

            // All pages start hidden, so UpdateUI only has to hide the page it last showed.
            for (int i = 0; i < objects.childCount; i++)
            {
                objects.GetChild(i).gameObject.SetActive(false);
            }

            next.onClick.AddListener(MoveNext);
            prev.onClick.AddListener(MovePrev);
            close.onClick.AddListener(CloseTutorial);

            OpenMessage();
        }

        /// <summary>
        /// Reset the states of the tutorial messages
        /// </summary>
        public void OpenMessage()
        {
            rootPanel.SetActive(true);
            UpdateUI(0);
        }

        /// <summary>
        /// Move to the next page if possible
        /// </summary>
        public void MoveNext()
        {
            // No bound check here; this relies on the next button being hidden on the last page.
            UpdateUI(tutIndex + 1);
        }

        /// <summary>
        /// Move to the previous page if possible
        /// </summary>
        public void MovePrev()
        {
            UpdateUI(tutIndex - 1);
        }

        /// <summary>
        /// Shows the page at the given index and updates the navigation buttons
        /// </summary>
        private void UpdateUI(int index)
        {
            // Hides the page at the old index before it changes. On the first call the index is 0,
            // the same page about to be shown, so hiding it is harmless.
            objects.GetChild(tutIndex).gameObject.SetActive(false);

            tutIndex = index;
            audioSource.PlayOneShot(pageSound);

            // With three pages, index 2 gives showNext false and index 0 gives showPrev false.
            bool showNext = tutIndex + 1 < objects.childCount;
            bool showPrev = tutIndex - 1 >= 0;

            objects.GetChild(tutIndex).gameObject.SetActive(true);

            // Latches: once the last page has been seen, the label stays Close even after paging
            // back.
            if (!seenLastPage)
                seenLastPage = tutIndex == objects.childCount - 1;

            closeButtonText.text = seenLastPage ? "Close" : "Skip";

            next.gameObject.SetActive(showNext);
            prev.gameObject.SetActive(showPrev);
        }

        public void CloseTutorial()
        {
            rootPanel.SetActive(false);
        }
    }
}
