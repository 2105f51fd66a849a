/*
 * Keeps a group of party views in step with the map's player party list: CreateDefaultGroup builds
 * the group from the list and subscribes to its add and remove events, each of which adds or
 * removes one view.
 */
using LogicEngine;
using VALSAFEN.UI;

    public class UIPartyGroup : UIBaseGroupView<Party>
    {
        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            
            SM.Game.Map.PlayerParties.OnAddItem += OnAddParty;
            SM.Game.Map.PlayerParties.OnRemoveItem += OnRemoveParty;
            CreateGroup(SM.Game.Map.PlayerParties);
        }

        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            // The guard skips unsubscribing when no game exists.
            if (SM.Game != null)
            {
                SM.Game.Map.PlayerParties.OnAddItem -= OnAddParty;
                SM.Game.Map.PlayerParties.OnRemoveItem -= OnRemoveParty;
            }
        }

        private void OnRemoveParty(Party data)
        {
            RemoveData(data);
        }

        private void OnAddParty(Party data)
        {
            AddData(data);
        }
    }
