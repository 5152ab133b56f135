// Stand-in for UnityEngine's assets and renderers (the Unity engine is not here): textures, sprites, clips and text
// assets are blank placeholders with their sizes and names; renderers, canvases and cameras keep their stored values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "Sprite" };
        }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public float length { get { return 1f; } }
    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Plays a clip: without a sound device, only the clip's length passes.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class RuntimeAnimatorController : Object { }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public class Renderer : Component
    {
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        internal virtual Vector3 size { get { return Vector3.zero; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override string Describe() { return sprite != null ? "[sprite " + sprite.name + "]" : null; }

        /// <summary>A card-sized sprite of 1 x 1.4 units when the sprite has no size of its own.</summary>
        internal override Vector3 size
        {
            get
            {
                Vector3 scale = transform.localScale;
                return new Vector3(scale.x, 1.4f * scale.y, 0f);
            }
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";

        internal override string Describe() { return "\"" + text + "\""; }
    }

    public class ParticleSystem : Component { }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public sealed class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Rect r = rect.rect;
            Vector2 local = screenPoint - (Vector2)rect.position;
            return r.Contains(local);
        }

        /// <summary>Nothing is drawn: a world point's screen point is its x and y (as above).</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }

        /// <summary>The point of the rect's plane under the screen point: the screen point at the rect's depth.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    /// <summary>Stand-in Animator: clips are scene content. The scene or prefab builder says which method a trigger's
    /// clip calls and after how long (its animation event); the Animator calls it on the components of its object.</summary>
    public class Animator : Behaviour
    {
        List<(string trigger, float seconds, string method)> events = new List<(string trigger, float seconds, string method)>();
        List<(string trigger, float seconds, string child)> shows = new List<(string trigger, float seconds, string child)>();

        /// <summary>The builder's part: the clip that <paramref name="trigger"/> starts calls <paramref name="method"/>
        /// after <paramref name="seconds"/>.</summary>
        public void AddEvent(string trigger, float seconds, string method) { events.Add((trigger, seconds, method)); }

        /// <summary>The builder's part: the clip that <paramref name="trigger"/> starts shows the child named
        /// <paramref name="child"/> for <paramref name="seconds"/>.</summary>
        public void AddShown(string trigger, float seconds, string child) { shows.Add((trigger, seconds, child)); }

        public void SetTrigger(string name)
        {
            foreach (var e in events)
                if (e.trigger == name)
                    foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour>()) m.Invoke(e.method, e.seconds);
            foreach (var e in shows)
                foreach (Transform t in transform.children)
                    if (e.trigger == name && t.name == e.child)
                    {
                        GameObject shown = t.gameObject;
                        float end = Time.time + e.seconds;
                        shown.SetActive(true);
                        Player.tickers.Add(() => Time.time < end || (shown != null && Hide(shown)));
                    }
        }

        static bool Hide(GameObject shown)
        {
            shown.SetActive(false);
            return false;
        }
    }
}
