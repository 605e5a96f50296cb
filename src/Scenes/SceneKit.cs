using System.Reflection;
using Quavelia.PostPoners.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Quavelia.PostPoners.Scenes
{
    /// <summary>
    /// Part of the game's start, built in code in place of the engine's scene files: small helpers
    /// that place, paint and wire objects as a scene file and the inspector would.
    /// </summary>
    static class SceneKit
    {
        /// <summary>
        /// Sets a serialized field as the inspector does, private [SerializeField] ones included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
                throw new System.MissingFieldException(target.GetType().Name, field);
            info.SetValue(target, value);
        }

        /// <summary>
        /// A named object under parent (a root object when parent is null) at local x, y, z.
        /// </summary>
        public static GameObject Child(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// Adds a sprite renderer showing the placeholder art of that name (none when null).
        /// </summary>
        public static SpriteRenderer Paint(GameObject go, string art, int order = 0)
        {
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = art == null ? null : GameAssets.Art(art);
            renderer.sortingOrder = order;
            return renderer;
        }

        /// <summary>
        /// A named object holding only a sprite renderer.
        /// </summary>
        public static SpriteRenderer SpriteObject(string name, Transform parent, string art, float x = 0, float y = 0, float z = 0, int order = 0)
        {
            return Paint(Child(name, parent, x, y, z), art, order);
        }

        /// <summary>
        /// Adds a box collider of that size and puts the object on the layer.
        /// </summary>
        public static BoxCollider2D Box(GameObject go, float width, float height, int layer = 0)
        {
            go.layer = layer;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            return box;
        }

        /// <summary>
        /// Makes the object a collider button with the click sound.
        /// </summary>
        public static ColliderButton PressButton(GameObject go, float width, float height, bool mouseOverRequired = false)
        {
            Box(go, width, height);
            var button = go.AddComponent<ColliderButton>();
            Set(button, "mouseOverRequired", mouseOverRequired);
            go.AddComponent<ButtonAudio>();
            return button;
        }

        /// <summary>
        /// A UI button with the click sound, wired to onClick when given.
        /// </summary>
        public static Button UiButton(string name, Transform parent, UnityAction onClick = null)
        {
            GameObject go = Child(name, parent);
            var button = go.AddComponent<Button>();
            if (onClick != null)
                button.onClick.AddListener(onClick);
            go.AddComponent<ButtonAudio>();
            return button;
        }

        public static TextMeshProUGUI UiText(string name, Transform parent, string text = "")
        {
            var label = Child(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        public static Image UiImage(string name, Transform parent, string art)
        {
            var image = Child(name, parent).AddComponent<Image>();
            image.sprite = art == null ? null : GameAssets.Art(art);
            return image;
        }

        public static Slider UiSlider(string name, Transform parent)
        {
            return Child(name, parent).AddComponent<Slider>();
        }

        /// <summary>
        /// The orthographic main camera looking at z from (0, 0, -10), and the event system.
        /// </summary>
        public static void CameraAndEventSystem()
        {
            var camera = Child("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
            camera.orthographic = true;
            Child("Event System").AddComponent<EventSystem>();
        }

        /// <summary>
        /// The scene's audio manager with its source and the click sound every button plays.
        /// </summary>
        public static AudioManager MakeAudioManager()
        {
            GameObject go = Child("Audio Manager");
            var manager = go.AddComponent<AudioManager>();
            manager.state = GameAssets.State;
            manager.mixer = GameAssets.Mixer;
            manager.source = go.AddComponent<AudioSource>();
            manager.uiClickSound = GameAssets.Clip("UI Click");
            return manager;
        }
    }
}
