/*
 * Lets the player move characters between two parties and exchange items between their
 * inventories. Show binds both parties and routes a click on a member of one side to MoveToGroup,
 * which moves that member to the other party and refreshes both views. Hide settles the result: a
 * party left empty is destroyed, and any other party is added to the map's player parties if it is
 * missing. The callback from Show then receives both parties.
 */
using System;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;


    public class UIPartyExchangeForm : UIForm
    {
        public UIPartyView Party_Left;
        public UIPartyView Party_Right;
        public ItemsExchangeController ItemsExchangeController;

        private Party _party_Left;
        private Party _party_Right;
        private Action<Party, Party> _onComplete;

        public void Show(Party leftParty, Party rightParty, Action<Party, Party> OnComplete)
        {
            base.Show();
            _party_Left = leftParty;
            _party_Right = rightParty;
            _onComplete = OnComplete;

            Party_Left?.SetData(_party_Left);
            Party_Right?.SetData(_party_Right);

            // Handlers are removed before being added on every Show, so showing again keeps a
            // single handler on each side.
            Party_Left.CharactersGroup.OnClickItem -= OnPartyMemberClickLeft;
            Party_Left.CharactersGroup.OnClickItem += OnPartyMemberClickLeft;
            Party_Right.CharactersGroup.OnClickItem -= OnPartyMemberClickRight;
            Party_Right.CharactersGroup.OnClickItem += OnPartyMemberClickRight;

            ItemsExchangeController?.SetInventories(_party_Left.Inventory, _party_Right.Inventory);
        }

        public override void Destroy()
        {
            base.Destroy();
            Party_Left.CharactersGroup.OnClickItem -= OnPartyMemberClickLeft;
            Party_Right.CharactersGroup.OnClickItem -= OnPartyMemberClickRight;
        }

        void OnPartyMemberClickLeft(Character character)
        {
            MoveToGroup(character, _party_Left, _party_Right);
        }

        void OnPartyMemberClickRight(Character character)
        {
            MoveToGroup(character, _party_Right, _party_Left);
        }

        private void MoveToGroup(Character character, Party partyA, Party partyB)
        {
            // Removal comes before adding, so the character is not in both parties at the same
            // time.
            partyA.RemoveMember(character);
            partyB.AddMember(character);

            Party_Left.Refresh();
            Party_Right.Refresh();
        }

        public override void Hide()
        {
            base.Hide();

            // For example, if every member was moved to the right, the left party is destroyed and
            // the right party is registered on the map if it was not already there.
            if (_party_Left.Members.Count == 0)
            {
                _party_Left.DestroyParty();
            }
            else if (!SM.Game.Map.PlayerParties.Contains(_party_Left))
            {
                SM.Game.Map.PlayerParties.Add(_party_Left);
            }

            if (_party_Right.Members.Count == 0)
            {
                _party_Right.DestroyParty();
            }
            else if (!SM.Game.Map.PlayerParties.Contains(_party_Right))
            {
                SM.Game.Map.PlayerParties.Add(_party_Right);
            }

            // The callback runs after the parties are settled, so an emptied party has already
            // been destroyed.
            _onComplete?.Invoke(_party_Left, _party_Right);
        }
    }
