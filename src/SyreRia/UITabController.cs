using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A row of tabs of which one is selected; a click on a tab selects it.</summary>
    public class UITabController : MonoBehaviour
    {
        /// <summary>A tab: a Button that shows whether it is the selected one (a selected tab is not clickable).</summary>
        [RequireComponent(typeof(Button))]
        public abstract class AbstractUITab : MonoBehaviour
        {
            public delegate void ClickDelegate(AbstractUITab tab);
            public event ClickDelegate ClickEvent;

            public virtual void SetSelected(bool selected)
            {
                GetComponent<Button>().interactable = !selected;
            }

            protected virtual void Awake()
            {
                GetComponent<Button>().onClick.AddListener(onClick);
            }

            private void onClick()
            {
                if (ClickEvent != null)
                {
                    ClickEvent(this);
                }
            }
        }

        public delegate void TabSelectDelegate(AbstractUITab tab);
        public event TabSelectDelegate TabSelectEvent;

        [SerializeField]
        private Transform tabsRoot;

        private readonly List<AbstractUITab> tabs = new List<AbstractUITab>();
        private AbstractUITab selectedTab;

        public void AddTab(AbstractUITab tab)
        {
            tab.transform.SetParent(tabsRoot, false);
            tab.SetSelected(false);
            tab.ClickEvent += selectTab;
            tabs.Add(tab);
        }

        public int GetTabIndex(AbstractUITab tab)
        {
            return tabs.IndexOf(tab);
        }

        public void SelectTab(int index)
        {
            selectTab(tabs[index]);
        }

        private void selectTab(AbstractUITab tab)
        {
            if (selectedTab == tab)
            {
                return;
            }

            if (selectedTab != null)
            {
                selectedTab.SetSelected(false);
            }

            selectedTab = tab;
            tab.SetSelected(true);

            if (TabSelectEvent != null)
            {
                TabSelectEvent(tab);
            }
        }
    }
}
