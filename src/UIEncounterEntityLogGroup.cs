/*
 * Group view for EncounterEntityLog entries; all of its behaviour comes from the base group view.
 */
using Cards;
using VALSAFEN.UI;

public class UIEncounterEntityLogGroup : UIBaseGroupView<EncounterEntityLog>
{
}
