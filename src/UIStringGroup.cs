/*
 * Group view whose items are plain strings, with all behavior inherited from the generic base
 * group.
 */
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStringGroup : UIBaseGroupView<string>
{
}
