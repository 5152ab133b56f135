using UnityEngine;

namespace SyreRia
{
    /// <summary>A reward's picture, loaded from its URL through the assets service.</summary>
    public class RewardImage : LoadableImage
    {
        private string url;
        private bool isComplete = true;

        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
        }

        public string Image
        {
            set
            {
                url = value;
                Sprite = null;

                if (string.IsNullOrEmpty(value))
                {
                    isComplete = true;
                    return;
                }

                isComplete = false;
                string requested = value;
                GALROREL.I.Assets.LoadRewardIamge(requested, (Texture texture) =>
                {
                    if (this == null || url != requested)
                    {
                        return;
                    }

                    Texture2D texture2D = texture as Texture2D;
                    if (texture2D != null)
                    {
                        Sprite = UnityEngine.Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.one * 0.5f);
                    }
                    else
                    {
                        SetDefaultSprite();
                    }

                    isComplete = true;
                });
            }
        }
    }
}
