using UnityEngine;

namespace SyreRia
{
    /// <summary>Scales its object in x, y and z.</summary>
    public class Transition3DScale : BaseTween
    {
        public Vector3 from;
        public Vector3 to;

        protected override void apply(float t)
        {
            transform.localScale = Vector3.Lerp(from, to, t);
        }
    }
}
