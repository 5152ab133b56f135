using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A count shown over a button; hidden at zero.</summary>
    public class Badge : MonoBehaviour
    {
        [SerializeField]
        private Text countText;

        public void SetCount(int count)
        {
            countText.text = count.ToString();
            gameObject.SetActive(count > 0);
        }
    }
}
