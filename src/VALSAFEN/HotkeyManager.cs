/*
 * Turns key presses into game actions while a game exists. Escape always closes the active form,
 * but the other keys work only while Active is true. Keys 1 to 3 open a mage's spellbook during a
 * card battle and select a player party otherwise, F5 and F9 quick save and quick load, F8 opens a
 * bug report form, and Space ends the turn or phase. Holding C shows the danger areas of AI
 * parties, and releasing it hides them.
 */
using Cards;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN
{
    public class HotkeyManager
    {
        public bool Active = true;

        public HotkeyManager()
        {
            GM.InputManager.OnKeyPress += OnKeyPress;
            GM.InputManager.OnKeyRelease += OnKeyRelease;
        }

        private void OnKeyRelease(KeyCode keyCode)
        {
            if (SM.Game == null)
            {
                return;
            }

            if (keyCode == KeyCode.C)
            {
                HideAllDangers();
            }
        }

        void ShowAllDangers()
        {
            foreach (PartyData partyData in GM.PartyManager.PartyDataList)
            {
                // Only AI parties standing on explored hexes show their area.
                if (partyData.Party.Coord.CoordData().Visibility == eVisibility.Explored && SM.Game.Map.AIParties.Contains(partyData.Party))
                {
                    partyData.PartyMapObject.ShowArea();
                }
            }
        }

        void HideAllDangers()
        {
            foreach (PartyData partyData in GM.PartyManager.PartyDataList)
            {
                // Hiding skips the visibility test and covers every AI party.
                if (SM.Game.Map.AIParties.Contains(partyData.Party))
                {
                    partyData.PartyMapObject.HideArea();
                }
            }
        }

        private void OnKeyPress(KeyCode keyCode)
        {
            if (SM.Game == null)
            {
                return;
            }

            // Checked before Active, so Escape closes forms even while the other hotkeys are
            // turned off.
            if (keyCode == KeyCode.Escape)
            {
                GM.UIManager.HideActiveForm();
            }

            if (!Active)
            {
                return;
            }

            switch (keyCode)
            {
                case KeyCode.Alpha1:
                    // The state is checked on every press, so the same key changes role once a
                    // card battle starts.
                    if (SM.GameLogic.CurrentState is CardBattleState)
                    {
                        ShowSpellbook(1);
                    }
                    else
                    {
                        SelectParty(1);
                    }

                    break;
                case KeyCode.Alpha2:
                    if (SM.GameLogic.CurrentState is CardBattleState)
                    {
                        ShowSpellbook(2);
                    }
                    else
                    {
                        SelectParty(2);
                    }

                    break;
                case KeyCode.Alpha3:
                    if (SM.GameLogic.CurrentState is CardBattleState)
                    {
                        ShowSpellbook(3);
                    }
                    else
                    {
                        SelectParty(3);
                    }

                    break;
                case KeyCode.F5:
                    GM.SaveLoadManager.QuickSave();
                    break;
                case KeyCode.F8:
                    // The form is shown only if CreateForm returns one.
                    GM.UIManager.CreateForm<UIBugReportForm>()?.Show();
                    break;
                case KeyCode.F9:
                    GM.SaveLoadManager.QuickLoad();
                    break;
                case KeyCode.Space:
                    NextTurn();
                    break;
                case KeyCode.C:
                    ShowAllDangers();
                    break;
            }
        }

        public static void NextTurn()
        {
            // Does nothing while commands are still queued, so repeated Space presses cannot stack
            // several turn ends.
            if (SM.GameLogic.Commands.IsNullOrEmpty() == false)
            {
                return;
            }

            switch (SM.GameLogic.CurrentState)
            {
                case PlayerTurnState _:
                    SM.GameLogic.AddCommand(new EndPlayerTurnCommand(SM.GameLogic.Player));
                    break;
                // In a battle only the player phase advances, and only when no form is open.
                case CardBattleState battleState when battleState.CurrentPhase is PlayerPhase:
                    if (GM.UIManager.ActiveForms.Count == 0)
                        SM.GameLogic.AddCommand(new NextPhaseCommand());
                    break;
            }
        }

        private void ShowSpellbook(int spellbookIndex)
        {
            // Keys count from 1 and mages from 0, so with two mages key 3 tests 2 > 2 and is
            // ignored.
            if (CardBattleState.instance.PlayerMages.Count > spellbookIndex - 1)
            {
                BattleController.instance.ShowSpellbook(CardBattleState.instance.PlayerMages[spellbookIndex - 1]);
            }
        }

        private void SelectNextActiveParty()
        {
            GM.PlayerPartyManager.SelectNextActiveParty();
        }


        private void SelectParty(int partyNum)
        {
            if (SM.Game?.Map == null)
            {
                return;
            }

            // Uses the same 1-based mapping: key 2 selects PlayerParties[1] only if at least two
            // parties exist.
            if (SM.Game.Map.PlayerParties.Count >= partyNum)
            {
                GM.PlayerPartyManager.SelectParty(SM.Game.Map.PlayerParties[partyNum - 1]);
            }
        }

        void ShowSelectedPartyForm()
        {
            // The party form opens only outside an encounter.
            if (SM.GameLogic.IsEncounter() == false)
            {
                GM.UIManager.CreateForm<UIPartyInfoForm>()?.Show(GM.PlayerPartyManager.SelectedParty);
            }
        }
    }
}
