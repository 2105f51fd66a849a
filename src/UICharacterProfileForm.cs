/*
 * Profile form for one character: its view, inventory, spell classes and default cook and
 * alchemist toggles. Item use reaches the character view's TryConsumeItem through drag-and-drop,
 * clicks on a slot while an item is selected, and inventory double-clicks. Next and previous cycle
 * through the party if the character is in it, and otherwise through everyone outside it. Start
 * hooks the global command and drop events and Destroy unhooks them; Init wires the child views.
 */
using System.Linq;
using Cards;
using LogicEngine;
using VALSAFEN;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UICharacterProfileForm : UIForm
{
	[AutoReference]
	public UICharacterView CharacterView;
	[AutoReference]
	public UIPartyView PartyView;
	[AutoReference]
	public UIInventoryView InventoryView;
	[AutoReference]
	public UIBookElementsSwap BookElementsSwap;

	public UIDropContainer EquipmentContainer;
	public UIDropContainer ClothingContainer;
	public UIDropContainer ConsumptionContainer;
	public UIDropContainer BookContainer;
	public GameObject InventoryContainer;
	public UIButton NextCharacterButton;
	public UIButton PrevCharacterButton;
	public UIToggle DefaultAlchemistToggle;
	public UIToggle DefaultCookToggle;
	
	private Character _character;
	private clItem _selectedItem;
	public UISpellClassGroupView SpellClassesView;
	public static System.Action<Character> OnProfileShow { get; set; }

	private void Start()
	{
		GameLogic.OnCommandExecute += OnCommandExecute;
		GM.DragNDropManager.OnDropComplete += OnDropAction;
		NextCharacterButton?.onClick.AddListener(OnNextCharacter);
		PrevCharacterButton?.onClick.AddListener(OnPrevCharacter);
		if (SpellClassesView)
		{
			// Clicking a spell class opens a spell tree form for the shown character and that
			// class.
			SpellClassesView.OnClickItem = (spellclass) =>
			{
				var form = UIManager.CreateForm<UISpellTreeForm>();
				form.Show(_character, spellclass, null);
			};
		}
	}

	private void OnCommandExecute(ICommand command)
	{
		switch (command)
		{
			// Token changes rerun the availability filters, which test CanConsumeItem for the
			// shown character.
			case RemoveTokenCommand _:
			case AddTokenCommand _:
				CharacterView?.PartyView?.InventoryView?.ItemsGroup?.UpdateAvailabilityFilters();
				break;
		}
	}

	private void OnPrevCharacter()
	{
		// Cycling stays within the character's group: party members if the character is in the
		// party, otherwise every character not in it.
		var characters = SM.Game.PlayerParty.Members.Contains(_character)
			? SM.Game.PlayerParty.Members.ConvertAll(x => x as Character)
			: SM.Game.Characters
				.Where(x => !SM.Game.PlayerParty.Members.Contains(x)).ToList();
		if (characters.Count == 0) return;
		var index = characters.IndexOf(_character);
		// Adding Count before the modulo keeps the index non-negative. With 4 characters at index
		// 0, (0 - 1 + 4) % 4 = 3 wraps to the last one; a missing character (IndexOf -1) gives (-1
		// - 1 + 4) % 4 = 2.
		Show(characters[(index - 1 + characters.Count) % characters.Count]);
	}

	private void OnNextCharacter()
	{
		var characters = SM.Game.PlayerParty.Members.Contains(_character)
			? SM.Game.PlayerParty.Members.ConvertAll(x => x as Character)
			: SM.Game.Characters
				.Where(x => !SM.Game.PlayerParty.Members.Contains(x)).ToList();
		if (characters.Count == 0) return;

		var index = characters.IndexOf(_character);
		// Wraps from the last character to the first; a missing character (index -1) lands on
		// index 0.
		Show(characters[(index + 1) % characters.Count]);
	}

	public override void Init()
	{
		base.Init();
		if (PartyView != null && PartyView.CharactersGroup != null)
		{
			PartyView.CharactersGroup.OnClickItem += OnCharacterClick;
		}

		if (InventoryView != null)
		{
			InventoryView.ItemsGroup.OnClickItem += OnClickItem;
		}

		if (EquipmentContainer != null)
		{
			EquipmentContainer.OnClick += () =>
			{
				OnClick(EquipmentContainer);
			};
		}

		if (ClothingContainer != null)
		{
			ClothingContainer.OnClick += () =>
			{
				OnClick(ClothingContainer);
			};
		}

		if (ConsumptionContainer != null)
		{
			ConsumptionContainer.OnClick += () =>
			{
				OnClick(ConsumptionContainer);
			};
		}

		if (BookContainer != null)
		{
			BookContainer.OnClick += () =>
			{
				OnClick(BookContainer);
			};
		}

		BookElementsSwap?.Hide();
		DoubleClickSetup();
	}

	private void OnDropAction(object o, UIDropContainer container)
	{
		if (!(o is clItem item))
		{
			return;
		}

		// The consumption slot takes the item without a check, while the equipment and clothing
		// slots first ask the view whether the item fits. Drops on the book slot do nothing here.
		if (container == ConsumptionContainer)
		{
			CharacterView.TryConsumeItem(item);
		}

		if (container == EquipmentContainer)
		{
			if (CharacterView.CanEquip(item))
			{
				CharacterView.TryConsumeItem(item);
			}
		}

		if (container == ClothingContainer)
		{
			if (CharacterView.CanEquipClothing(item))
			{
				CharacterView.TryConsumeItem(item);
			}
		}
	}

	private void DoubleClickSetup()
	{
		var itemClicked = new ReactiveProperty<clItem>();
		InventoryView.ItemsGroup.OnClickItem += (item) =>
		{
			itemClicked.SetValueAndForceNotify(item);
		};
		// Clicks are grouped into bursts that close 300 ms after the last non-null click. A burst
		// counts as a double click only if it holds two or more clicks, all on one item. For
		// example, A twice within 300 ms gives [A, A] and consumes A, while A then B does nothing.
		itemClicked
			.SkipLatestValueOnSubscribe()
			.Buffer(itemClicked.Where(l => l != null).Throttle(System.TimeSpan.FromMilliseconds(300)))
			.Where(xs => xs.Count >= 2 && xs.Distinct().Count() == 1)
			.Subscribe(xs => OnItemDoubleClick(xs[0]));
	}

	private void OnItemDoubleClick(clItem item)
	{
		CharacterView.TryConsumeItem(item);
	}

	private void OnClick(UIDropContainer element)
	{
		if (_selectedItem == null)
		{
			return;
		}

		// The selection is cleared before the highlights are refreshed, so they are recomputed for
		// no item.
		CharacterView.TryConsumeItem(_selectedItem);
		_selectedItem = null;
		
		ShowAvailableSlots(_selectedItem);
	}

	private void ShowAvailableSlots(clItem item)
	{
		// All four slots are unselected first, then at most one is highlighted: the first to
		// accept the item, checked in the order equipment, clothing, book, consumption.
		ConsumptionContainer?.SetSelected(false);
		BookContainer?.SetSelected(false);
		ClothingContainer?.SetSelected(false);
		EquipmentContainer?.SetSelected(false);
		
		UIDropContainer available = null;
		if (CharacterView.CanApplyItem(item, EquipmentContainer))
		{
			available = EquipmentContainer;
		} else if (CharacterView.CanApplyItem(item, ClothingContainer))
		{
			available = ClothingContainer;
		}
		else if (CharacterView.CanApplyItem(item, BookContainer))
		{
			available = BookContainer;
		}
		else if (CharacterView.CanApplyItem(item, ConsumptionContainer))
		{
			available= ConsumptionContainer;
		}


		available?.SetSelected(true);
	}

	private void OnClickItem(clItem item)
	{
		// Clicking the selected item again deselects it; clicking any other item selects that one.
		if (_selectedItem == item)
		{
			_selectedItem = null;
			InventoryView.ItemsGroup.DeselectAll();
		}
		else
		{
			_selectedItem = item;
		}
		
		ShowAvailableSlots(_selectedItem);
	}

	public override void Destroy()
	{
		base.Destroy();
		if (PartyView != null && PartyView.CharactersGroup != null)
		{
			PartyView.CharactersGroup.OnClickItem -= OnCharacterClick;
		}
		InventoryView?.SetData<Inventory>(null);
		InventoryView?.Hide();
		GM.DragNDropManager.OnDropComplete -= OnDropAction;
		GameLogic.OnCommandExecute -= OnCommandExecute;
	}

	public override void Hide()
	{
		base.Hide();
		InventoryView?.SetData<Inventory>(null);
		InventoryView?.Hide();
		var ctrl = UIPointMenController.instance;
		ctrl?.PartyCharactersGroup?.DeselectAll();
		ctrl?.PointmenCharactersGroup?.DeselectAll();
	}

	private void OnCharacterClick(Character character)
	{
		Show(character);
	}

	public void Show(Character character)
	{
		Show();
		
		_character = character;
		// Food is hidden from the inventory. The availability filter reads the _character field
		// when it runs, so it follows the character shown last.
		CharacterView?.PartyView?.InventoryView?.ItemsGroup?.AddVisibleByFilter((item) => !item.ItemType.IsFood());
		CharacterView?.PartyView?.InventoryView?.ItemsGroup?.AddAvailableByFilter((item) => _character.CanConsumeItem(item.ItemType));
		CharacterView?.SetData(_character);
		InventoryContainer?.SetVisible(!SM.GameLogic.IsEncounter());
		BookElementsSwap?.SetCharacter(_character);
		if (DefaultAlchemistToggle != null)
		{
			// Listeners are cleared before IsOn is set and added again afterwards, so setting the
			// shown state cannot reach the previous character's handler. The new handler makes
			// this character the default alchemist when on and clears the default when off.
			DefaultAlchemistToggle.Toggle.onValueChanged.RemoveAllListeners();
			DefaultAlchemistToggle.Toggle.IsOn = UIConcoctingController._alchemist == character;
			DefaultAlchemistToggle.Toggle.onValueChanged.AddListener((val) =>
			{
				if (val) UIConcoctingController._alchemist = character;
				else UIConcoctingController._alchemist = null;
			});
		}
		if (DefaultCookToggle != null)
		{
			// Same scheme as above, for the default cook.
			DefaultCookToggle.Toggle.onValueChanged.RemoveAllListeners();
			DefaultCookToggle.Toggle.IsOn = UIConcoctingController._cook == character;
			DefaultCookToggle.Toggle.onValueChanged.AddListener((val) =>
			{
				if (val) UIConcoctingController._cook = character;
				else UIConcoctingController._cook = null;
			});
		}
		SpellClassesView.SetDataList(_character.SpellSystem.SpellClasses);
		OnProfileShow?.Invoke(_character);
	}

	public void EditCharacterName()
	{
		var previousName = TagValues.GetValue(_character.Name_TagID);
		var name = _character.Nickname;
		// The nickname is offered for editing, falling back to the name when it is null or empty.
		if (name.IsNullOrEmpty()) name = _character.Name;
		var input = UIManager.CreateForm<UITextInputForm>();
		input?.Show(OnNameChange, name);
	}

	private void OnNameChange(string text)
	{
		// Only the nickname is changed; the base name is kept. Null is Cancel, which keeps it.
		if (text == null) return;
		_character.Nickname = text;
		CharacterView?.Refresh();
	}

	public void ShowSpellbook()
	{
		UIManager.CreateForm<UISpellbookForm>()?.Show(_character, null, true);
	}

	public void ShowAddSpellClassForm()
	{
		var form = UIManager.CreateForm<UIMagicSchoolUnlockForm>();
		// After a class is unlocked, the spell class list is reloaded for the shown character.
		form.OnSpellClassUnlocked = (spellclass) =>
		{
			SpellClassesView?.SetDataList(_character.SpellSystem.SpellClasses);
		};
		form.Show(_character);
	}
}
