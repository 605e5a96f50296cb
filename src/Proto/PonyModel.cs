/*
 * Displays the pony at the counter. It tints its sprites from PonyData, slides up or down, swaps
 * face sprites to match the mood of each non-player dialogue line, and answers snoot clicks and
 * attached stamps with scripted lines. Awake records the placed position as the shown one and
 * drops the pony 6 units below it, so Show and Hide tween between those two heights. Attached
 * objects stay on the pony until a Hide tween finishes; they are then destroyed and the attach
 * count starts again from zero, while the boop count resets as soon as Hide is called. The
 * dialogue events are static, so the subscriptions made in Awake are removed in OnDestroy.
 */
using Quavelia.PostPoners.Tools;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Quavelia.PostPoners.Proto
{
    public class PonyModel : MonoBehaviour
    {
        /// <summary>
        /// Boop sounds; one is picked at random for each boop.
        /// </summary>
        public List<AudioClip> clips = new List<AudioClip>();
        /// <summary>
        /// Objects stuck onto the pony; their count drives the attach dialogue.
        /// </summary>
        private List<GameObject> attachedObjs = new List<GameObject>();
        public GameState state;
        public DialogueData dialogue;
        public SpriteRenderer body;
        public SpriteRenderer horn;
        public SpriteRenderer hair;
        public SpriteRenderer hairHorn;
        public SpriteRenderer EyeNormal;
        public SpriteRenderer EyeSad;
        public SpriteRenderer FaceNormal;
        public SpriteRenderer FaceSad;
        public SpriteRenderer FaceConfused;
        public SpriteRenderer FaceAngry;
        public ColliderButton snootCollider;

        public ObjParticleSystem boopParticles;

        public AudioSource source;

        public PonyData data;
        public Vector2 startingPos;
        /// <summary>
        /// Boops since the last Hide; certain exact values trigger dialogue lines.
        /// </summary>
        int boopCount;

        /// <summary>
        /// Guards Show and Hide so a repeated call does not start a second tween.
        /// </summary>
        bool shown;

        void NormalFace()
        {
            EyeNormal.enabled = true;
            EyeSad.enabled = false;
            FaceNormal.enabled = true;
            FaceSad.enabled = false;

            FaceAngry.enabled = false;
            FaceConfused.enabled = false;
        }

        void ConfusedFace()
        {
            EyeNormal.enabled = false;
            EyeSad.enabled = false;
            FaceNormal.enabled = false;
            FaceSad.enabled = false;

            FaceAngry.enabled = false;
            FaceConfused.enabled = true;
        }

        void SadFace()
        {
            EyeNormal.enabled = false;
            EyeSad.enabled = true;
            FaceNormal.enabled = false;
            FaceSad.enabled = true;

            FaceAngry.enabled = false;
            FaceConfused.enabled = false;
        }

        void AngryFace()
        {
            // The angry face keeps the normal eyes and swaps only the mouth.
            EyeNormal.enabled = true;
            EyeSad.enabled = false;
            FaceNormal.enabled = false;
            FaceSad.enabled = false;

            FaceAngry.enabled = true;
            FaceConfused.enabled = false;
        }

        void DialogueAddedEvent(DialogueData.Text text)
        {
            // Lines spoken by the player leave the face unchanged.
            if (text.player)
                return;
            switch (text.mood)
            {
                case DialogueData.Mood.Happy:
                    NormalFace();
                    break;
                case DialogueData.Mood.Angry:
                    AngryFace();
                    break;
                case DialogueData.Mood.Sad:
                    SadFace();
                    break;
                // Any mood other than happy, angry or sad shows the confused face.
                default:
                    ConfusedFace();
                    break;
            }
        }

        void Awake()
        {
            startingPos = transform.position;
            transform.position -= new Vector3(0, 6);
            DialogueData.DialogueAddedEvent += DialogueAddedEvent;
            // Clearing the dialogue returns the face to normal.
            DialogueData.DialogueClearEvent += NormalFace;
            snootCollider.onClick.AddListener(Boop);
        }

        void OnDestroy()
        {
            DialogueData.DialogueAddedEvent -= DialogueAddedEvent;
            DialogueData.DialogueClearEvent -= NormalFace;
        }

        public void Setup()
        {
            // Uses whichever pony the game state currently reports as current.
            Assign(state.CurrentPony);
        }

        public void Assign(PonyData data)
        {
            NormalFace();
            this.data = data;
            body.color = data.CoatColor;
            EyeNormal.color = data.EyeColor;
            EyeSad.color = data.EyeColor;
            // Only unicorns get the horn and the horn-shaped mane, with the horn tinted to the
            // coat; earth and pegasus ponies look the same here, because this model has no wing
            // sprite among its fields.
            if(data.Type == PonyData.PonyType.Unicorn)
            {
                horn.enabled = true;
                hair.enabled = false;
                hairHorn.enabled = true;
                hairHorn.color = data.ManeColor;
                horn.color = data.CoatColor;
            }
            else
            {
                hair.enabled = true;
                horn.enabled = false;
                hairHorn.enabled = false;
                hair.color = data.ManeColor;
            }
        }

        public void Show()
        {
            if(!shown)
                transform.DOMoveY(startingPos.y, 0.5f);
            shown = true;
        }

        public void Hide()
        {
            // Attached stamps are destroyed only once the drop finishes, so they leave together
            // with the pony.
            if(shown)
                transform.DOMoveY(startingPos.y - 6f, 0.5f).OnComplete(()=> { ClearAttachedObjects(); });
            shown = false;
            boopCount = 0;
        }

        public void AttachObject(GameObject obj)
        {
            attachedObjs.Add(obj);
            var rend = obj.GetComponentInChildren<SpriteRenderer>();
            // Masked and drawn just above the horn, so the object appears on the pony and is
            // clipped to its shape.
            rend.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            rend.sortingOrder = horn.sortingOrder + 1;
            // Lines trigger only at exactly these counts; for example, the 2nd to 4th attached
            // objects add nothing.
            switch (attachedObjs.Count)
            {
                case 1:
                    dialogue.AddConversation(false, $"HiHi Derpy.. are you going to send me? -cO");
                    break;
                case 5:
                    dialogue.AddConversation(false, $"Derpy it was funny the first time, stop!", DialogueData.Mood.Confused);
                    break;
                case 10:
                    dialogue.AddConversation(false, $"'Ave you gone mad", DialogueData.Mood.Angry);
                    break;
                case 20:
                    dialogue.AddConversation(false, $"DERPY! Stop! this isn't funny!", DialogueData.Mood.Angry);
                    break;
                default:
                    break;
            }
        }

        public void Boop()
        {
            boopCount++;
            boopParticles.CreateParticles(1);
            source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Count)]);
            // Lines fire only when the count reaches exactly these values; boops in between give
            // only sound and particles.
            switch (boopCount)
            {
                case 1:
                    dialogue.AddConversation(false, $"*Boops you back*");
                    break;
                case 5:
                    dialogue.AddConversation(false, $"*Chuckles* shouldn't you get back to work?");
                    break;
                case 10:
                    dialogue.AddConversation(false, $"Derpy I get it you like booping.", DialogueData.Mood.Confused);
                    break;
                case 25:
                    dialogue.AddConversation(false, $"Stop! my snoot hurts!", DialogueData.Mood.Angry);
                    break;
                case 50:
                    dialogue.AddConversation(false, $"Ma snoot can't take no more booping. Derpy please", DialogueData.Mood.Sad);
                    break;
                case 75:
                    dialogue.AddConversation(false, $"Ouch, stop please..", DialogueData.Mood.Sad);
                    break;
                case 100:
                    dialogue.AddConversation(false, $"Derpy....", DialogueData.Mood.Sad);
                    break;
                case 110:
                    dialogue.AddConversation(false, $"[Narrator] HEEEY STOP THAT!", DialogueData.Mood.Sad);
                    break;
                case 115:
                    dialogue.AddConversation(false, $"....", DialogueData.Mood.Sad);
                    break;
                case 120:
                    dialogue.AddConversation(false, $"[Narrator] I'll End this if you don't stop now!", DialogueData.Mood.Sad);
                    break;
                // At 130 boops, three narrator lines play at 0, 2 and 4 seconds, and the
                // application quits at 5.5 seconds.
                case 130:
                    var seq = DOTween.Sequence();
                    seq.AppendCallback(() => dialogue.AddConversation(false, $"[Narrator] okay, you leave me with no choice.", DialogueData.Mood.Sad));
                    seq.AppendInterval(2);
                    seq.AppendCallback(() => dialogue.AddConversation(false, $"[Narrator] No more mares for you!", DialogueData.Mood.Sad));
                    seq.AppendInterval(2);
                    seq.AppendCallback(() => dialogue.AddConversation(false, $"[Narrator] Say goodbye!", DialogueData.Mood.Sad));
                    seq.AppendInterval(1.5f);
                    seq.AppendCallback(() => Application.Quit());
                    break;
            }
        }
        void ClearAttachedObjects()
        {
            for (int i = 0; i < attachedObjs.Count; i++)
            {
                Destroy(attachedObjs[i]);
            }
            attachedObjs.Clear();
        }
    }
}
