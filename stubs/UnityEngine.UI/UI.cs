// Stand-in for the engine's UI library (UnityEngine.UI): selectables with navigation (explicit,
// else the nearest interactable one in that direction), Button, Toggle and Slider with their
// events, and the graphics (Image, Text) and layout parts the game sets. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        private static readonly List<Selectable> selectables = new List<Selectable>();
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }

        protected override void OnEnable() => selectables.Add(this);
        protected override void OnDisable() => selectables.Remove(this);

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = FindSelectable(eventData.moveDir);
            if (next != null && next.isActiveAndEnabled) EventSystem.current?.SetSelectedGameObject(next.gameObject);
        }

        private Selectable FindSelectable(MoveDirection direction)
        {
            Navigation nav = m_Navigation;
            if (nav.mode == Navigation.Mode.Explicit)
            {
                return direction switch
                {
                    MoveDirection.Up => nav.selectOnUp,
                    MoveDirection.Down => nav.selectOnDown,
                    MoveDirection.Left => nav.selectOnLeft,
                    MoveDirection.Right => nav.selectOnRight,
                    _ => null
                };
            }
            bool horizontal = direction == MoveDirection.Left || direction == MoveDirection.Right;
            if (nav.mode == Navigation.Mode.None || nav.mode == Navigation.Mode.Vertical && horizontal) return null;
            Vector3 dir = direction switch
            {
                MoveDirection.Up => new Vector3(0, 1, 0),
                MoveDirection.Down => new Vector3(0, -1, 0),
                MoveDirection.Left => new Vector3(-1, 0, 0),
                _ => new Vector3(1, 0, 0)
            };
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = float.MaxValue;
            foreach (Selectable s in selectables)
            {
                if (s == this || !s.interactable || s.m_Navigation.mode == Navigation.Mode.None) continue;
                Vector3 offset = s.transform.position - from;
                float along = offset.x * dir.x + offset.y * dir.y;
                if (along <= 0) continue;
                float score = offset.magnitude * offset.magnitude / along;
                if (score < bestScore)
                {
                    bestScore = score;
                    best = s;
                }
            }
            return best;
        }

        internal static void Reset() => selectables.Clear();
    }

    public class Button : Selectable, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(m_WholeNumbers ? Mathf.Round(value) : value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Left and right step the value (one, or a tenth of the range), as a horizontal slider does.</summary>
        public override void OnMove(AxisEventData eventData)
        {
            float step = m_WholeNumbers ? 1 : (m_MaxValue - m_MinValue) * 0.1f;
            if (eventData.moveDir == MoveDirection.Left && interactable) value -= step;
            else if (eventData.moveDir == MoveDirection.Right && interactable) value += step;
            else base.OnMove(eventData);
        }
    }

    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Graphic
    {
        public string text { get; set; }
        public Font font { get; set; }
        public float lineSpacing { get; set; } = 1;
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
