// Stand-in for the Unity engine's UI (UnityEngine.UI and CanvasGroup): texts, images, input fields
// and canvas groups that keep their state; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public class OnChangeEvent : Events.UnityEvent<string> { }

        string value = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>onValueChanged fires only when the text changes.</summary>
        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
