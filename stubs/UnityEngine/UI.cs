// Stand-in for the Unity engine, written from this project's calls: Canvas, CanvasGroup and the UI graphics
// (Graphic, Image, Text). They hold their state; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
