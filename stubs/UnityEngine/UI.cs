// Stand-in for the Unity engine: the UI components (UnityEngine.UI) as value holders; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1;

        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rect)
                rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Selectable : UIBehaviour
    {
        private Image targetImage;

        public bool interactable { get; set; } = true;

        /// <summary>
        /// The button's own Image, as a scene wires it.
        /// </summary>
        public Image image
        {
            // With nothing assigned, this stub falls back to the Image on the same object. In
            // Unity the getter returns the wired target graphic as an Image, which is null if
            // there is none.
            get => targetImage != null ? targetImage : targetImage = GetComponent<Image>();
            set => targetImage = value;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }
}
