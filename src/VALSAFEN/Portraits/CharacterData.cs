/*
 * Wraps a Character with an editable custom name and a list of custom origins. It passes the
 * character's ID through and looks up its rendered portrait by that ID.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class CharacterData
    {
        public string CustomName;
        public Character Character;
        public long ID => Character.ID;

        /// <summary>
        /// Returns null until PortraitGenerator has finished rendering this ID.
        /// </summary>
        public Sprite Portrait => PortraitGenerator.GetPortrait(ID);
        public List<CustomOriginData> CustomOrigins = new List<CustomOriginData>();

        public CharacterData(Character character)
        {
            this.Character = character;
        }

        public void Init()
        {
            
        }
    }
}
