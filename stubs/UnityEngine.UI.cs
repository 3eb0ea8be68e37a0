// Stand-in for Unity's UI module: Text and Toggle with the members that src/ and the example use.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public bool IsActive() => gameObject.activeInHierarchy;
    }

    public class Toggle : Component
    {
        bool on = true;
        /// <summary>Fires when isOn changes, as a click or a script sets it.</summary>
        public event Action<bool> onValueChanged;
        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged?.Invoke(value); } }
        }
    }
}
