/*
 * Runs one day of the post office game. On load it reads the saved state, works out which
 * mechanics and destinations that day unlocks, and then serves ponies one at a time as the player
 * rings the bell. A coroutine walks each pony to the desk, writes the greeting dialogue and spawns
 * a draggable mail piece. Dropping that piece on the send or refuse area starts a coroutine that
 * scores it with ValidateMail and clears the desk. The day ends when its timer runs out or the
 * last pony has been served; this advances the day, saves, and shows the day-finished or
 * game-finished UI.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Quavelia.PostPoners.Interactables;
using Quavelia.PostPoners.Logging;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;

namespace Quavelia.PostPoners.Proto
{
    public class GameManager : MonoBehaviour
    {
        public delegate void PauseEvt(bool paused);
        /// <summary>
        /// Static event: Awake adds this manager's handler and OnDestroy removes it, so after a
        /// scene reload only the live manager reacts.
        /// </summary>
        public static event PauseEvt PauseEvent;
        
        public GameState state;
        public DialogueData dialogue;
        public LoggingData logging;
        public QueueHandler queue;
        public DayFinishedUI finishUI;
        public GameFinishedUI gameFinishUI;
        public PonyModel deskPony;
        public GameObject scale;
        public GameObject register;
        

        public MailPiece letterPrefab;
        public MailPiece packagePrefab;

        public Collider2D tableCollider;
        public Collider2D sendCollider;
        public Collider2D refuseCollider;
        public ParticleSystem correctMailParticles;
        public ParticleSystem incorrectMailParticles;
        
        public AudioClip correctMailSound, incorrectMailSound;
        public AudioSource source;
        
        /// <summary>
        /// True while no pony is being served. It starts true so that the first bell press calls a
        /// pony.
        /// </summary>
        bool ponyDone = true;
        bool levelEnded;
        bool paused;
        /// <summary>
        /// Counts bell presses since the last pony arrived. PonyToDeskSequence resets it, and
        /// TrySpawnNewPony uses it to pick the nagging lines.
        /// </summary>
        int bellPressed;
        
        /// <summary>
        /// Ponies scheduled for this day plus those carried over from earlier days. ResetLevel uses
        /// it to restore the carried-over count.
        /// </summary>
        int poniesAtStartLevel;
        void Awake()
        {
            // A loaded day beyond endDay restarts play at day 1.
            state.TryLoadSave();
            if (state.day > state.endDay)
                state.day = 1;
            
            // Mechanics unlock by day. For example, on day 3 stamps and packages are on, while
            // payment and banned destinations are still off.
            state.enablePostageStamps = state.day >= 2;
            state.enablePackages = state.day >= 3;
            state.enablePayment = state.day >= 4;
            state.enableBannedCountries = state.day >= 5;
            state.inTutorial = true;
            state.inConversation = false;
            state.ponyAtDesk = false;
            state.success = 0;
            state.failed = 0;
            state.time = 0f;
            state.poniesHelped = 0;
            state.currentPonyIndex = -1;
            // Days count from 1, but poniesPerDay and destinationsUnlocked are indexed from 0, so
            // day 1 reads entry 0.
            poniesAtStartLevel = state.poniesPerDay[state.day - 1] + state.unhelpedPonyCount;

            dialogue.Clear();
            state.destinations.Clear();
            // The unlocked destinations are the first N entries of allDestinations, so the order
            // of that list sets the unlock order.
            for (int i = 0; i < state.destinationsUnlocked[state.day - 1]; i++)
            {
                state.destinations.Add(state.allDestinations[i]);
            }

            state.bannedDestinations.Clear();
            if (state.enableBannedCountries)
            {
                // From day 5, one unlocked destination picked at random is banned, and mail to it
                // must be refused.
                state.bannedDestinations.Add(state.destinations[Random.Range(0, state.destinations.Count)]);
            }
            register.SetActive(state.enablePayment);
            scale.SetActive(state.enablePackages);
            
            PauseEvent += GameManager_PauseEvent;
        }

        public void TogglePauseGame()
        {
            // Pausing goes through the event rather than setting paused directly, so every
            // subscriber sees the same new state.
            PauseEvent?.Invoke(!paused);
        }

        void GameManager_PauseEvent(bool paused)
        {
            this.paused = paused;
            // WaitForSeconds runs on scaled time, so the dialogue and scoring coroutines also halt
            // while paused.
            Time.timeScale = paused ? 0 : 1;
        }

        void SpawnPony()
        {
            // currentPonyIndex starts at -1, so the first pony served is index 0.
            state.currentPonyIndex++;
            state.askedMoneyAmount = 0;
            dialogue.Clear();
            StartCoroutine(PonyToDeskSequence());
        }
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
            {
                // Once the level has ended, the pause keys do nothing while the end UI is shown.
                if (!levelEnded)
                {
                    TogglePauseGame();
                }
            }

            // The day clock starts only after the first bell press ends the tutorial, and it stops
            // while paused.
            if (!paused && !state.inTutorial)
                state.time += Time.deltaTime;

            if (!levelEnded)
                CheckForDayEnd();
        }

        public void TrySpawnNewPony()
        {
            if (state.inTutorial)
            {
                state.inTutorial = false;
            }
            
            // Presses during dialogue or scoring are ignored and not counted.
            if (state.inConversation)
                return;
            
            // StartCoroutine runs PonyToDeskSequence up to its first yield, which resets
            // bellPressed to 0 before the switch below. As a result, the nagging lines play only
            // on repeated presses while a pony is already waiting at the desk; for example, the
            // third extra press gives "?".
            bellPressed++;

            if(ponyDone)
                SpawnPony();
                
            switch (bellPressed)
            {
                case 3:
                    dialogue.AddConversation(false, "?", DialogueData.Mood.Confused);
                break;
                case 5:
                    dialogue.AddConversation(false, "Derpy, *chuckles* you haven't send the mail yet?", DialogueData.Mood.Confused);
                    break;
                case 20:
                    dialogue.AddConversation(false, "Derpy? Everything okay?", DialogueData.Mood.Confused);
                    break;
                case 40:
                    dialogue.AddConversation(false, "Derpy Please! Stop!", DialogueData.Mood.Angry);
                    break;
                case 80:
                    dialogue.AddConversation(false, "Derpy stop this madness, I just wanted to send my mail. Stop!", DialogueData.Mood.Angry);
                    break;
                case 120:
                    dialogue.AddConversation(false, "D-DERPY?! WHAT ARE YOU DOING. STOOOOOP PLEASE!!!", DialogueData.Mood.Angry);
                    break;
                case 200:
                    dialogue.AddConversation(false, "*sob* please stop it...", DialogueData.Mood.Sad);
                    break;
                case 300:
                    dialogue.AddConversation(false, "please.............", DialogueData.Mood.Sad);
                    break;
                case 350:
                    dialogue.AddConversation(false, "[Narrator] HEY STOP THAT YOU'RE MAKING THE MARE SAD!!", DialogueData.Mood.Sad);
                    break;
                case 400:
                    dialogue.AddConversation(false, "[Narrator] I'LL END THIS IF YOU KEEP GOING!!!", DialogueData.Mood.Sad);
                    break;
                case 450:
                    dialogue.AddConversation(false, "[Narrator] I'M WARNING YOU ONE MORE TIME!!! STOP!", DialogueData.Mood.Sad);
                    break;
                case 500:
                    // At 500 presses, a DOTween sequence posts three lines spaced about 2, 2 and
                    // 1.5 seconds apart, then quits the application.
                    Sequence sequence = DOTween.Sequence();
                    sequence.AppendCallback(() => dialogue.AddConversation(false, "[Narrator] okay, you leave me with no choice.", DialogueData.Mood.Sad));
                    sequence.AppendInterval(2f);
                    sequence.AppendCallback(() => dialogue.AddConversation(false, "[Narrator] No more mares for you!", DialogueData.Mood.Sad));
                    sequence.AppendInterval(2f);
                    sequence.AppendCallback(() => dialogue.AddConversation(false, "[Narrator] Say goodbye!", DialogueData.Mood.Sad));
                    sequence.AppendInterval(1.5f);
                    sequence.AppendCallback(() => Application.Quit());
                    break;
            }
        }

        IEnumerator PonyToDeskSequence()
        {
            queue.MoveAllPonies();
            bellPressed = 0;
            ponyDone = false;
            // inConversation stays true until the mail is created, which blocks bell presses for
            // the roughly 6.5 seconds of greeting (1 + 1 + 1.5 + 2 + 1).
            state.inConversation = true;
            state.ponyAtDesk = true;
            yield return new WaitForSeconds(1f);
            deskPony.Setup();
            deskPony.Show();
            
            yield return new WaitForSeconds(1f);
            dialogue.AddConversation(false, "Hay Derpy!", DialogueData.Mood.Happy);
            
            yield return new WaitForSeconds(1.5f);
            dialogue.AddConversation(true, "Hay " + deskPony.data.FullName + "! What can I help you with?", DialogueData.Mood.Happy);
            
            yield return new WaitForSeconds(2f);
            if (deskPony.data.Mail is Package)
            {
                dialogue.AddConversation(false,"Could you drop this package off at " + deskPony.data.Mail.Dest.DestName + "!",
                    DialogueData.Mood.Happy);
            }
            else
            {
                dialogue.AddConversation(false,"Could you drop this letter off at " + deskPony.data.Mail.Dest.DestName + "!",
                    DialogueData.Mood.Happy);
            }

            yield return new WaitForSeconds(1f);
            CreateMail(deskPony.data);
            
            
            dialogue.AddConversation(true, "Sure thing!", DialogueData.Mood.Happy);
            state.inConversation = false;
        }

        /// <summary>
        /// Spawns the letter or package prefab and derives the stamps it needs: the destination's
        /// stamp count, times the weight class for a package. For example, a destination needing 2
        /// stamps and a package of weight 4 (class 2) requires 4 stamps, while a package heavier
        /// than 8 gets class 0 and requires 0.
        /// </summary>
        void CreateMail(PonyData pony)
        {
            MailPiece mailInstance;
            if (pony.Mail is Package)
            {
                 mailInstance = Instantiate(packagePrefab);
            }
            else
            {
                mailInstance = Instantiate(letterPrefab);
            }

            mailInstance.SetMailData(pony.Mail);
            // SetMailData keeps the reference it is given, so this also writes StampsRequired onto
            // the pony's own MailData.
            mailInstance.correctMailStatus.StampsRequired = mailInstance.correctMailStatus.Dest.Stamps;
            if (pony.Mail is Package p)
                mailInstance.correctMailStatus.StampsRequired *= p.GetWeightClass();
            
            // This listener is added right after Instantiate, before the piece's own Start runs,
            // so it fires ahead of MailPiece.PutDownMail on each drop.
            mailInstance.GetComponent<DragInput>().onDragDone.AddListener(() =>
            {
                // The send area is checked first, so a point inside both areas counts as sent. A
                // drop in neither area moves the piece to the nearest point of the table collider;
                // the Vector2 result sets z to 0.
                if (sendCollider.OverlapPoint(mailInstance.transform.position))
                {
                    StartCoroutine(SendMail(mailInstance));
                    return;
                }

                if (refuseCollider.OverlapPoint(mailInstance.transform.position))
                {
                    StartCoroutine(RefuseMail(mailInstance));
                    return;
                }

                mailInstance.transform.position = tableCollider.ClosestPoint(mailInstance.transform.position);
            });

        }

        public IEnumerator SendMail(MailPiece mail)
        {
            state.inConversation = true;
            mail.send = true;
            mail.GetComponent<DragInput>().enabled = false;
            // Scoring happens before any dialogue. The pony's reaction below checks only the
            // destination, so mail with the wrong stamps or payment still gets thanks even though
            // it is counted as failed.
            bool validation = ValidateMail(mail);
            SpawnMailValidFeedback(validation, mail);
            SetPoniesHelped(validation);
            dialogue.AddConversation(true,"Thank you for choosing Derp express!",DialogueData.Mood.Happy);
            
            yield return new WaitForSeconds(2f);
            if (mail.currentMailStatus.Dest == mail.correctMailStatus.Dest)
            {
                dialogue.AddConversation(false,"Thanks Derpy!",DialogueData.Mood.Happy);
            }
            else
            {
                dialogue.AddConversation(false,"Derpy, I don't think that was right.",DialogueData.Mood.Angry);
                yield return new WaitForSeconds(2f);
                dialogue.AddConversation(true,"Trust me!",DialogueData.Mood.Happy);
            }
            
            yield return new WaitForSeconds(2f);
            deskPony.Hide();
            queue.MakeFirstPonyLeave();
            state.ponyAtDesk = false;
            
            yield return new WaitForSeconds(0.5f);
            dialogue.Clear();
            ponyDone = true;
            state.inConversation = false;
            
            // The piece is destroyed only after the reaction plays; the queue-end check after it
            // may end the day.
            Destroy(mail.gameObject);
            CheckForQueueEnd();
        }

        /// <summary>
        /// Refusing counts as correct only for mail to a banned destination. The piece vanishes
        /// after 0.1 s, and the pony's line depends on whether the refusal was right.
        /// </summary>
        public IEnumerator RefuseMail(MailPiece mail)
        {
            state.inConversation = true;
            mail.refused = true;
            // As in SendMail, the piece cannot be dropped again and scored twice while it waits.
            mail.GetComponent<DragInput>().enabled = false;
            bool correct = ValidateMail(mail);
            SpawnMailValidFeedback(correct, mail);
            SetPoniesHelped(correct);
            
            yield return new WaitForSeconds(0.1f);
            Destroy(mail.gameObject);
            dialogue.AddConversation(true, "I'm sorry, I can't take your letter.", DialogueData.Mood.Sad);

            yield return new WaitForSeconds(1f);
            
            if (correct)
                dialogue.AddConversation(false, "I understand. *sniff*", DialogueData.Mood.Sad);
            else
                dialogue.AddConversation(false, "What! Why! What's wrong with it!", DialogueData.Mood.Angry);

            yield return new WaitForSeconds(2f);
            deskPony.Hide();
            queue.MakeFirstPonyLeave();
            
            yield return new WaitForSeconds(0.5f);
            dialogue.Clear();
            ponyDone = true;
            state.inConversation = false;
            state.ponyAtDesk = false;
            
            CheckForQueueEnd();
        }

        void SetPoniesHelped(bool correct)
        {
            if (correct)
                state.success++;
            else
                state.failed++;
            state.poniesHelped++;
        }

        /// <summary>
        /// state.time accumulates only unpaused time after the tutorial, so DayRealtimeSec is
        /// measured in that play time.
        /// </summary>
        public void CheckForDayEnd()
        {
            if (state.time > state.DayRealtimeSec)
            {
                LevelDone();
            }
        }

        public void CheckForQueueEnd()
        {
            if (levelEnded)
                return;
            // currentPonyIndex is the index of the pony just served, so the day ends once it
            // reaches ponies.Count - 1; with 5 ponies, that is after index 4. The levelEnded guard
            // stops a second LevelDone when the timer has already ended the day.
            if (state.currentPonyIndex >= state.ponies.Count - 1)
            {
                LevelDone();
            }
        }

        public void LevelDone()
        {
            // Setting levelEnded stops Update and CheckForQueueEnd from calling LevelDone again.
            levelEnded = true;
            state.day++;
            // Ponies not helped today carry over to the next day. For example, 8 ponies with 5
            // helped leaves 3.
            state.unhelpedPonyCount = state.ponies.Count - state.poniesHelped;
            state.totalSuccess += state.success;
            state.totalFailed += state.failed;
            // The state is saved before checking for the end of the game, where the save is then
            // cleared.
            state.Save();

            if (state.day > state.endDay)
            {
                gameFinishUI.gameObject.SetActive(true);
                state.ClearSave();
            }
            else
            {
                finishUI.gameObject.SetActive(true);
            }
        }

        public void NextLevel()
        {
            Reload();
        }

        /// <summary>
        /// If the day already ended, this undoes LevelDone before reloading: the day goes back one,
        /// today's success and failure counts leave the totals, and the carried-over count returns
        /// to its value at Awake. For example, 7 ponies at the start with 5 scheduled for the day
        /// gives back 2.
        /// </summary>
        public void ResetLevel()
        {
            if (levelEnded)
            {
                state.day--;
                state.unhelpedPonyCount = poniesAtStartLevel - state.poniesPerDay[state.day - 1];
                state.totalSuccess -= state.success;
                state.totalFailed -= state.failed;
                state.Save();
            }
            Reload();
        }

        public void Quit()
        {
            Application.Quit();
        }

        void ClearSaveAndReload()
        {
            state.ClearSave();
            Reload();
        }
        void SkipLevel()
        {
            state.day++;
            state.Save();
            Reload();
        }

        /// <summary>
        /// Reloading the active scene runs Awake again, which reads the save, so any day change
        /// must be saved before calling this.
        /// </summary>
        void Reload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        public void LoadMainMenu()
        {
            SceneManager.LoadScene("Main Menu");
        }


        /// <summary>
        /// Checks run in order and return false at the first failure, logging its reason: refusal,
        /// ban, destination, stamp count, then payment. Refused mail is judged only on whether its
        /// destination is banned. From day 2 the attached stamps must equal StampsRequired exactly.
        /// From day 4 the amount of money asked must also equal that same StampsRequired.
        /// </summary>
        bool ValidateMail(MailPiece mail)
        {
            if (mail.refused)
            {
                if (!state.bannedDestinations.Contains(mail.correctMailStatus.Dest))
                {
                    logging.AddLog("You refused mail that should not have been refused");
                    return false;
                }
                
                return true;
            }
            if (state.enableBannedCountries)
            {
                if (state.bannedDestinations.Contains(mail.correctMailStatus.Dest) && !mail.refused)
                {
                    logging.AddLog($"{mail.correctMailStatus.Dest.DestName} is on the ban list");
                    return false;
                }
            }
            if (mail.correctMailStatus.Dest != mail.currentMailStatus.Dest)
            {
                logging.AddLog($"Invalid destination, it was meant to go to {mail.correctMailStatus.Dest.DestName}");
                return false;
            }
            if (state.enablePostageStamps)
            {
                if (mail.correctMailStatus.StampsRequired != mail.currentMailStatus.StampAmount)
                {
                    if (mail.currentMailStatus.StampAmount < mail.correctMailStatus.StampsRequired)
                    {
                        logging.AddLog("Not enough mail stamps");
                    }

                    if (mail.currentMailStatus.StampAmount > mail.correctMailStatus.StampsRequired)
                    {
                        logging.AddLog("Too many mail stamps");
                        
                    }
                    return false;
                }
            }

            if (state.enablePayment)
            {
                if (mail.correctMailStatus.StampsRequired != state.askedMoneyAmount)
                {
                    if (mail.correctMailStatus.StampsRequired > state.askedMoneyAmount)
                        logging.AddLog("Too little was paid");
                    else if (mail.correctMailStatus.StampsRequired < state.askedMoneyAmount)
                        logging.AddLog("Too much was paid");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the shared particle system for the result to the piece, emits 10 particles, and
        /// plays the matching clip.
        /// </summary>
        void SpawnMailValidFeedback(bool correct, MailPiece mail)
        {
            if (correct)
            {
                correctMailParticles.transform.position = mail.transform.position;
                correctMailParticles.Emit(10);
                source.PlayOneShot(correctMailSound);
            }
            else
            {
                incorrectMailParticles.transform.position = mail.transform.position;
                incorrectMailParticles.Emit(10);
                source.PlayOneShot(incorrectMailSound);
            }
        }

        /// <summary>
        /// Time.timeScale persists across scene loads, so it is reset here in case the scene is
        /// left while paused; the handler is also detached from the static event.
        /// </summary>
        void OnDestroy()
        {
            Time.timeScale = 1;
            PauseEvent -= GameManager_PauseEvent;
        }
    }
}
