/*
 * Describes DLC content: each content type reports its Steam DLC ID and the names of the content
 * switches it unlocks, which the Steam manager uses to build its content flag keys.
 */
using System.Collections.Generic;
using LogicEngine;


namespace VALSAFEN
{
    public class DLC_Support_Developer_Content : DLCContent
    {
        public static string Party_Skin_Red = "Party_Skin_Red";
        public static string Menu_Background = "Menu_Background";
        public static string Items = "Item_Deck_Of_Cards";
        /// <summary>
        /// A new list is built on each read.
        /// </summary>
        public override List<string> Content => new List<string>()
        {
            Party_Skin_Red,
            Menu_Background,
            Items
        };
        public override int DLC_ID => SteamManager.DLC_Support_Developer;
    }
    
    public abstract class DLCContent
    {
        public abstract List<string> Content { get; } 
        public abstract int DLC_ID { get; }
    }
}
