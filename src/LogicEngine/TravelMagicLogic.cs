/*
 * Maps a travel-magic spell to its commands by looking up the spell's ID in a table of handlers;
 * an unknown spell gives an empty list. Only Teleport is registered, and it yields a MoveCommand
 * taking arg.MapParty to arg.TargetCoord.
 */
using System.Collections.Generic;
using Cards;
using UnityEngine;
using UnityEngine.Assertions;
using static LogicEngine.GameData;

namespace LogicEngine
{
    public static class TravelMagicLogic
    {
        public static List<ICommand> GetCommands(TravelMagicData data)
        {
            if (Logic.ContainsKey(data.Magic.ID))
            {
                return Logic[data.Magic.ID](data);
            }

            return new List<ICommand>();
        }
        
        private static Dictionary<long, System.Func<TravelMagicData, List<ICommand>>> Logic =
            new Dictionary<long, System.Func<TravelMagicData, List<ICommand>>>()
            {
                { TravelMagic_Obj.Teleport.ID, Teleport }
            };

        private static List<ICommand> Teleport(TravelMagicData arg)
        {
            // With no map party there is nothing to move, so the list is empty.
            if (arg.MapParty != null)
            {
                return new List<ICommand>() {
                    new MoveCommand(SM.GameLogic.Player, arg.MapParty, arg.TargetCoord)
                };
            }
            return new List<ICommand>();
        }
    }
}
