/*
 * Shows a creature party: its main creature's icon, prefab and creature view, a member group, a
 * member count and its behaviour. Handlers on the member list keep the group, the count and the
 * party view in step as members are added or removed. A handler on the behaviour view retints the
 * member icons when the behaviour changes. Destroy detaches every handler while Data is still set.
 */
using System;
using System.Linq;
using LogicEngine;
using Newtonsoft.Json;
using VALSAFEN.UI;
using VALSAFEN;
using UnityEngine;
using Cards;
using DG.DeExtensions;
using UnityEngine.UI;


public class UICreaturePartyView : UIBaseDataView<CreatureParty>
{
	public UIImageView Icon;
	public UIPartyView PartyView;

	public UICreatureView CreatureView;
	public UIIPartyMemberGroup PartyMemberGroup;
	public UIBehaviorTypeView BehaviorTypeView;
	public UITextView CountView;
	public UIPrefabView PrefabView;

	public override void InitData()
	{
		base.InitData();
		PartyView?.SetData(Data);
		// The icon and the prefab are both keyed by the main creature's type ID.
		Icon?.SetID(Data.GetMainCreature().Type.ID);
		CreatureView?.SetData(Data.GetMainCreature());
		PartyMemberGroup?.CreateGroup(Data.Members);

		CountView?.SetValue(Data.Members.Count);
		
		if(BehaviorTypeView != null)
		{
			BehaviorTypeView.SetData(Data);
			// This is paired with the removal in Destroy, which only runs when the behaviour view
			// is still assigned.
			BehaviorTypeView.OnSet += OnBehaviorChange;
		}

		Data.Members.OnAddItem += OnAddMember;
		Data.Members.OnRemoveItem += OnRemoveMemeber;
		
		if (PrefabView != null)
		{
			PrefabView?.SetID(Data.GetMainCreature().Type.ID);
			// The icon stays visible only as a fallback when the prefab view produced no object.
			Icon?.SetVisible(PrefabView?.Object == null);
		}

		// A party in Protection on a tile whose location type is shown on the map has its icon
		// hidden.
		if (Data.BehaviourController.MoveBehaviourType == eMoveBehaviour.Protection && Data.Coord.CoordData().Location != null && Data.Coord.CoordData().Location.Type.ShowOnMap) 
		{
			Icon?.Hide();
		}
		
	}

	void OnRemoveMemeber(IPartyMember item)
	{
		PartyMemberGroup?.RemoveData(item);
		
		CountView?.SetValue(Data.Members.Count);
		PartyView?.SetData(Data);
	}
	void OnAddMember(IPartyMember item)
	{
		PartyMemberGroup?.AddData(item);
		
		CountView?.SetValue(Data.Members.Count);
		PartyView?.SetData(Data);
	}

	/// <summary>
	/// The handlers are detached before base.Destroy while Data is still reachable. The null check
	/// lets a view that never received data be destroyed.
	/// </summary>
	public override void Destroy()
	{
		if(BehaviorTypeView!=null)
		{
			BehaviorTypeView.OnSet -= OnBehaviorChange;
		}

		if (Data?.Members != null)
		{
			Data.Members.OnAddItem -= OnAddMember;
			Data.Members.OnRemoveItem -= OnRemoveMemeber;	
		}
		base.Destroy();
	}

	/// <summary>
	/// Each member view's icon takes the behaviour view's int data as its image ID. The party icon
	/// is hidden while the behaviour is Protection.
	/// </summary>
	void OnBehaviorChange(UIBaseDataView<int> behavior)
	{
		if (PartyMemberGroup != null)
		{
			PartyMemberGroup.ViewsList.ForEach(i =>
			{
				(i as UIIPartyMemberView)?.Icon?.SetID(behavior.Data);
			});
		}

		PartyView?.Icon?.SetVisible(Data.BehaviourController.MoveBehaviourType != eMoveBehaviour.Protection);
	}
}
