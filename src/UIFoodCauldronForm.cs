/*
 * Lets the player consume party inventory items, either by dropping one on the consumption
 * container or by double-clicking it in the inventory view. Both paths go through TryConsumeItem,
 * which may ask for confirmation in a modal form before ConsumeItem queues a consume command for
 * the party's first member. Show must run first, because it stores that party.
 */
using System;
using System.Linq;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using VALSAFEN;
using UniRx;
using UnityEngine;

public class UIFoodCauldronForm : UIForm
{
	public UIConcoctingController ConcoctingController;
	public UIDropContainer ConsumptionContainer;
	public UIInventoryView InventoryView;
	Party _party;
	
	public override void Awake()
	{
		base.Awake();
		DoubleClickSetup();
		GM.DragNDropManager.OnDropComplete += OnDropAction;
	}

	void DoubleClickSetup()
	{
		ReactiveProperty<clItem> itemClicked = new ReactiveProperty<clItem>();

		// Forcing the notification makes a second click on the same item emit again, which the
		// double-click check depends on.
		InventoryView.ItemsGroup.OnClickItem += item => { itemClicked.SetValueAndForceNotify(item); };
		// Clicks are collected until 300 ms pass with no new click. A batch of two or more clicks
		// on one item, such as A then A, consumes it once, while A then B is ignored.
		itemClicked
			.SkipLatestValueOnSubscribe()
			.Buffer(itemClicked
				.Where(l => l != null)
				.Throttle(TimeSpan.FromMilliseconds(300)))
			.Where(xs => xs.Count >= 2 && xs.Distinct().Count() == 1)
			.Subscribe(xs =>
			{
				TryConsumeItem(xs[0]);
			});
	}

	public override void Destroy()
	{
		base.Destroy();
		GM.DragNDropManager.OnDropComplete -= OnDropAction;
	}

	public override void Show(RectTransform parent = null)
	{
		base.Show(parent);
		_party = SM.Game.PlayerParty;
		ConcoctingController.Show(_party);
	}
	
	void OnDropAction(object o, UIDropContainer container)
	{
		if (container == ConsumptionContainer)
			TryConsumeItem(o);
	}
	
	public void TryConsumeItem(object o)
	{
		clItem item = o as clItem;

		if (item == null)
			return;

		if (item.NeedConsumeConfirmation())
		{
			UIConsumptionConfirmationForm confirmationForm = UIManager.CreateForm<UIConsumptionConfirmationForm>();

			confirmationForm.Show(new ModalDialogData()
			{
				OnOK = () =>
				{
					ConsumeItem(item);

					confirmationForm.Hide();
				},
				OnCancel = () => confirmationForm.Hide()
			});

			confirmationForm.SetItem(item);
		}
		else
			ConsumeItem(item);
	}

	void ConsumeItem(clItem item)
	{
		// Only items with consume abilities or in the food group produce a command; any other item
		// does nothing.
		if (item.ItemType.ConsumeAbilities.IsNullOrEmpty() == false 
		    || item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food))
		{
			SM.GameLogic.AddCommand(new ConsumeItemCommand(_party.Members[0] as Character, item));
		}
	}

	public void ShowAlchemyCauldron()
	{
		UIManager.CreateForm<UIAlchemyCauldronForm>().Show();
		Hide();
	}
}
