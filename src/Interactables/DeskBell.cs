/*
 * Turns the bell's collider button into a ding, a pony spawn request to the game manager, and a
 * hammer that dips on press and returns on release.
 */
using Quavelia.PostPoners.Proto;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Attached to the bell gameobject, the bell object will then spawn new ponies upon being pressed.
    /// </summary>
    public class DeskBell : MonoBehaviour
    {
        public GameManager gameManager;

        public AudioSource source;
        public AudioClip bellDingSound;
        public Transform bellHammer;

        private ColliderButton colliderButton;
        private Vector3 bellHammerStartPos;

        private Tween bellHammerTween;

        private void Start()
        {
            colliderButton = GetComponent<ColliderButton>();

            // Press and release are wired to different events: onPress dips the hammer and onClick
            // lifts it back.
            colliderButton.onPress.AddListener(BellPressed);
            colliderButton.onClick.AddListener(BellReleased);

            // Cached once so both tweens aim at fixed points; reading the live position mid-tween
            // would let the rest point drift.
            bellHammerStartPos = bellHammer.position;
        }

        private void BellPressed()
        {
            source.PlayOneShot(bellDingSound);
            gameManager.TrySpawnNewPony();

            // Killing the running tween first keeps a press and a release from moving the hammer
            // at the same time. A null tween is skipped.
            bellHammerTween?.Kill();
            bellHammerTween = bellHammer.DOMove(bellHammerStartPos + Vector3.down * 0.1f, 0.1f).SetEase(Ease.OutBounce);
        }

        private void BellReleased()
        {
            bellHammerTween?.Kill();
            bellHammerTween = bellHammer.DOMove(bellHammerStartPos, 0.1f).SetEase(Ease.OutBounce);
        }
    }
}
