using Quavelia.PostPoners.Interactables;
using Quavelia.PostPoners.Proto;
using UnityEngine;
using static Quavelia.PostPoners.Scenes.GameAssets;
using static Quavelia.PostPoners.Scenes.SceneKit;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// The game's start, built in code in place of the engine's scene files: the desk items of the
    /// "Main Game" scene (ink stamp, postage-stamp dispensers, scale, cash register and bits).
    /// </summary>
    public static partial class MainGameScene
    {
        /// <summary>
        /// NumberFlipper's texture fields, empty first, in the order of GameAssets.Digits.
        /// </summary>
        static readonly string[] digitFields =
        {
            "NumEmptyTex", "NumZeroTex", "NumOneTex", "NumTwoTex", "NumThreeTex", "NumFourTex",
            "NumFiveTex", "NumSixTex", "NumSevenTex", "NumEightTex", "NumNineTex",
        };

        /// <summary>
        /// The ink stamp, in front of the mail (z -3) so pressing while holding it never starts a
        /// mail drag; its wheel shows the selected destination in the middle slot.
        /// </summary>
        static void BuildInkStamp(Collider2D table, Transform prefabs)
        {
            GameObject stampObject = Child("Ink Stamp", null, -5.8f, -4.2f, -3);
            Paint(stampObject, "Ink Stamp", 15);
            var stamp = stampObject.AddComponent<InkStampObject>();
            var drag = stampObject.AddComponent<DragInput>();
            drag.holdOnClick = true;
            drag.stopWhenClickDragging = true;
            var item = stampObject.AddComponent<TableItem>();
            item.drag = drag;
            item.tableCollider = table;
            Box(stampObject, 1, 1);

            stamp.state = State;
            stamp.drag = drag;
            stamp.placeableMask = 1 << Placeable;
            stamp.stampAudioSource = stampObject.AddComponent<AudioSource>();
            stamp.stampingStartSound = Clip("Stamping Start");
            stamp.stampingStopSound = Clip("Stamping Stop");
            stamp.stampClickSound = Clip("Stamp Wheel Click");
            stamp.stampGrabSound = Clip("Stamp Grab");
            stamp.stampLetGoSound = Clip("Stamp Let Go");

            GameObject wheel = Child("Stamp Wheel", stampObject.transform, 0, 1.2f);
            string[] slots = { "Wheel Far Left", "Wheel Left", "Wheel Selected", "Wheel Right", "Wheel Far Right" };
            stamp.circleRenderer = new SpriteRenderer[slots.Length];
            for (int i = 0; i < slots.Length; i++)
                stamp.circleRenderer[i] = SpriteObject(slots[i], wheel.transform, null, (i - 2) * 0.6f, i == 2 ? 0.2f : 0, 0, 16);
            stamp.circle = wheel;
            // Shown by the stamp itself while the pointer rests on it.
            wheel.SetActive(false);

            stamp.destinationStampPrefab = SpriteObject("Postmark", prefabs, null, order: 7);
        }

        /// <summary>
        /// A dispenser with its roll of three stamp slots (z -2) running away from the middle of
        /// the desk; the first slot is the front one. Its prefab holds the stamp, its drag, collider
        /// and sprite on one object.
        /// </summary>
        static void BuildDispenser(string name, float x, string stampArt, int bitValue, Transform prefabs)
        {
            GameObject body = Child(name, null, x, -4.5f, 0);
            Paint(body, name, 4);
            var dispenser = body.AddComponent<PostageStampDispenser>();
            dispenser.state = State;
            dispenser.source = body.AddComponent<AudioSource>();
            dispenser.grabSound = Clip("Stamp Peel");
            dispenser.placeSound = Clip("Stamp Stick");
            dispenser.stampRemovalSound = Clip("Stamps Removed");
            dispenser.stampLocations = new Transform[3];
            float outward = x < 0 ? -0.7f : 0.7f;
            for (int i = 0; i < 3; i++)
                dispenser.stampLocations[i] = Child($"{name} Slot {i + 1}", body.transform, outward * i, 0, -2).transform;

            GameObject stampObject = Child(stampArt, prefabs);
            var stamp = stampObject.AddComponent<PostageStampInstance>();
            stampObject.AddComponent<DragInput>();
            Box(stampObject, 0.6f, 0.6f);
            stamp.spriteRenderer = Paint(stampObject, stampArt, 9);
            stamp.bitValue = bitValue;
            stamp.placeableMask = 1 << Placeable;
            dispenser.stampPrefab = stamp;
        }

        /// <summary>
        /// The scale: needle, tray between its top and bottom markers, the mail placement (its
        /// collider on the same object) and the preview riding on the tray, where placed mail sits.
        /// </summary>
        static GameObject BuildScale()
        {
            GameObject root = Child("Scale", null, 5, -4, 0);
            Paint(root, "Scale", 3);
            Transform t = root.transform;
            var control = root.AddComponent<ScaleControl>();
            Transform tray = SpriteObject("Scale Tray", t, "Scale Tray", 0, 0.4f, 0, 4).transform;
            Set(control, "NeedleTransform", SpriteObject("Scale Needle", t, "Scale Needle", 0, -0.3f, 0, 5).transform);
            Set(control, "TrayTransform", tray);
            Set(control, "TrayTopPos", Child("Tray Top", t, 0, 0.4f).transform);
            // 0.8 of travel for the scale's 0 to 4: the tray sinks 0.1 per unit of mail weight.
            Set(control, "TrayBottomPos", Child("Tray Bottom", t, 0, -0.4f).transform);
            Set(control, "outElastic", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.4f, 1.1f), new Keyframe(0.7f, 0.95f), new Keyframe(1, 1)));
            Set(control, "audioSource", root.AddComponent<AudioSource>());
            Set(control, "downSound", Clip("Scale Down"));
            Set(control, "upSound", Clip("Scale Up"));

            GameObject plate = Child("Scale Plate", t, 0, 0.2f);
            Box(plate, 2, 1.4f);
            var placement = plate.AddComponent<MailPlacement>();
            var preview = plate.AddComponent<MailPlacementPreview>();
            preview.preview = SpriteObject("Mail Preview", tray, null, 0, 0, -1, 6);
            placement.mailPreview = preview;

            var coupling = root.AddComponent<MailToScaleCoupling>();
            coupling.scale = control;
            coupling.placement = placement;
            return root;
        }

        /// <summary>
        /// The cash register (returned, as the game manager shows it from day 4) and the cash
        /// spawner whose bits pay for the mail.
        /// </summary>
        static GameObject BuildRegister(Collider2D table, Transform prefabs)
        {
            GameObject root = Child("Cash Register", null, -4, -2.5f, 0);
            Transform t = root.transform;
            var audio = root.AddComponent<AudioSource>();
            // The flippers are made before the register body, so their Start makes the digit
            // sprites before the register's Start first shows a value.
            NumberFlipper hundreds = Flipper("Hundreds Flipper", t, -0.5f, audio);
            NumberFlipper tens = Flipper("Tens Flipper", t, 0, audio);
            NumberFlipper ones = Flipper("Ones Flipper", t, 0.5f, audio);
            GameObject body = Child("Register Body", t);
            Paint(body, "Cash Register", 3);
            var register = body.AddComponent<CashRegister>();
            // All three at the same world y, the rest height the register keeps for them.
            ColliderButton minus = RegisterKey("Minus Button", t, -0.7f);
            ColliderButton plus = RegisterKey("Plus Button", t, 0);
            ColliderButton ask = RegisterKey("Ask Button", t, 0.7f);
            Set(register, "OnesFlipper", ones);
            Set(register, "TensFlipper", tens);
            Set(register, "HundredsFlipper", hundreds);
            Set(register, "DecreaseButton", minus);
            Set(register, "IncreaseButton", plus);
            Set(register, "ResetButton", ask);
            Set(register, "audioSource", audio);
            Set(register, "pressSound", Clip("Key Press"));
            Set(register, "unpressSound", Clip("Key Release"));

            // Behind the keys (z 0.5), so the keys stay on top under the pointer.
            Collider2D registerArea = Box(Child("Register Area", t, 0, 0, 0.5f), 2.4f, 2);
            Transform coinSlot = Child("Coin Slot", t, 0, 1).transform;

            GameObject spawnerObject = Child("Cash Spawner");
            Transform st = spawnerObject.transform;
            var spawner = spawnerObject.AddComponent<CashSpawner>();
            spawner.state = State;
            spawner.dialogue = Dialogue;
            spawner.cashRegister = register;
            spawner.askButton = ask;
            spawner.tableArea = table;
            // Covers the desk pony where it shows; bits dropped here go back to the customer.
            spawner.giveBackArea = Box(Child("Give Back Area", st, 0, 2.5f, 4), 4, 4);
            spawner.cashRegisterArea = registerArea;
            spawner.startPosition = Child("Bits Start", st, 0, 1.5f).transform;
            // Bits land around this spot, clear of the send, refuse and give-back areas.
            spawner.deskPosition = Child("Bits Desk Spot", st, 2.7f, -2.1f).transform;
            spawner.coinDepositPosition = coinSlot;
            spawner.audioSource = spawnerObject.AddComponent<AudioSource>();
            spawner.pickupSound = Clip("Bit Pickup");
            spawner.dropSound = Clip("Bit Drop");
            spawner.cashSpawnSound = Clip("Bit Spawn");

            GameObject bit = Child("Bit", prefabs, 0, 0, -1.5f);
            bit.AddComponent<BitInstance>();
            var bitItem = bit.AddComponent<TableItem>();
            bitItem.drag = bit.AddComponent<DragInput>();
            Box(bit, 0.3f, 0.3f);
            SpriteObject("Bit Sprite", bit.transform, "Bit", order: 10);
            spawner.bitPrefab = bit;
            return root;
        }

        static NumberFlipper Flipper(string name, Transform parent, float x, AudioSource audio)
        {
            GameObject go = Child(name, parent, x, 0.6f);
            SpriteRenderer digit = Paint(go, null, 5);
            var flipper = go.AddComponent<NumberFlipper>();
            for (int i = 0; i < digitFields.Length; i++)
                Set(flipper, digitFields[i], Digits[i]);
            Set(flipper, "MyTransform", go.transform);
            Set(flipper, "MySpriteRenderer", digit);
            Set(flipper, "audioSource", audio);
            Set(flipper, "flipSound", Clip("Digit Flip"));
            return flipper;
        }

        static ColliderButton RegisterKey(string name, Transform parent, float x)
        {
            GameObject key = Child(name, parent, x, -0.7f);
            Paint(key, name, 5);
            return PressButton(key, 0.5f, 0.4f);
        }
    }
}
