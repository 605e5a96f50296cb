using Quavelia.PostPoners.Interactables;
using Quavelia.PostPoners.Proto;
using Quavelia.PostPoners.Tools;
using UnityEngine;
using static Quavelia.PostPoners.Scenes.GameAssets;
using static Quavelia.PostPoners.Scenes.SceneKit;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's scene files: the "Main Game" scene.
    /// World units with the camera at (0, 0); under the pointer the lowest z is on top, so every
    /// item that is dragged lies in front of what it is dropped on.
    /// </summary>
    public static partial class MainGameScene
    {
        /// <summary>
        /// Layer of the surfaces stamps stick to: the table and the desk pony's body.
        /// </summary>
        const int Placeable = 6;

        /// <summary>
        /// Places and wires the whole scene; the engine sends Awake, OnEnable and Start after this
        /// returns, in the order the objects were made.
        /// </summary>
        public static void Build()
        {
            CameraAndEventSystem();
            // Made before the game manager, so the manager's Awake loads the save last (its day
            // fix-up stands) and hides the register and scale before anything on them wakes.
            AudioManager audio = MakeAudioManager();
            GameObject managerObject = Child("Game Manager");
            var manager = managerObject.AddComponent<GameManager>();
            manager.state = State;
            manager.dialogue = Dialogue;
            manager.logging = Log;
            manager.source = managerObject.AddComponent<AudioSource>();
            manager.correctMailSound = Clip("Correct Mail");
            manager.incorrectMailSound = Clip("Incorrect Mail");
            manager.correctMailParticles = Child("Correct Mail Particles").AddComponent<ParticleSystem>();
            manager.incorrectMailParticles = Child("Incorrect Mail Particles").AddComponent<ParticleSystem>();

            // Prefab roots stay active under this inactive root, so only their clones ever run.
            Transform prefabs = Child("Prefabs").transform;
            prefabs.gameObject.SetActive(false);

            BuildCounter(manager, prefabs);
            BuildInkStamp(manager.tableCollider, prefabs);
            BuildDispenser("Stamp Dispenser", -1.5f, "Postage Stamp", 1, prefabs);
            BuildDispenser("Remover Dispenser", 1.5f, "Remover Stamp", 0, prefabs);
            manager.scale = BuildScale();
            manager.register = BuildRegister(manager.tableCollider, prefabs);
            BuildWall();
            BuildHud(manager, audio, prefabs);
        }

        /// <summary>
        /// The table with its send and refuse areas, the queue, the desk pony, the bell and the
        /// letter and package prefabs.
        /// </summary>
        static void BuildCounter(GameManager manager, Transform prefabs)
        {
            // The table lies in front of the desk pony (z 3): the pony hidden under the desk then
            // takes no stamps or boops, while the desk items (z 0 and less) lie in front of it.
            GameObject table = Child("Table", null, 0, -3, 2);
            Paint(table, "Desk");
            manager.tableCollider = Box(table, 16, 4, Placeable);
            GameObject send = Child("Send Area", null, 7.5f, -3, 4);
            Paint(send, "Send Tray", 1);
            manager.sendCollider = Box(send, 2, 2);
            GameObject refuse = Child("Refuse Area", null, -7.5f, -3, 4);
            Paint(refuse, "Refuse Tray", 1);
            manager.refuseCollider = Box(refuse, 2, 2);

            // Queued ponies stand 2 apart to the right of the queue point and leave to the left.
            var queue = Child("Queue Handler").AddComponent<QueueHandler>();
            queue.state = State;
            queue.queueParent = Child("Queue", null, -6, 2, 3.5f).transform;
            queue.queuePointExit = Child("Queue Exit", null, -12, 2, 3.5f).transform;
            queue.queuePonyObj = QueuePonyPrefab(prefabs);
            manager.queue = queue;

            manager.deskPony = BuildDeskPony(prefabs);

            GameObject bellObject = Child("Desk Bell", null, 5, -2, 0);
            Paint(bellObject, "Bell", 5);
            PressButton(bellObject, 0.8f, 0.8f);
            var bell = bellObject.AddComponent<DeskBell>();
            bell.gameManager = manager;
            bell.source = bellObject.AddComponent<AudioSource>();
            bell.bellDingSound = Clip("Bell Ding");
            bell.bellHammer = SpriteObject("Bell Hammer", bellObject.transform, "Bell Hammer", 0, 0.5f, 0, 6).transform;

            // A letter needs at most 3 stamps, a package up to 3 times 3 for its weight class.
            manager.letterPrefab = MailPrefab("Letter", prefabs, 2, 1.2f, 3);
            manager.packagePrefab = MailPrefab("Package", prefabs, 1.6f, 1.6f, 9);
        }

        static GameObject QueuePonyPrefab(Transform prefabs)
        {
            var pony = Child("Queue Pony", prefabs).AddComponent<QueuePony>();
            // Flip mirrors this child, so the pony turns toward the exit.
            Transform art = Child("Queue Pony Art", pony.transform).transform;
            pony.ParentTransform = art;
            pony.BodyNoWings = SpriteObject("Queue Body", art, "Queue Pony Body", order: 1);
            pony.BodyYesWings = SpriteObject("Queue Winged Body", art, "Queue Pony Winged Body", order: 1);
            pony.HairNoHorn = SpriteObject("Queue Mane", art, "Queue Pony Mane", order: 2);
            pony.HairYesHorn = SpriteObject("Queue Horned Mane", art, "Queue Pony Horned Mane", order: 2);
            pony.EyeColor = SpriteObject("Queue Eyes", art, "Queue Pony Eyes", order: 2);
            pony.Horn = SpriteObject("Queue Horn", art, "Queue Pony Horn", order: 3);
            return pony.gameObject;
        }

        /// <summary>
        /// The customer at the desk, placed where it shows (its Awake drops it 6 below, under the
        /// table): body collider on the placeable layer, snoot button in front of it.
        /// </summary>
        static PonyModel BuildDeskPony(Transform prefabs)
        {
            GameObject ponyObject = Child("Desk Pony", null, 0, 2.5f, 3);
            var pony = ponyObject.AddComponent<PonyModel>();
            Box(ponyObject, 3, 3, Placeable);
            pony.state = State;
            pony.dialogue = Dialogue;
            pony.source = ponyObject.AddComponent<AudioSource>();
            pony.clips.Add(Clip("Boop 1"));
            pony.clips.Add(Clip("Boop 2"));

            Transform t = ponyObject.transform;
            pony.body = SpriteObject("Pony Body", t, "Pony Body", order: 1);
            pony.EyeNormal = SpriteObject("Pony Eyes", t, "Pony Eyes", order: 2);
            pony.EyeSad = SpriteObject("Pony Sad Eyes", t, "Pony Sad Eyes", order: 2);
            pony.FaceNormal = SpriteObject("Pony Smile", t, "Pony Smile", order: 2);
            pony.FaceSad = SpriteObject("Pony Frown", t, "Pony Frown", order: 2);
            pony.FaceConfused = SpriteObject("Pony Confused Face", t, "Pony Confused Face", order: 2);
            pony.FaceAngry = SpriteObject("Pony Angry Face", t, "Pony Angry Face", order: 2);
            pony.hair = SpriteObject("Pony Mane", t, "Pony Mane", order: 3);
            pony.hairHorn = SpriteObject("Pony Horned Mane", t, "Pony Horned Mane", order: 3);
            pony.horn = SpriteObject("Pony Horn", t, "Pony Horn", order: 4);
            // The normal face shows until a line sets a mood.
            foreach (SpriteRenderer part in new[] { pony.EyeSad, pony.FaceSad, pony.FaceConfused, pony.FaceAngry, pony.hairHorn, pony.horn })
                part.enabled = false;

            // A boop needs the release on the snoot too.
            pony.snootCollider = PressButton(Child("Snoot", t, 0, -0.5f, -0.5f), 0.6f, 0.5f, mouseOverRequired: true);
            var boops = Child("Boop Particles", t, 0, -0.5f, -0.6f).AddComponent<ObjParticleSystem>();
            var heart = SpriteObject("Boop Heart", prefabs, "Heart", order: 20).gameObject.AddComponent<ObjParticle>();
            heart.minVelocity = new Vector3(-1, 1, 0);
            heart.maxVelocity = new Vector3(1, 2, 0);
            heart.minRotationVelocity = new Vector3(0, 0, -90);
            heart.maxRotationVelocity = new Vector3(0, 0, 90);
            heart.startScale = Vector3.one;
            heart.endScale = Vector3.zero;
            heart.lifeTime = 1;
            boops.prefab = heart;
            pony.boopParticles = boops;
            return pony;
        }

        /// <summary>
        /// A mail prefab at the desk spawn spot: collider, drag and audio on the root, the sprite on
        /// a child of the root (the scale's preview copies the root's scale), the destination stamp
        /// parent and the postage-stamp slots, in rows of three.
        /// </summary>
        static MailPiece MailPrefab(string kind, Transform prefabs, float width, float height, int slots)
        {
            GameObject root = Child(kind, prefabs, 0, -2, -1);
            var mail = root.AddComponent<MailPiece>();
            mail.dragInput = root.AddComponent<DragInput>();
            Box(root, width, height);
            mail.audioSource = root.AddComponent<AudioSource>();
            mail.mailGrabSound = Clip("Mail Grab");
            mail.mailLetGoSound = Clip("Mail Let Go");
            mail.spriteRenderer = SpriteObject(kind + " Sprite", root.transform, kind, order: 6);
            mail.stampParent = Child(kind + " Postmark", root.transform, -width / 4, 0, -0.1f).transform;
            mail.postageStampParents = new Transform[slots];
            for (int i = 0; i < slots; i++)
            {
                float x = width / 2 - 0.3f - 0.45f * (i % 3);
                float y = height / 2 - 0.3f - 0.45f * (i / 3);
                mail.postageStampParents[i] = Child($"{kind} Stamp Slot {i + 1}", root.transform, x, y, -0.1f).transform;
            }
            return mail;
        }
    }
}
