/*
 * Spins LoaderImage about the z axis at 400 degrees per second, setting the angle from total game
 * time each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public class RCSpinnerPopup : RCAbstractPopup {

        public Image LoaderImage;

        public void Initialize() {
        }

        void Update() {
            LoaderImage.transform.eulerAngles = Vector3.forward * Time.time * 400.0f;
        }
    }

}
