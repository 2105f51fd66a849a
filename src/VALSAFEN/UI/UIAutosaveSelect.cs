/*
 * Builds a dropdown of autosave intervals in minutes, labels each one with text looked up by tag,
 * and passes the player's choice to the save manager. Init fills the interval list, then
 * CreateList builds the options in the same order and selects the current interval, and only after
 * that is the listener attached, so setting the initial value does not call SetAutosaveInterval.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIAutosaveSelect : UIBaseElement
    {
        private List<int> _autosaveOptions = new List<int>();

        public TMP_Dropdown Dropdown;

        private const long Tag_Minutes = 3190607343521639108;
        private const long Tag_Never = 6217338797761176616;

        public override void Init()
        {
            base.Init();
            _autosaveOptions.Clear();
            _autosaveOptions.Add(0);
            _autosaveOptions.Add(5);
            _autosaveOptions.Add(10);
            _autosaveOptions.Add(15);
            _autosaveOptions.Add(20);
            _autosaveOptions.Add(30);

            CreateList();
            if (Dropdown != null)
            {
                Dropdown.onValueChanged.AddListener(OnItemSelect);
            }
        }

        private void OnItemSelect(int index)
        {
            // The dropdown index maps straight into the interval list because the options were
            // added in the list's order.
            GM.SaveLoadManager.SetAutosaveInterval(_autosaveOptions[index]);
        }

        private void CreateList()
        {
            if (Dropdown != null)
            {
                Dropdown.ClearOptions();
                var options = new List<TMP_Dropdown.OptionData>();
                foreach (var option in _autosaveOptions)
                {
                    var newOption = new TMP_Dropdown.OptionData();
                    // For 15 the label is "15", a space, then the minutes text; for 0 the label is
                    // replaced by the never text below.
                    newOption.text = option + " " + LogicEngine.TagValues.GetValue(Tag_Minutes);
                    if (option == 0)
                    {
                        newOption.text = LogicEngine.TagValues.GetValue(Tag_Never);
                    }
                    options.Add(newOption);
                }
                Dropdown.AddOptions(options);
                // A current interval of 15 selects index 3.
                Dropdown.value = _autosaveOptions.IndexOf(GM.SaveLoadManager.AutoSaveInterval);
            }
        }
    }
}
