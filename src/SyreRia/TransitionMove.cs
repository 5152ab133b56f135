using UnityEngine;

namespace SyreRia
{
    /// <summary>Moves its RectTransform's anchored position.</summary>
    public class TransitionMove : BaseTween
    {
        public Vector2 from;
        public Vector2 to;

        protected override void apply(float t)
        {
            ((RectTransform)transform).anchoredPosition = Vector2.Lerp(from, to, t);
        }
    }
}
