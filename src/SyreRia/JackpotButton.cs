using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>The jackpot panel's start button: clickable only while a jackpot spin is ready.</summary>
    [RequireComponent(typeof(Button))]
    public class JackpotButton : MonoBehaviour
    {
        public bool IsEnabled
        {
            get
            {
                return GetComponent<Button>().interactable;
            }
        }

        public void SetButtonActive(bool active)
        {
            GetComponent<Button>().interactable = active;
        }
    }
}
