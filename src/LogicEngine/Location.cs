/*
 * Represents a map location that holds an inventory, a hex coordinate and a location type, and
 * handles its own destruction. DestroyLocation marks the location completed and either swaps in
 * the type's destroyed form or empties the map cell. It then drops the location from the map's
 * list, tears down its area, and finally raises Destroyed. CanEnter checks the type's hex effects
 * against a creature's realm.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using static LogicEngine.TagValues;
using UnityEngine;
using System.Linq.Expressions;

namespace LogicEngine
{
    public partial class Location : BaseObject, IHaveInventory, IHasCoord
    {
        /// <summary>
        /// Raised last in DestroyLocation, after the map cell, the location list and the area have
        /// been cleaned up.
        /// </summary>
        public Action Destroyed;
        public static Action<Location> OnObjectCreated;
        public int Pack_Num;
        public long Pack_ID;
        public long Location_ObjectID;
        public clLocationType Type;
        public HexCoord Coord;
        public int Level ;
        public eVisibility Visibility;
        private Area f_Area ;
        public DCBAction<Location, Area, Area> OnAreaChanged;
        public DOnGetTagValue<Location> OnGetTag_Name;
        public long Name_TagID;
        private bool f_IsCompleted;
        public DCBAction<Location, bool, bool> OnIsCompletedChanged;

        public override string ToString()
        {
            return string.Format("{0}", Type);
        }
        #region IHaveInventory

        public Inventory Inventory { get { return s_Inventory; } set { s_Inventory = value; } }
        #endregion

        public virtual void DestroyLocation()
        {
            IsCompleted = true;
            if (Type?.DestroyedLocation != null)
            {
                // When the type names a destroyed form, that form takes over the same coordinate
                // instead of the cell being left empty.
                MapLogic.AddLocationToCoord(Type.DestroyedLocation, this.Coordinate);
            }
            else
            {
                SM.Game.Map.GetCoordData(Coord).Location = null;
            }
            if (SM.Game.Map.Locations.Contains(this))
            {
                SM.Game.Map.Locations.Remove(this);
            }
            // A location without an area skips this step, so destruction still completes.
            if (Area != null)
            {
                Area.DestroyArea();
            }
            Destroyed?.Invoke();
        }

        public List<clItem> GetItems()
        {
            return Inventory.Items;
        }

        public void SetInventoryOwner()
        {
            // With no inventory, nothing is assigned.
            if (Inventory != null)
                Inventory.Owner = this;
        }

        #region IHasCoord: implicit methods
        public HexCoord Coordinate { get => Coord;
            set
            {
                Coord = value;
            }
        }
    #endregion

    /// <summary>
    /// Returns false on the first hex effect whose prohibited realms include the creature's realm.
    /// A type with no hex effects admits every creature.
    /// </summary>
    public bool CanEnter(CreatureType creatureType)
        {
            foreach (var hexEffect in Type.HexEffects)
            {
                if (hexEffect.ProhibitedRealms.Contains(creatureType.Realm))
                    return false;
            }
            return true;
        }

        public virtual void NewTurn()
        {
        }

        public virtual long GetNameTagID()
        {
            // Reads the tag from the type, not from this instance's Name_TagID field.
            return Type.Name_TagID;
        }



        /// <summary>
        /// Both creation and every load path end here, so the inventory, when present, always points
        /// back to this location after either.
        /// </summary>
        private void InitCreate()
        {
            SetInventoryOwner();
        }
        private void OnAfterDeserialize()
        {
            SetInventoryOwner();
        }
    }
}
