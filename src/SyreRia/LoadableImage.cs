using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>An Image whose sprite its owner loads; a default sprite stands in when the load fails.</summary>
    [RequireComponent(typeof(Image))]
    public class LoadableImage : MonoBehaviour
    {
        [SerializeField]
        private Sprite defaultSprite;

        public Sprite Sprite
        {
            get
            {
                return GetComponent<Image>().sprite;
            }
            set
            {
                GetComponent<Image>().sprite = value;
            }
        }

        public void SetDefaultSprite()
        {
            Sprite = defaultSprite;
        }
    }
}
