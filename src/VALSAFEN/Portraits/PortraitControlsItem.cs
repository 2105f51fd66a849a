using UnityEngine;
using UnityEngine.UI.Extensions;
using VALSAFEN.UI;

namespace VALSAFEN.Portraits
{
    /// <summary>
    /// One row of the portrait generator's controls: a caption and the dropdown that picks a part
    /// or a colour.
    /// </summary>
    public class PortraitControlsItem : MonoBehaviour
    {
        public UITextView ControlsName;
        public DropDownList DropdownList;

        public void SetControlsName(long tagID)
        {
            ControlsName?.SetID(tagID);
        }
    }
}
