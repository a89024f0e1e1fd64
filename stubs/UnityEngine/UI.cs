// Stand-in for the game engine: UI graphics, the slider and the pointer-up event.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        // The alpha the last CrossFadeAlpha aims at.
        internal float fadeAlpha = 1f;

        /// <summary>
        /// Sets the target alpha at once and ignores duration and ignoreTimeScale, unlike Unity,
        /// which fades over the duration.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { fadeAlpha = alpha; }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            color = ((Graphic)src).color;
            fadeAlpha = ((Graphic)src).fadeAlpha;
        }
    }

    public class Text : Graphic
    {
        public string text = "";

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            text = ((Text)src).text;
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            texture = ((RawImage)src).texture;
        }
    }

    public class Image : Graphic
    {
    }

    public class Slider : Behaviour
    {
        public float value;

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            value = ((Slider)src).value;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
