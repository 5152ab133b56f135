namespace SyreRia
{
    /// <summary>
    /// Distances in screen pixels from a rect's edges to the screen's edges: top, left, bottom, right.
    /// </summary>
    public class Margins
    {
        public float t;
        public float l;
        public float b;
        public float r;

        public Margins(float t, float l, float b, float r)
        {
            this.t = t;
            this.l = l;
            this.b = b;
            this.r = r;
        }
    }
}
