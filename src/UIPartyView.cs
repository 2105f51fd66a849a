/*
 * Shows one Party on the map UI. InitData fills the icon, coordinate, member and dead lists and
 * inventory; a MovingParty also gets action points, hunger and consumption, while a CreatureParty
 * only gets the creature-side objects shown. DataEventsSubscribe hooks a MovingParty's own events
 * and global events, so these widgets refresh when points, members, the overburdened state,
 * inventory, party selection or game state change. DataEventsUnsubscribe must remove the same
 * handlers. The coordinate is watched separately through a UniRx subscription that both
 * DataEventsUnsubscribe and Destroy dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.Map;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using  UniRx;

	public class UIPartyView : UIBaseDataView<Party>
	{
		public GameObject PlayerPartyObject;
		public GameObject CreaturePartyObject;
		public UIImageView Icon;
		public UIHexCoordView CurrentCoordView;
		public UICharactersGroup CharactersGroup;
		public UICharactersGroup DeadCharactersGroup;
		public UIInventoryView InventoryView;
		public UITextView PartyNumTextView;

		public UIActionPointsView ActionPointsView;
		public UIActionPointsView ActionPointsPenaltyView;
        public UIActionPointsView InventoryPointsView;
        public UIBaseElement ActionAvailableIndicator;
		public UIBaseElement OverEncumberedIndicator;
        
		public UITextView CountView;
        public UIHungerSystemView HungerSystemView;

		public UIIntValueView DailyConsumptionView;
        public GameObject HungerDaysPanel;
        public UIIntValueView  HungerDaysView;
        public GameObject StarvationDaysPanel;
        public UIIntValueView  StarvationDaysView;

        /// <summary>
        /// UniRx watcher of Data.Coord, created only when CurrentCoordView is set.
        /// </summary>
        private IDisposable currentCoordSubscribe;

		/// <summary>
		/// For a MovingParty, Members.OnRemoveItem also triggers OnMembersChanged, so removing a
		/// member updates the count and list here and the action points there.
		/// </summary>
		private void OnRemoveMember(IPartyMember member)
		{
            this.CountView?.SetValue(this.Data.Members.Count);

			this.CharactersGroup?.RemoveData(member as Character);
		}

		private void OnAddMember(IPartyMember member)
		{
            this.CountView?.SetValue(this.Data.Members.Count);

			this.CharactersGroup?.AddData(member as Character);
		}

		public override void InitData()
        {
            base.InitData();

            // Nothing below runs without data, since every step reads this.Data.
            if (this.Data == null) return;

            this.SetIcon();
			this.SetHexInfo();

            this.CountView?.SetValue(this.Data.Members.Count);

            if (this.CurrentCoordView != null)
			{
				// Checks the party's Coord every frame and refreshes the hex view when it changes,
				// so movement shows up without a dedicated event.
				this.currentCoordSubscribe =
					this.Data.ObserveEveryValueChanged(party => party.Coord)
						.Subscribe(coord => { this.SetHexInfo(); });
			}

			if (this.CharactersGroup != null)
			{
				// Members are cast to Character; LINQ Cast throws if any member is not a
				// Character.
				this.CharactersGroup.CreateGroup(this.Data.Members.Cast<Character>().ToList());
			}

			this.DeadCharactersGroup?.CreateGroup(this.Data.Dead.Cast<Character>().ToList());

			this.InventoryView?.SetData(this.Data.Inventory, true);

			// Creature parties show the creature object and hide both action point views. Moving
			// parties show the player object and get points, inventory and hunger data. Any other
			// Party type changes neither object.
			if (this.Data is CreatureParty)
			{
				this.CreaturePartyObject?.Show();
				this.PlayerPartyObject?.Hide();

                this.ActionPointsView?.Hide();
                this.ActionPointsPenaltyView?.Hide();
            }
			else if (this.Data is MovingParty movingParty)
			{
				this.CreaturePartyObject?.Hide();
				this.PlayerPartyObject?.Show();

                this.ActionPointsView?.Show();
                
                SetActionPoints();
                SetInventoryDetails();				
                
                this.HungerSystemView?.SetParty(movingParty);
                this.HungerSystemView?.SetData(movingParty.HungerSystem, true);
                
                UpdateHungerAndConsumption(movingParty);
			}

            // IndexOf is zero-based, so the player party at index 0 shows as 1.
            this.PartyNumTextView?.SetValue(SM.Game.Map.PlayerParties.IndexOf(this.Data) + 1);
		}

        /// <summary>
        /// A count below 0 hides its panel: a hunger count of -1 hides HungerDaysPanel, and 0 or
        /// more shows it. The starvation panel also needs the hunger system's current state to be
        /// Hunger.
        /// </summary>
        void UpdateHungerAndConsumption(MovingParty movingParty) {
            var consumption = movingParty.GetDailyConsumption();
            
		    this.DailyConsumptionView?.SetData(consumption, true);

            var nextStarvationDay = movingParty.GetStarvationDaysCount();
            
            var nextHungerDay = movingParty.GetHungerDaysCount();

            this.HungerDaysView?.SetData(nextHungerDay, true);
            
            this.HungerDaysPanel?.SetVisible(nextHungerDay >=0);
            
            this.StarvationDaysView?.SetData(nextStarvationDay, true);
            
            this.StarvationDaysPanel?.SetVisible(nextStarvationDay >=0 && movingParty.HungerSystem.CurrentState == Dictionary.HungerStates_Obj.Hunger);
        }

        private void OnRemoveDead(IPartyMember member)
		{
			this.DeadCharactersGroup?.RemoveData(member as Character);
		}

		private void OnAddDead(IPartyMember member)
		{
			this.DeadCharactersGroup?.AddData(member as Character);
		}

		private void SetInventoryDetails()
		{
			SetOverEncumberedIndicator();
		}

		public override void Destroy()
		{
			this.currentCoordSubscribe?.Dispose();
			base.Destroy();
		}

		void OnStateStart(State state)
		{
		}

		/// <summary>
		/// A MovingParty gets icon 0; a CreatureParty uses its main creature's type ID, or 0 if it
		/// has none.
		/// </summary>
		private void SetIcon()
		{
			long iconID = 0;

			if (this.Data is MovingParty movingParty)
			{
				iconID = 0;
			}
			else if (this.Data is CreatureParty creatureParty)
			{
				var mainCreature = creatureParty.GetMainCreature();
				if (mainCreature != null)
				{
					iconID = mainCreature.Type.ID;
				}
			}

			this.Icon?.SetID(iconID);
		}

		void SetActionPoints()
		{
			if (this.Data is MovingParty movingParty)
			{
                this.ActionPointsView?.SetData(GetActionPoints(movingParty), true);
				this.ActionPointsView?.SetMaxValue(movingParty.GetMovePoints());

				this.ActionPointsPenaltyView?.SetData(GetActionPointsPenalty(movingParty), true);

                if (ActionPointsPenaltyView != null)
                {
                    this.ActionPointsPenaltyView?.SetVisible(GetActionPointsPenalty(movingParty) > 0);
                }

                // Runs after SetData so that the "-" placeholders for a destroyed party are not
                // overwritten.
                if (this.Data.IsDestroyed)
                {
                    this.ActionPointsView?.CurrentValueText?.SetValue("-");
                    this.ActionPointsView?.MaxValueText?.SetValue("-");
                }
            }
		}

		/// <summary>
		/// Negative MovePointsLeft shows as 0 points: 3 gives 3, and -2 gives 0.
		/// </summary>
		int GetActionPoints(MovingParty movingParty)
		{
			return movingParty.MovePointsLeft >= 0 ? movingParty.MovePointsLeft : 0;
		}

		/// <summary>
		/// Mirror of GetActionPoints: -2 left gives a penalty of 2, which the penalty view shows; 0
		/// or more gives 0 and hides that view.
		/// </summary>
		static int GetActionPointsPenalty(MovingParty movingParty)
		{
			return movingParty.MovePointsLeft < 0 ? -movingParty.MovePointsLeft : 0;
		}

		/// <summary>
		/// Only a MovingParty gets handlers; a CreatureParty or any other type subscribes nothing.
		/// Every += here needs its -= in DataEventsUnsubscribe, which picks its branch by the same
		/// type test.
		/// </summary>
		internal override void DataEventsSubscribe()
		{
			if (this.Data is CreatureParty)
			{
			}
			else if (this.Data is MovingParty movingParty)
			{
                movingParty.OnMovePointsLeftChanged += OnMovePointsLeftChanged;
                // movingParty and this.Data are the same object, so Members raises both
                // OnMembersChanged and OnAddMember/OnRemoveMember below.
                movingParty.Members.OnAddItem += OnMembersChanged;
                movingParty.Members.OnRemoveItem += OnMembersChanged;

                if (this.InventoryView != null)
				{
					this.InventoryView.OnRefresh += OnInventoryChanged;
				}

				// Global managers hold these handlers, so they must be removed in
				// DataEventsUnsubscribe.
				GM.EventManager.OnStateStart += OnStateStart;
				GM.EventManager.OnStateBeforeExecute += OnStateBeforeExecute;

                GM.PlayerPartyManager.OnPartySelect += OnPartySelect;

				this.Data.Members.OnAddItem            += OnAddMember;
				this.Data.Members.OnRemoveItem         += OnRemoveMember;
				this.Data.Dead.OnAddItem += OnAddDead;
				this.Data.Dead.OnRemoveItem += OnRemoveDead;
	            this.Data.OnIsOverburdenedChanged += OnIsOverburdenedChanged;
			}
        }

        /// <summary>
        /// Recomputes hunger and consumption before each State executes.
        /// </summary>
        private void OnStateBeforeExecute(State obj)
        {
            if (this.Data is MovingParty movingParty) {
                UpdateHungerAndConsumption(movingParty);
            }
        }

        void OnWeightChange(int newWeight)
		{
			SetInventoryDetails();
		}

        private void OnIsOverburdenedChanged(Party sender, bool oldvalue, bool newvalue) {
            SetOverEncumberedIndicator();
        }

        /// <summary>
        /// Shows the indicator exactly while the party is overburdened.
        /// </summary>
        private void SetOverEncumberedIndicator() {
            this.OverEncumberedIndicator?.SetVisible(this.Data.IsOverburdened);
        }

		/// <summary>
		/// Every view receives each selection; the view whose Data is that party selects itself,
		/// and every other view deselects.
		/// </summary>
		private void OnPartySelect(MovingParty party)
		{
            if(this.Data == party) Select();
            else Deselect();
        }

		private void OnInventoryChanged()
		{
			SetInventoryDetails();
		}

		private void OnMembersChanged(IPartyMember item)
		{
            SetActionPoints();
			SetInventoryDetails();
		}

		internal override void DataEventsUnsubscribe()
		{
			if (this.Data is CreatureParty)
			{
			}
			else if (this.Data is MovingParty movingParty)
			{
                movingParty.OnMovePointsLeftChanged -= OnMovePointsLeftChanged;
                movingParty.Members.OnAddItem -= OnMembersChanged;
                movingParty.Members.OnRemoveItem -= OnMembersChanged;
				
                GM.EventManager.OnStateStart -= OnStateStart;
				GM.EventManager.OnStateBeforeExecute -= OnStateBeforeExecute;

                GM.PlayerPartyManager.OnPartySelect -= OnPartySelect;

				this.Data.Members.OnAddItem            -= OnAddMember;
				this.Data.Members.OnRemoveItem         -= OnRemoveMember;
				this.Data.Dead.OnAddItem -= OnAddDead;
				this.Data.Dead.OnRemoveItem -= OnRemoveDead;
	            this.Data.OnIsOverburdenedChanged -= OnIsOverburdenedChanged;

				if (this.InventoryView != null)
				{
					this.InventoryView.OnRefresh -= OnInventoryChanged;
				}
			}

            // Disposed here as well as in Destroy. It is created for any party type, so it is
            // disposed outside the MovingParty branch.
            this.currentCoordSubscribe?.Dispose();
		}

		void OnMovePointsLeftChanged(Party sender, int oldvalue, int newvalue)
		{
			SetActionPoints();
			SetHexInfo();
            SetOverEncumberedIndicator();
		}

		private void SetHexInfo()
		{
			this.CurrentCoordView?.SetData(this.Data.Coord, true);
		}

		public void ShowPartyInfoForm()
		{
            GM.UIManager.CreateForm<UIPartyInfoForm>()
				.Show(this.Data);
		}

        public void ShowHexInfo() {
            GM.UIManager.CreateForm<UIMapHexInfoForm>()
                ?.Show(this.Data.Coord);
        }

        public void ShowConcoction()
        {
	        GM.UIManager.CreateForm<UIAlchemyCauldronForm>()
		        ?.Show(null);
        }
        
        public void ShowCooking()
        {
	        GM.UIManager.CreateForm<UIFoodCauldronForm>()
		        ?.Show(null);
        }

        public override void ShowDetails() {
            GM.UIManager.CreateForm<UIPartyInfoForm>()?.Show(this.Data);
        }
        
        public void ShowInventory()
		{
			GM.UIManager.CreateForm<UIInventoryItemSelectForm>()
				?.Show(this.Data);
		}

		/// <summary>
		/// Needs at least one member; member 0 is passed as Character, and a member that isn't one
		/// reaches the form as null.
		/// </summary>
		public void ShowFirstMember()
		{
			GM.UIManager.CreateForm<UICharacterProfileForm>()
				?.Show(this.Data.Members[0] as Character);
		}

		/// <summary>
		/// Opens the same party info form as ShowDetails and ShowPartyInfoForm.
		/// </summary>
		public void ShowSpellbook() {
            GM.UIManager.CreateForm<UIPartyInfoForm>()?.Show(this.Data);
        }
        
		public void FocusOn()
		{
			MapCameraManager.MapCameraNavigation.FocusOn(this.Data.Coord);
		}
	}
