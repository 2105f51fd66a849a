/*
 * Lets the player review the starting characters before a new game begins. Show keeps the
 * NewGameData, makes a fresh inventory and gives every roster view a new entry whose spell class
 * cycles through a static array cached by the first Init. OnNextClick then swaps each character's
 * spells for its class's start spells and passes the data to GameManager.CreateNewGame. Show must
 * run before Next, because OnNextClick writes into the stored data and inventory.
 */
using System.Collections.Generic;
using static VALSAFEN.GM;
using LogicEngine;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	public class UICharacterMulliganForm : UIForm
	{
		public UIMulliganItemGroup MulliganRoster;
		public UIButton NextButton;
		public UIButton RefreshButton;
		/// <summary>
		/// Starts at -1 until the first Show sets it to 0.
		/// </summary>
		ReactiveProperty<int> _charactersCount = new ReactiveProperty<int>(-1);

		int _maxCharacters;

		NewGameData _newGameData;
		Inventory _inventory;

		public override void Init()
		{
			base.Init();

			_maxCharacters = CONST.STARTING_APPRENTICES;
			NextButton.onClick.AddListener(OnNextClick);

			// The array is static, so the first Init builds it and every later form reuses it.
			if (spellClasses == null)
			{
				spellClasses = new SpellClass[]
				{
					GameData.SpellClasses_Obj.FireClass,
					GameData.SpellClasses_Obj.FrostClass,
					GameData.SpellClasses_Obj.DamageClass,
					GameData.SpellClasses_Obj.FearClass,
				};
			}
		}

		private void OnNextClick()
		{
			Hide();
			var list = new List<Character>();
			foreach (var item in MulliganRoster.DataList)
			{
				var character = item.Character;
				// Drops the first spell class and all known spells, then adds only the start
				// spells of the chosen class; this expects each character to have at least one
				// spell class.
				character.SpellSystem.RemoveSpellClass(character.SpellSystem.SpellClasses[0]);
				character.SpellSystem.KnownSpells.Clear();
				var sd = item.SpellClass.StartSpells;
				foreach (var spellType in sd)
				{
					character.SpellSystem.AddSpell(spellType);
				}
				list.Add(character);
			}

			_newGameData.Characters = list;
			_newGameData.Items = _inventory.Items;
			_newGameData.BuildVersion = Application.version;
			GameManager.CreateNewGame(_newGameData);
		}

		static SpellClass[] spellClasses;
		public void Show(NewGameData newGameData)
		{
			_newGameData = newGameData;
			_inventory = new Inventory();
			_charactersCount.Value = 0;

			CreateNewGroup();
		}

		static MulliganItem CreateMulliganItem()
		{
			return new MulliganItem();
		}

		void CreateNewGroup()
		{
			for (int i = 0; i < MulliganRoster.ViewsList.Count; i++)
			{
				var uiBaseDataView = MulliganRoster.ViewsList[i];
				uiBaseDataView.Data?.Character?.RemoveAllModifiers();
				var data = CreateMulliganItem();
				// `as` gives null when GetData is not a List<MulliganItem>.
				data.Roster = MulliganRoster.GetData() as List<MulliganItem>;
				// Cycles the four classes by view index, so the fifth view (i = 4) gets FireClass
				// again.
				data.SpellClass = spellClasses[i % spellClasses.Length];
				uiBaseDataView.SetData(data, true);
			}

			MulliganRoster.SetDataListFromViews();
		}

		public void ExitToMainMenu()
		{
			GameManager.ShowMainMenu();
		}
	}
}
