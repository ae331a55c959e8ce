// Stand-in for Unity's UI (UnityEngine.UI): the components the game's scripts read and write.
// Nothing is drawn; the console host prints what they show.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture2D texture;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public class GridLayoutGroup : Behaviour { }
}
