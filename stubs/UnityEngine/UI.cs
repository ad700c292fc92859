// Part of the plain stand-in for the Unity engine API (not Unity itself): UnityEvent, UI widgets,
// Canvas and the EventSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners aimed at objects inside an instantiated tree follow the copy (like persistent listeners).</summary>
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_calls = new List<UnityAction>();
        List<UnityAction> Calls => m_calls ??= new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) Calls.Add(call); }
        public void Invoke() { foreach (var c in Calls.ToArray()) c(); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { public Camera worldCamera; }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The enabled EventSystem, null when there is none.</summary>
        public static EventSystem current { get; set; }
        /// <summary>
        /// Always false in this stub. Unity's EventSystem reports whether the pointer is over a UI
        /// object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
        internal static void ResetStatics() { current = null; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick ??= new ButtonClickedEvent(); set => m_OnClick = value; }
    }

    /// <summary>value is kept within 0..maxValue (0..1 by default).</summary>
    public class Slider : Selectable
    {
        [SerializeField] float m_MaxValue = 1f, m_Value;
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, Math.Min(0f, m_MaxValue), Math.Max(0f, m_MaxValue)); }
    }
}
