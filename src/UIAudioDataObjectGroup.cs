/*
 * Group view typed to AudioDataObject items, adding nothing to its base.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAudioDataObjectGroup : UIBaseGroupView<AudioDataObject>
{
}
