using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A tab with a title.</summary>
    public class UITab : UITabController.AbstractUITab
    {
        [SerializeField]
        private Text text;

        public void SetText(string name)
        {
            text.text = name;
        }
    }
}
