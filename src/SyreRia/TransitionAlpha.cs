using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>Fades its object: the alpha of its CanvasGroup, or else of its Graphic.</summary>
    public class TransitionAlpha : BaseTween
    {
        public float from;
        public float to;

        protected override void apply(float t)
        {
            float alpha = Mathf.Lerp(from, to, t);

            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = alpha;
                return;
            }

            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                Color color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
