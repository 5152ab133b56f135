/*
 * Loading indicator that spins its image and asks for no backdrop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class SpinnerPopup : AbstractPopup
    {
        public Image LoaderImage;

        public void Initialize()
        {

        }

        public override bool RequiresBackDrop
        {
            get
            {
                return false;
            }
        }

        private void Update()
        {
            // The angle comes straight from Time.time at 400 degrees per second, so no rotation
            // state is stored.
            LoaderImage.transform.eulerAngles = Vector3.forward * Time.time * 400f;
        }
    }
}
