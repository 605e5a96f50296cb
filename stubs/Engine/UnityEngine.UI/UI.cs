// Stand-in for Unity's UI package: buttons, sliders and images, with no layout and no drawing.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        /// <summary>
        /// The pointer's click, as the event system gives it: a button that is not active,
        /// enabled and interactable does not click.
        /// </summary>
        public bool Press()
        {
            if (!interactable || !isActiveAndEnabled)
                return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : MonoBehaviour
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1;
        [SerializeField]
        float m_Value;

        /// <summary>
        /// Clamped to the range; listeners hear of a change only.
        /// </summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
