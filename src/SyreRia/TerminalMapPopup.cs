/*
 * Shows a map image loaded from a URL and closes when the primary mouse button is held down
 * outside the popup's rectangle, calling the optional handler first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class TerminalMapPopup : AbstractPopup
    {
        public delegate void Handler();

        [SerializeField]
        private LoadableImage mapImage;

        private Handler handler;

        public virtual void Initialize(string mapImageUrl, Handler handler = null)
        {
            this.handler = handler;

            loadImage(mapImage, mapImageUrl);
        }

        private void loadImage(LoadableImage image, string url)
        {
            // An empty URL leaves the image as it is.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            GALROREL.I.Assets.LoadSprite(url, delegate (Sprite sprite)
            {
                // Unity's null check on a destroyed object returns true, so a sprite that arrives
                // after the popup is destroyed is dropped. A null sprite is also ignored.
                if (this != null && sprite != null)
                {
                    image.Sprite = sprite;
                }
            }, false, true);
        }

        protected void resolve()
        {
            if (handler != null)
            {
                handler();
            }
            Hide();
        }

        private void Update()
        {
            if (Input.GetMouseButton(0) && gameObject.activeSelf)
            {
                // Screen-space overlay canvases need a null camera for this hit test, while other
                // render modes use Camera.main. A press inside the rectangle does nothing.
                if (!RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.mousePosition, GetComponentInParent<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay ? null : Camera.main))
                {
                    resolve();
                }
            }
        }
    }
}
