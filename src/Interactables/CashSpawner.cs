using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.Tools;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Supports the spawning of the inital "Cash" necessary to spend on stamps and the exchange of the money with the pony.
    /// </summary>
    public class CashSpawner : MonoBehaviour
    {
        public GameState state;
        public DialogueData dialogue;
        public CashRegister cashRegister;
        public ColliderButton askButton;

        public Collider2D tableArea;
        public Collider2D giveBackArea;
        public Collider2D cashRegisterArea;

        /// <summary>
        /// Sorting order used once a bit drops into the register so it renders behind it.
        /// </summary>
        private int sortOrderInCashRegister = 4;

        public Transform startPosition;
        public Transform deskPosition;
        public Transform coinDepositPosition;
        public GameObject bitPrefab;

        public AudioSource audioSource;
        public AudioClip pickupSound;
        public AudioClip dropSound;
        public AudioClip cashSpawnSound;

        private double askTime;
        private bool givenBack = false;
        /// <summary>
        /// Seconds between asks, measured in real time so pausing does not shorten it.
        /// </summary>
        private float cooldown = 3f;

        private PoissonSampling sampling;

        void Start()
        {
            sampling = new PoissonSampling
            {
                minDistance = 0.25f,
                sampleRetries = 25,
                dimensions = new Vector2(10f, 10f)
            };

            askButton.onClick.AddListener(AskMoney);
        }

        /// <summary>
        /// Logic for the pony asking for the cash from the player is done here.
        /// </summary>
        public void AskMoney()
        {
            // The amount asked for equals the register's current total; nothing is asked when it
            // is zero.
            int amount = cashRegister.CurrentValue;

            if (amount == 0 || state.inConversation || !state.ponyAtDesk)
                return;

            if (Time.realtimeSinceStartup < askTime + cooldown)
                return;

            givenBack = false;
            askTime = Time.realtimeSinceStartup;

            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(() => dialogue.AddConversation(isPlayer: true, $"That'll be {amount} bits, please.", DialogueData.Mood.Happy));
            seq.AppendInterval(1f);

            // Asking for more than the stamps required plus 4 gets a refusal and no coins; the
            // cooldown still restarts, because askTime is set before this check.
            if (amount > state.CurrentPony.Mail.StampsRequired + 4)
            {
                seq.AppendCallback(() => dialogue.AddConversation(isPlayer: false, $"That seems like way too much!", DialogueData.Mood.Angry));
                return;
            }
            seq.AppendCallback(() => dialogue.AddConversation(isPlayer: false, $"Here you go! {amount} bits", DialogueData.Mood.Happy));
            // Added as soon as it is granted, before the spawn animation, while the reply dialogue
            // is only queued.
            state.askedMoneyAmount += amount;
            SpawnMoney(amount);
        }

        /// <summary>
        /// Spawns bits of money, with tweening animation. 
        /// The bits are also spawned in a "random" pattern, such that they don't spawn directly next to eachother and they all fit later.
        /// </summary>
        /// <param name="amount"></param>
        private void SpawnMoney(int amount)
        {
            // Sample the desired poisson region and get a list of added position
            List<Vector2> sample = sampling.SampleRegion();

            // Assumes the Poisson sample holds at least amount points; a larger amount would index
            // past the end of the list.
            for (int i = 0; i < amount; i++)
            {
                // Calculate relative position
                Vector2 relativePos = sample[i] - sampling.Middle;
                // Centres the sample on the desk, e.g. with a 10 by 10 region a point at (6, 5)
                // lands 1 unit right of the desk.
                Vector2 pos = relativePos + (Vector2)deskPosition.position;

                // Spawn bit

                GameObject bitInstance = Instantiate(bitPrefab);
                bitInstance.GetComponent<TableItem>().tableCollider = tableArea;
                DragInput dragInput = bitInstance.GetComponent<DragInput>();
                // Dragging stays off until the spawn animation finishes in OnComplete, so a bit
                // cannot be grabbed mid-tween.
                dragInput.enabled = false;
                dragInput.onDragDone.AddListener(() => CheckForDrop(bitInstance.GetComponent<BitInstance>()));
                dragInput.onDragStart.AddListener(() =>
                {
                    audioSource.PlayOneShot(pickupSound);
                });

                // Start from a scaled down poisson region
                bitInstance.transform.position = relativePos * 0.01f + (Vector2)startPosition.position;
                bitInstance.transform.localScale = Vector3.one * 0.2f;
                bitInstance.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));

                // Animate
                Sequence seq = DOTween.Sequence();
                seq.Append(bitInstance.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutCirc));
                seq.AppendCallback(() =>
                {
                    audioSource.PlayOneShot(cashSpawnSound);
                });
                seq.AppendInterval(0.2f);
                seq.Append(bitInstance.transform.DOPunchScale(Vector3.one * 0.1f, 0.6f).SetEase(Ease.OutBounce));
                seq.OnComplete(() => dragInput.enabled = true);

                // Runs alongside the scale sequence instead of inside it, so the bit moves while
                // it grows.
                bitInstance.transform.DOMove(pos, 1f).SetEase(Ease.OutCubic);
            }
        }

        /// <summary>
        /// Checks if the given bit is inside the cash register or the pony area.
        /// If so it will drop the object here.
        /// </summary>
        /// <param name="bit"></param>
        public void CheckForDrop(BitInstance bit)
        {
            // Both checks run; if the areas overlap, one bit could be handled by both drops.
            if (cashRegisterArea.OverlapPoint(bit.transform.position))
                DropOffAtRegister(bit);
            if (giveBackArea.OverlapPoint(bit.transform.position))
                DropOffAtPony(bit);
        }

        /// <summary>
        /// Gives the instance back to the pony
        /// </summary>
        /// <param name="bit"></param>
        public void DropOffAtPony(BitInstance bit)
        {
            // A bit dropped at the pony while it is away or talking is simply left where it is.
            if (!state.ponyAtDesk || state.inConversation)
                return;
            if (!givenBack)
                dialogue.AddConversation(isPlayer: true, $"Here are some bits back", DialogueData.Mood.Happy);
            audioSource.PlayOneShot(dropSound);
            givenBack = true;
            // Each returned bit lowers the asked amount by one.
            state.askedMoneyAmount--;

            Destroy(bit.gameObject);
        }

        /// <summary>
        /// Gets the instance into the register
        /// </summary>
        /// <param name="bit"></param>
        private void DropOffAtRegister(BitInstance bit)
        {
            audioSource.PlayOneShot(dropSound);

            Sequence seq = DOTween.Sequence();
            seq.Append(bit.transform.DOMove(coinDepositPosition.position, 0.3f));
            seq.AppendCallback(() =>
            {
                // The sorting order changes between the two moves so the bit seems to fall into
                // the slot.
                bit.GetComponentInChildren<SpriteRenderer>().sortingOrder = sortOrderInCashRegister;
            });
            seq.Append(bit.transform.DOMove(coinDepositPosition.position + Vector3.down * 0.4f, 0.1f));
            seq.OnComplete(() =>
            {
                Destroy(bit.gameObject);
            });
        }
    }
}
