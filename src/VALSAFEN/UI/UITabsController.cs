/*
 * Keeps one tab of a list visible: ShowTab shows the given tab and hides every other entry in
 * Tabs, and Awake opens StartTab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UITabsController : MonoBehaviour
    {
        public UITab StartTab;
        public List<UITab> Tabs;

        void Awake()
        {
            if (StartTab != null)
                ShowTab(StartTab);
        }

        void OnValidate()
        {
            Tabs?.RemoveAll(tab => tab == null);    
        }
        
        public void ShowTab(UITab t)
        {
            foreach (UITab tab in Tabs)
            {
                // Tabs are matched by reference, so a tab that is not in the list leaves all
                // listed tabs hidden.
                if (tab == t) tab.Show();
                else tab.Hide();
            }
        }
    }
}
