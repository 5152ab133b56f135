/*
 * Base page that forwards its Items list and content refresh to a serialized OptimizedScrollView,
 * so subclasses fill that view directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreRia
{
    public class FOScrollViewPage : FOAbstractPage
    {
        [SerializeField]
        private OptimizedScrollView scrollView;

        protected List<ScrollViewItem> Items { get { return scrollView.Items; } set { scrollView.Items = value; } }

        protected void UpdateContent()
        {
            scrollView.UpdateContent();
        }
    }
}
