/*
 * Group view that lists EssenceValue entries, with all behavior taken from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEssenceValueGroup : UIBaseGroupView<EssenceValue> { }
}
