// Stand-in for Unity's UI (UnityEngine.UI): the components keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color colorValue = Color.white;

        public virtual Color color { get { return colorValue; } set { colorValue = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string textValue = string.Empty;

        /// <summary>
        /// A null text is kept as null here. Unity's Text stores an empty string instead.
        /// </summary>
        public virtual string text { get { return textValue; } set { textValue = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite spriteValue;

        public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }

        // Sizes are not kept (nothing is laid out), so there is nothing to resize.
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        private static Selectable selected;
        [SerializeField] private bool interactableValue = true;

        public bool interactable { get { return interactableValue; } set { interactableValue = value; } }

        // No layout here: the selectable "on the left" is the previous active selectable sibling (else none).
        public virtual Selectable FindSelectableOnLeft()
        {
            Selectable left = null;
            Transform parent = transform.parent;
            if (parent is null) return null;
            foreach (Transform sibling in parent.children)
            {
                if (sibling == transform) return left;
                foreach (Component c in sibling.gameObject.components)
                    if (c is Selectable s && sibling.gameObject.activeInHierarchy) left = s;
            }
            return left;
        }

        // Becomes the selected object; its ISelectHandlers get OnSelect.
        public virtual void Select()
        {
            if (ReferenceEquals(selected, this)) return;
            // The previous selection gets no OnDeselect here. Unity's EventSystem sends OnDeselect
            // to it before the new one gets OnSelect.
            selected = this;
            foreach (Component c in gameObject.components.ToArray())
                if (c is ISelectHandler handler) Engine.Guard(() => handler.OnSelect(new BaseEventData()));
        }
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool isOnValue;

        /// <summary>
        /// Setting isOn only stores the value. Unity's Toggle also raises onValueChanged and
        /// updates its ToggleGroup.
        /// </summary>
        public bool isOn { get { return isOnValue; } set { isOnValue = value; } }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float minValueField;
        [SerializeField] private float maxValueField = 1f;
        [SerializeField] private float valueField;

        public float minValue { get { return minValueField; } set { minValueField = value; this.value = valueField; } }
        public float maxValue { get { return maxValueField; } set { maxValueField = value; this.value = valueField; } }
        public virtual float value { get { return valueField; } set { valueField = System.Math.Clamp(value, minValueField, System.Math.Max(minValueField, maxValueField)); } }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float valueField;

        public float value { get { return valueField; } set { valueField = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string textValue = string.Empty;
        [SerializeField] private TouchScreenKeyboardType keyboardTypeValue;

        public string text { get { return textValue; } set { textValue = value ?? string.Empty; } }
        public TouchScreenKeyboardType keyboardType { get { return keyboardTypeValue; } set { keyboardTypeValue = value; } }
    }

    public class Shadow : MonoBehaviour
    {
        [SerializeField] private Color effectColorValue = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return effectColorValue; } set { effectColorValue = value; } }
    }

    public class Outline : Shadow
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private float matchWidthOrHeightValue;

        public float matchWidthOrHeight { get { return matchWidthOrHeightValue; } set { matchWidthOrHeightValue = value; } }
    }
}
