// Stand-in for the Unity engine's UI (UnityEngine.UI): texts, images, buttons, sliders and input
// fields keep their state; the example prints them with its show command.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    /// <summary>Lays its active children out in a row, spacing apart, as Unity's layout does each frame.</summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing = 100;

        void LateUpdate()
        {
            int i = 0;
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    child.localPosition = new Vector3(i++ * spacing, child.localPosition.y, child.localPosition.z);
        }
    }
}
