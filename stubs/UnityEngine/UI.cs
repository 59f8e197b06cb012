// A stand-in for the Unity engine's UI components: no drawing, no input system.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        /// <summary>
        /// Setting it fires no event, unlike Unity.
        /// </summary>
        public string text = "";
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action call) => listeners += call;

            // A click: the example calls it where a player would press the button.
            public void Invoke() => listeners?.Invoke();
        }
    }
}
