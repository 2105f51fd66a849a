/*
 * Displays a character with its traits, a header, a description and an empty-traits message, all
 * fed by a CharacterTraitsData record. Its tooltip builds the same kind of record, swapping in
 * this view's serialized text IDs while keeping the character and traits.
 */
using System.Collections.Generic;
using DG.Tweening;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Payload shared by the view and its tooltip; a HeaderID of zero hides the header text.
    /// </summary>
    [System.Serializable]
    public class CharacterTraitsData
    {
        public long HeaderID;
        public long DescriptionID;
        public long EmptyTraitsID;
        public Character Character;
        public List<Trait> Traits;
    }

    public class UICharacterTraitsDataView : UIBaseDataView<CharacterTraitsData>
    {
        /// <summary>
        /// These text IDs are used only for the tooltip payload, not for this view's own labels.
        /// </summary>
        [SerializeField] private long _name_ID;
        [SerializeField] private long _descr_ID;
        [SerializeField] private long _empty_traits_ID;

        [AutoReference] public UITextView Header;
        [AutoReference] public UITextView Description;
        [AutoReference] public UITextView EmptyTraitsText;
        [AutoReference] public UICharacterView CharacterView;

        [AutoReference] public UITraitsGroup TraitsGroup;

        public override void InitData()
        {
            base.InitData();

            // Assumes Data is non-null, since there is no early return here.
            Header?.SetID(Data.HeaderID);
            Header?.SetVisible(Data.HeaderID != 0);

            Description?.SetID(Data.DescriptionID);
            Description?.SetVisible(Data.HeaderID != 0);
            
            EmptyTraitsText?.SetID(Data.EmptyTraitsID);
            // The empty message shows when Traits is null or has no entries.
            EmptyTraitsText?.SetVisible(Data.Traits == null || Data.Traits.Count == 0);
            
            CharacterView?.SetData(Data.Character);
            
            TraitsGroup?.SetCharacter(Data.Character);
            TraitsGroup?.CreateGroup(Data.Traits);
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);
            Tooltip.SetData(new CharacterTraitsData()
            {
                HeaderID = _name_ID,
                DescriptionID = _descr_ID,
                EmptyTraitsID = _empty_traits_ID,
                Character = Data.Character,
                Traits = Data.Traits
            });
        }
    }
}
