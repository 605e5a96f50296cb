// Stand-in for the Unity engine: art and sound as data only; nothing is drawn or heard, and each
// clip played is reported as a line.
using System;

namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask,
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The sprite takes its texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture ? texture.name : "" };
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public SpriteMaskInteraction maskInteraction;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Particles emitted so far.
        /// </summary>
        public int particleCount;

        /// <summary>
        /// Only adds to the count; in Unity, particleCount is the number of live particles and
        /// falls as they die.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);

        /// <summary>
        /// Reports "sound CLIP" for a clip played by an active source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // The volume scale is ignored and nothing plays; the report line is the only effect.
            if (clip && isActiveAndEnabled)
                Runtime.Report("sound " + clip.name);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }
}
