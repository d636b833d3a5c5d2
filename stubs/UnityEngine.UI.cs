// Stand-in for Unity's UI controls (UnityEngine.UI) and TextMesh Pro (TMPro): their values and the
// listeners that the scene wires to them. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// A control holding a value; setting a new one, from code too, calls onValueChanged.
    /// </summary>
    public class ValueControl<T> : MonoBehaviour
    {
        T current;
        public Action<T> onValueChanged;

        public T value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(value, current)) return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    public class Slider : ValueControl<float> { }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => value; set => this.value = value; }
    }

    public class Image : MonoBehaviour { }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.UI.ValueControl<int> { }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
        /// <summary>
        /// Called by the host when the user ends an edit.
        /// </summary>
        public Action<string> onEndEdit;
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
