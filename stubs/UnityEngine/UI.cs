// Stand-in for the Unity engine's uGUI: buttons with click listeners and input fields holding text.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                PlayerLoop.Guard(() => call());
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Derives straight from MonoBehaviour here, while Unity's Button derives from Selectable, so
    /// interactable state and transitions are absent in this stub.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// Only a getter here, while Unity's Button.onClick also has a setter that replaces the
        /// event.
        /// </summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
