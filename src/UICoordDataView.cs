/*
 * Fills a map tile's summary panel from its CoordData: biome, location type, the party standing
 * there, and badges for an encounter, an adventure or an exploration spot. It also sets a name
 * line and a state line, and the tooltip header is the tile's coordinate as text. Every sub-view
 * is optional and is skipped when it is not assigned.
 */
using LogicEngine;
using Newtonsoft.Json;
using VALSAFEN.UI;
using VALSAFEN;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UICoordDataView : UIBaseDataView<CoordData>
{
	public UITextView MainObjectName;
	public UITextView MainObjectState;
	

	public UIBiomeTypeView BiomeTypeView;
	public UILocationTypeView LocationTypeView;
	public UICreaturePartyView CreaturePartyView;

	public UIBaseElement HasEncounter;
	public UIBaseElement HasExplore;
	public UIBaseElement HasAdventure;
	
	
	public override void InitData()
	{
		base.InitData();
		BiomeTypeView?.SetData(Data.BiomeType);
		LocationTypeView?.SetData(Data.Location?.Type);
		CreaturePartyView?.SetData(Data.Party);
		
		// The encounter badge shows only when MapLogic finds a non-null encounter for the player's
		// party at this tile's coordinate.
		HasEncounter?.SetVisible(!MapLogic.GetEncounter(SM.Game.PlayerParty, Data.Coord).IsNull());
		
		// The location's runtime type picks the badge: a MoralStory shows the adventure badge, and
		// an InterestPoint shows the explore badge.
		HasAdventure?.SetVisible(Data.Location as MoralStory != null);
		HasExplore?.SetVisible(Data.Location as InterestPoint != null);
		
		
		MainObjectName?.SetID(GetMainObjectName());
		// GetMainObjectState shows or hides the state line before its ID is set, so a tile with no
		// party ends with a hidden line and ID 0.
		MainObjectState?.SetID(GetMainObjectState());
	}

	
	
		
	/// <summary>
	/// Shows the state line only when a party stands on the tile; the returned ID is the party's behaviour name tag, else 0.
	/// </summary>
	long GetMainObjectState()
	{
		if (Data.Party != null)
		{
			MainObjectState?.Show();
			// The move behaviour enum is cast to int to look up its name tag.
			return UIBehaviorTypeView.GetNameTag((int)(Data.Party as CreatureParty).BehaviourController.MoveBehaviourType);
		}
		else
		{
			MainObjectState?.Hide();
		}
		
		return 0;
	}
	/// <summary>
	/// A location takes priority over a party. A tile with both shows the location type's name tag,
	/// a tile with only a party shows a fixed tag, and an empty tile gives 0.
	/// </summary>
	long GetMainObjectName()
	{
		if (Data.Location != null)
			return Data.Location.Type.Name_TagID;
		
		if (Data.Party != null)
			return 1504255207303491747L;
		
		return 0;
	}
	
	
	public override void OnTooltipShow(UIBaseTooltipTarget t)
	{
		base.OnTooltipShow(t);
		Tooltip.SetData(new TextTooltip()
		{
			Header = Data.Coord.ToString()
		});
	}
}
