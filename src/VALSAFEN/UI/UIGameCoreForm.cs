/*
 * Main in-game form that reacts to map and command events. Init subscribes to right clicks on map
 * hexes, to executed commands and to the player arriving at a hex, and Destroy removes the same
 * three handlers. On arrival it opens at most one activation form: encounters are checked first,
 * completed locations are skipped, then interest points and moral stories are handled. When the
 * player's party moves, the hex effect group is rebuilt from the destination's location and
 * dangers. Show binds the party view to the player party and routes party clicks to party
 * selection.
 */
using System;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{


    public class UIGameCoreForm : UIForm
    {
        public RectTransform CenterContainer;
        public RectTransform CenterOverlayContainer;
        public GameObject CenterContainerBackground;

        public RectTransform MapFormContainer;

        public UIPartyGroup PartyGroup;
        public UIPartyView PartyView;
        public UIHexEffectTypeGroup HexEffectTypeGroup;

        public Button InventoryButton;


        public override void Init()
        {
            base.Init();

            GM.EventManager.OnMapCoordRightClick += OnMapDetails;

            GameLogic.OnCommandExecute += OnCommandExecute;

            MoveToState.OnArrivePlayer += OnArrivePlayer;
        }

        /// <summary>
        /// Order matters: a passive encounter opens its form even on a completed location, because
        /// the completion check comes after it. The encounter is looked up at PartyView.Data's
        /// coord, while the location comes from the coord argument.
        /// </summary>
        private void OnArrivePlayer(HexCoord coord)
        {
            var encounter = MapLogic.GetEncounter(PartyView.Data, PartyView.Data.Coord);
            var location = MapUtils.CoordData(coord).Location;
            var isCompleted = MapUtils.CoordData(coord).Location?.IsCompleted ?? false;

            if (!encounter.IsNull() && encounter.Passive)
            {
                ShowEncounterActivationForm(encounter);
                return;
            }

            if (isCompleted)
            {
                return;
            }

            // Interactive interest points open their own form, and others fall back to the
            // exploration form. For example, an uncompleted interest point that is not interactive
            // shows UIExplorationActivationForm.
            if (location is InterestPoint interestPoint)
            {
                if (interestPoint.IsInteractive())
                {
                    ShowInterestPointActivationForm(interestPoint);
                    return;
                }

                ShowExplorationActivationForm(interestPoint);
                return;
            }

            // Any other location type, or no location, opens nothing.
            if (location is MoralStory moralStory)
            {
                ShowMoralStoryForm(moralStory);
            }
        }

        private void OnCommandExecute(ICommand command)
        {
            // Only moves issued by the local player reach OnMove; moves by other players are
            // ignored.
            if (command is MoveCommand moveCommand && moveCommand.Player == SM.GameLogic.Player)
            {
                OnMove(moveCommand);
            }
        }

        private void OnMove(MoveCommand moveCommand)
        {
            // Only party moves rebuild the effects; other moving entities leave the group as it
            // is.
            if (moveCommand.MovingEntity is MovingParty)
            {
                // Cleared first so effects from the previous hex don't remain. Effects are then
                // added from the location type, followed by those of each danger on the hex.
                HexEffectTypeGroup?.DestroyGroup();

                var locationType = MapUtils.CoordData(moveCommand.Coord).Location?.Type;
                if (locationType != null)
                {
                    foreach (var hexEffectType in locationType.HexEffects)
                    {
                        HexEffectTypeGroup?.AddData(hexEffectType);
                    }
                }

                foreach (var danger in MapUtils.CoordData(moveCommand.Coord).Dangers)
                {
                    foreach (var hexEffectType in danger.Type.HexEffects)
                    {
                        HexEffectTypeGroup?.AddData(hexEffectType);
                    }
                }
            }
        }

        private void ShowEncounterActivationForm(StartEncounterData encounter)
        {
            var form = GM.UIManager.CreateForm<UIEncounterActivationForm>();
            form.Show(encounter);
        }

        private void ShowMoralStoryForm(MoralStory moralStory)
        {
            var form = GM.UIManager.CreateForm<UIMoralStoryActivationForm>();
            form.Show(moralStory);
        }

        private void ShowInterestPointActivationForm(InterestPoint interestPoint)
        {
            var form = GM.UIManager.CreateForm<UIInterestPointActivationForm>();
            form.Show(interestPoint);
        }

        private void ShowExplorationActivationForm(Location location)
        {
            var form = GM.UIManager.CreateForm<UIExplorationActivationForm>();
            form.Show(location);
        }

        public void ShowQuestForm()
        {
            var form = GM.UIManager.CreateForm<UIQuestForm>();
            form.ShowFirstQuest();
        }

        /// <summary>
        /// The End Day button ends the player's turn as Space does (HotkeyManager.NextTurn).
        /// </summary>
        public void EndDay()
        {
            HotkeyManager.NextTurn();
        }

        /// <summary>
        /// Removes the same subscriptions Init added. Two of them are static events that outlive
        /// the form, so without this the handlers would keep running after the form is destroyed.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            GM.EventManager.OnMapCoordRightClick -= OnMapDetails;

            GameLogic.OnCommandExecute -= OnCommandExecute;

            MoveToState.OnArrivePlayer -= OnArrivePlayer;
        }

        /// <summary>
        /// A right click on a map hex opens the hex info form for that coordinate. CreateForm's
        /// result is null-checked before Show is called.
        /// </summary>
        private void OnMapDetails(HexCoord coord)
        {
            OnMapCoordinatesSelect(coord);
        }

        private void OnMapCoordinatesSelect(HexCoord coord)
        {
            var mapHexInfo = GM.UIManager.CreateForm<UIMapHexInfoForm>();
            mapHexInfo?.Show(coord);
        }

        public override void Show(RectTransform parent = null)
        {
            base.Show(parent);

            if (PartyGroup != null)
            {
                PartyGroup.OnClickItem += OnClickParty;
            }

            // The view is rebound to the player's party every time the form is shown.
            if (PartyView != null)
            {
                PartyView.SetData(SM.Game.PlayerParty, true);
            }
        }

        /// <summary>
        /// Party clicks are passed straight to the player party manager, which makes the selection.
        /// </summary>
        private void OnClickParty(Party party)
        {
            GM.PlayerPartyManager.SelectParty(party);
        }

    }
}
