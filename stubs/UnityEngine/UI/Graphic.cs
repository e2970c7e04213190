// Stand-in for Unity UI's Graphic, MaskableGraphic, Text and Image: components that keep what they show (text,
// font size, sprite, colour, fill). Nothing is drawn; Text's preferred size is measured simply: each line is
// fontSize * lineSpacing high and a character half the font size wide, wrapping at the RectTransform's width.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;

        int Lines(out int longest)
        {
            RectTransform rt = rectTransform;
            float width = rt != null ? rt.rect.width : 0f, charW = fontSize * 0.5f;
            int perLine = horizontalOverflow == HorizontalWrapMode.Wrap && width >= charW ? (int)(width / charW) : int.MaxValue;
            int lines = 0; longest = 0;
            if (string.IsNullOrEmpty(text)) return 0;
            foreach (string line in text.Split('\n'))
            {
                lines += Math.Max(1, (int)Math.Ceiling(line.Length / (double)perLine));
                longest = Math.Max(longest, Math.Min(line.Length, perLine));
            }
            return lines;
        }
        public float preferredHeight => Lines(out _) * fontSize * lineSpacing;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public bool fillCenter { get; set; } = true;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        float fill = 1f;
    }
}
