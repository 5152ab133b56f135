using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A number shown in its Text, set at once or counted to over a time.</summary>
    [RequireComponent(typeof(Text))]
    public class TextAnimator : BaseMonoBehaviour
    {
        private float value;
        private string format = "{0}";

        /// <summary>Shows <paramref name="value"/> through <paramref name="format"/>; with <paramref name="animate"/> it counts
        /// there in whole steps from the number shown over <paramref name="time"/> seconds, and ends on the exact value.</summary>
        public void SetValue(float value, string format, bool animate = false, float time = 0.3f)
        {
            StopAllCoroutines();
            this.format = format;

            if (animate && time > 0f && isActiveAndEnabled)
            {
                ValueChange(this.value, value, time, (float current) => show(Mathf.Round(current)), () => show(value));
            }
            else
            {
                show(value);
            }
        }

        public void SetToZero(bool animate, float duration)
        {
            SetValue(0f, format, animate, duration);
        }

        private void show(float value)
        {
            this.value = value;
            GetComponent<Text>().text = string.Format(format, value);
        }
    }
}
