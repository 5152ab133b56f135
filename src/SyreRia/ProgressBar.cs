using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A bar filled to a value from 0 to 1.</summary>
    public class ProgressBar : BaseMonoBehaviour
    {
        private const float ANIMATION_TIME = 0.3f;

        [SerializeField]
        private Image fill;

        public void setValue(float value, bool animate = false)
        {
            value = Mathf.Clamp01(value);
            StopAllCoroutines();

            if (animate && isActiveAndEnabled)
            {
                ValueChange(fill.fillAmount, value, ANIMATION_TIME, (float current) => fill.fillAmount = current);
            }
            else
            {
                fill.fillAmount = value;
            }
        }
    }
}
