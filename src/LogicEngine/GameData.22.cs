using DeInspektor;
using LiteralAssets.SpriteAssets;
using LiteralCards;
using LiteralCards.Cards;
using LiteralChassis;
using LiteralDeath;
using LiteralDialogue.Dialogs;
using LiteralDialogue.Quests;
using LiteralDialogue.Scenes;
using LiteralDialogue.Settings;
using LiteralEvents;
using LiteralEvents.EventContents.Expedition;
using LiteralEvents.EventEffects;
using LiteralEventSystem;
using LiteralExplorables;
using LiteralExplorables.ExplorableSettings;
using LiteralExplorables.StarWorld;
using LiteralGrid;
using LiteralHostilities;
using LiteralItems.Props;
using LiteralItems.Sockets;
using LiteralLevels.MapCore;
using LiteralLevels.World;
using LiteralMessages;
using LiteralMods;
using LiteralNotes.ContentNotes;
using LiteralNotes.DiaryNotes;
using LiteralNotes.GridNotes;
using LiteralNotes.LoreNotes;
using LiteralPlugs;
using LiteralProgressables;
using LiteralPuzzleBooks;
using LiteralRelics;
using LiteralRooms.RoomContents;
using LiteralRooms.RoomCores;
using LiteralRooms.RoomRuntime;
using LiteralShipHardware;
using LiteralShipHardware.Cores;
using LiteralShipMechanics.ShipVisualSystems;
using LiteralShipPuzzles;
using LiteralShipRooms;
using LiteralShipRooms.RoomStates;
using LiteralShipWorldState;
using LiteralShipWorldState.Outfits;
using LiteralShips;
using LiteralStellar;
using LiteralStellar.Locations;
using LiteralTagSystem;
using LiteralTidemarks;
using LiteralValues;
using LiteralWeapons;
using RaceTheSunFramework.LogicSave;
using RaceTheSunFramework.LogicSave.Core;
using System;
using UnityEngine;
using LiteralGrid.GridTriggers;

namespace LogicEngine
{
    public static partial class GameData
    {
        /// <summary>
        /// Invoked once at the start of each Serialize call, before anything is written, so
        /// subscribers can push their current runtime state into the saved fields. Anything they
        /// change afterwards is not in that output.
        /// </summary>
        public static Action OnBeforeSerialize;

        public static string Serialize()
        {
            // With no subscribers the delegate is null, so the check avoids a
            // NullReferenceException and serialization goes ahead unchanged.
            if (OnBeforeSerialize != null)
            {
                OnBeforeSerialize();
            }
            using (GStringWriter gStringWriter = new GStringWriter())
            {
                // The fixed root name "GameData" heads the document, so whatever loads it must
                // look under this same name.
                Serialize(gStringWriter, "GameData");
                // Read the text before the using block ends, since leaving it disposes the writer.
                return gStringWriter.ToString();
            }
        }
    }
}
