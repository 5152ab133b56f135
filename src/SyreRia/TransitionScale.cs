using UnityEngine;

namespace SyreRia
{
    /// <summary>Scales its object in x and y.</summary>
    public class TransitionScale : BaseTween
    {
        public Vector2 from;
        public Vector2 to;

        protected override void apply(float t)
        {
            Vector2 scale = Vector2.Lerp(from, to, t);
            transform.localScale = new Vector3(scale.x, scale.y, transform.localScale.z);
        }
    }
}
