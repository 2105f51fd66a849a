/*
 * Displays one discovery card. InitData fills the shared name, description, icons and status
 * indicators from the card. It then hides every type-specific sub-view and passes the card to the
 * one that matches the card's runtime type. SetData stores the card and hands the same object to
 * every view in DataViews. Clicks in any of the subscribed asset groups go through OnClickItem to
 * the discovery manager, which opens the card for that asset's ID. SubscribeSetup and Unsubscribe
 * must stay paired so that each group handler is added and removed once.
 */
using System.Collections.Generic;
using DeInspektor.Attributes;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods = VALSAFEN.ExtensionMethods;

namespace VALSAFEN
{
    public class UIDiscoveryCardView : UIBaseDataView<DiscoveryCard>
    {
        /// <summary>
        /// Extra views that get the same object on every SetData call. It must not be null, because
        /// SetData calls ForEach on it without a check.
        /// </summary>
        public List<UIBaseDataView> DataViews;
        /// <summary>
        /// When false, InitData leaves the card's seen state untouched.
        /// </summary>
        public bool CanChangeUserSeen = true;

        /// <summary>
        /// Type-specific sub-views. InitData hides all of them, then fills only the one that
        /// matches the card's runtime type. Any of them may be absent, since each use is
        /// null-conditional.
        /// </summary>
        [AutoReference] public UICreatureDiscoveryCardView CreatureDiscoveryCardView;
        [AutoReference] public UIBiomeDiscoveryCardView BiomeDiscoveryCardView;
        [AutoReference] public UILocationDiscoveryCardView LocationDiscoveryCardView;
        [AutoReference] public UIDangerDiscoveryCardView DangerDiscoveryCardView;
        [AutoReference] public UIItemDiscoveryCardView ItemDiscoveryCardView;
        [AutoReference] public UITokenDiscoveryCardView TokenDiscoveryCardView;
        [AutoReference] public UICreatureFamilyDiscoveryCardView CreatureFamilyDiscoveryCardView;
        [AutoReference] public UIHexEffectDiscoveryCardView HexEffectDiscoveryCardView;
        [AutoReference] public UIEnviromentalEffectDiscoveryCardView EnviromentalEffectDiscoveryCardView;
        [AutoReference] public UIEnviromentalConditionDiscoveryCardView EnviromentalConditionDiscoveryCardView;
        [AutoReference] public UIProgressionGroupDiscoveryCardView ProgressionGroupDiscoveryCardView;
        [AutoReference] public UISpireConversationDiscoveryCardView SpireConversationDiscoveryCardView;
        public UITextView Name;
        public UITextView Description;

        public ScrollRect ScrollRect;

        /// <summary>
        /// Groups of linked assets. A click on an item opens that asset's own discovery card. Each
        /// group may be absent, so subscription checks them one by one. TraitsGroup is not among
        /// the subscribed groups.
        /// </summary>
        [AutoReference] public UIItemTypeGroup ItemTypesGroup;
        [AutoReference] public UICreatureGroup CreatureGroup;
        [AutoReference] public UILocationTypeGroup LocationTypeGroup;
        [AutoReference] public UILocationTypeGroup SpawnLocationTypeGroup;
        [AutoReference] public UIDangerTypeGroup DangerTypeGroup;
        [AutoReference] public UIBiomeTypesGroup BiomeTypesGroup;
        [AutoReference] public UILocationTypeGroup DwellingTypeGroup;
        [AutoReference] public UIHexEffectTypeGroup HexEffectTypeGroup;
        [AutoReference] public UIEnviromentalEffectTypeGroup EnviromentalEffectTypeGroup;
        [AutoReference] public UICreatureFamilyGroup CreatureFamilyGroup;
        [AutoReference] public UITraitsGroup TraitsGroup;

        /// <summary>
        /// The not-discovered indicator follows Discovered. InitData hides the new-card indicator.
        /// The has-new-entries indicator shows only for a card that has already been shown and has
        /// new entries.
        /// </summary>
        public GameObject NotDiscoveredIndicator;
        public GameObject NewCardIndicator;
        public GameObject HasNewEntriesIndicator;

        /// <summary>
        /// Each icon gets the source's ID, or 0 when there is no source.
        /// </summary>
        public List<UIImageView> Icons;

        /// <summary>
        /// Attaches the same OnClickItem handler to each group that is present. Unsubscribe mirrors
        /// this list, so a group added here must also be added there, or its handler stays
        /// attached.
        /// </summary>
        public override void SubscribeSetup()
        {
            base.SubscribeSetup();
            if (ItemTypesGroup is not null) ItemTypesGroup.OnClickItem += OnClickItem;
            if (CreatureGroup is not null) CreatureGroup.OnClickItem += OnClickItem;
            if (LocationTypeGroup is not null) LocationTypeGroup.OnClickItem += OnClickItem;
            if (SpawnLocationTypeGroup is not null) SpawnLocationTypeGroup.OnClickItem += OnClickItem;
            if (DangerTypeGroup is not null) DangerTypeGroup.OnClickItem += OnClickItem;
            if (BiomeTypesGroup is not null) BiomeTypesGroup.OnClickItem += OnClickItem;
            if (DwellingTypeGroup is not null) DwellingTypeGroup.OnClickItem += OnClickItem;
            if (HexEffectTypeGroup is not null) HexEffectTypeGroup.OnClickItem += OnClickItem;
            if (EnviromentalEffectTypeGroup is not null) EnviromentalEffectTypeGroup.OnClickItem += OnClickItem;
            if (CreatureFamilyGroup is not null) CreatureFamilyGroup.OnClickItem += OnClickItem;
        }

        /// <summary>
        /// Opens the discovery card by the clicked asset's ID, not by the asset object.
        /// </summary>
        private void OnClickItem(IAsset asset)
        {
            GM.DiscoveryManager.ShowDiscoveryCard(asset.GetID());
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            if (ItemTypesGroup is not null) ItemTypesGroup.OnClickItem -= OnClickItem;
            if (CreatureGroup is not null) CreatureGroup.OnClickItem -= OnClickItem;
            if (LocationTypeGroup is not null) LocationTypeGroup.OnClickItem -= OnClickItem;
            if (SpawnLocationTypeGroup is not null) SpawnLocationTypeGroup.OnClickItem -= OnClickItem;
            if (DangerTypeGroup is not null) DangerTypeGroup.OnClickItem -= OnClickItem;
            if (BiomeTypesGroup is not null) BiomeTypesGroup.OnClickItem -= OnClickItem;
            if (DwellingTypeGroup is not null) DwellingTypeGroup.OnClickItem -= OnClickItem;
            if (HexEffectTypeGroup is not null) HexEffectTypeGroup.OnClickItem -= OnClickItem;
            if (EnviromentalEffectTypeGroup is not null) EnviromentalEffectTypeGroup.OnClickItem -= OnClickItem;
            if (CreatureFamilyGroup is not null) CreatureFamilyGroup.OnClickItem -= OnClickItem;
        }

        /// <summary>
        /// The base call stores the data first. Each extra view then receives the same untyped
        /// DiscoveryCard object.
        /// </summary>
        public override void SetData(object data)
        {
            base.SetData(data);
            DataViews.ForEach(d => d.SetData(data));
        }

        public override void InitData()
        {
            base.InitData();
            // With no card, nothing is reset, so the indicators and texts keep the previous card's
            // values.
            if (Data == null)
            {
                return;
            }

            NotDiscoveredIndicator?.SetVisible(!Data.Discovered);
            NewCardIndicator?.Hide();
            
            // Needs both flags. A card with new entries that has not been shown yet keeps this
            // indicator hidden.
            HasNewEntriesIndicator?.SetVisible(Data.IsShown && Data.HasNewEntries);

            // Data is non-null here, so the ?. only guards a missing Source. In that case every
            // icon gets ID 0.
            Icons?.ForEach(view => view.SetID(Data?.Source?.GetID() ?? 0));

            // Asset sources supply localized tag IDs. Other sources fall back to the card's own
            // Name string and leave Description unchanged.
            Asset asset = Data.Source as Asset;
            if (asset != null)
            {
                Name?.SetID(asset.Name_TagID);
                Description?.SetID(asset.Description_TagID);
            }
            else
            {
                Name?.SetValue(Data.Name);
            }

            // The biome and conversation checks run after the asset branch and override the name
            // it set. For a conversation, the name shows the question tag.
            if (Data.Source is clBiomeType biome)
            {
                Name?.SetID(biome.Name_TagID);
                Description?.SetID(asset.Description_TagID);
            }

            if (Data.Source is SpireConversation conversation)
            {
                Name?.SetID(conversation.Question_TagID);
            }

            if (ScrollRect != null)
            {
                // A normalized vertical position of 1 is the top, so a newly shown card is read
                // from its start.
                ScrollRect.verticalNormalizedPosition = 1;
            }

            // Hides all the sub-views before showing one, so a view left over from the previous
            // card does not stay visible.
            CreatureDiscoveryCardView?.Hide();
            BiomeDiscoveryCardView?.Hide();
            LocationDiscoveryCardView?.Hide();
            DangerDiscoveryCardView?.Hide();
            ItemDiscoveryCardView?.Hide();
            TokenDiscoveryCardView?.Hide();
            CreatureFamilyDiscoveryCardView?.Hide();
            HexEffectDiscoveryCardView?.Hide();
            EnviromentalEffectDiscoveryCardView?.Hide();
            EnviromentalConditionDiscoveryCardView?.Hide();
            ProgressionGroupDiscoveryCardView?.Hide();
            SpireConversationDiscoveryCardView?.Hide();

            // The chain stops at the first matching type, so a card class that derives from an
            // earlier-listed type is handled by that earlier view.
            if (Data is CreatureDiscoveryCard creatureDiscoveryCard)
            {
                CreatureDiscoveryCardView?.SetData(creatureDiscoveryCard);
            }
            else if (Data is BiomeDiscoveryCard biomeDiscoveryCard)
            {
                BiomeDiscoveryCardView?.SetData(biomeDiscoveryCard);
            }
            else if (Data is LocationDiscoveryCard locationDiscoveryCard)
            {
                LocationDiscoveryCardView?.SetData(locationDiscoveryCard);
            }
            else if (Data is DangerDiscoveryCard dangerDiscoveryCard)
            {
                DangerDiscoveryCardView?.SetData(dangerDiscoveryCard);
            }
            else if (Data is ItemDiscoveryCard itemDiscoveryCard)
            {
                ItemDiscoveryCardView?.SetData(itemDiscoveryCard);
            }
            else if (Data is TokenDiscoveryCard tokenDiscoveryCard)
            {
                TokenDiscoveryCardView?.SetData(tokenDiscoveryCard);
            }
            else if (Data is CreatureFamilyDiscoveryCard creatureFamilyDiscoveryCard)
            {
                CreatureFamilyDiscoveryCardView?.SetData(creatureFamilyDiscoveryCard);
            }
            else if (Data is HexEffectDiscoveryCard hexEffectDiscoveryCard)
            {
                HexEffectDiscoveryCardView?.SetData(hexEffectDiscoveryCard);
            }
            else if (Data is ProgressionGroupDiscoveryCard progressionGroupDiscoveryCard)
            {
                ProgressionGroupDiscoveryCardView?.SetData(progressionGroupDiscoveryCard);
            }            
            else if (Data is EnviromentalEffectDiscoveryCard enviromentalEffectDiscovery)
            {
                EnviromentalEffectDiscoveryCardView?.SetData(enviromentalEffectDiscovery);
            }
            else if (Data is SpireConversationDiscoveryCard spireConversationDiscoveryCard)
            {
                SpireConversationDiscoveryCardView?.SetData(spireConversationDiscoveryCard);
            }

            // Checked outside the chain above, so a condition card also gets this view even if it
            // matched an earlier type.
            if (Data is EnviromentalConditionDiscoveryCard conditionDiscoveryCard)
            {
                EnviromentalConditionDiscoveryCardView?.SetData(conditionDiscoveryCard);
            }
            
            // Runs last, after the indicators have been set from the card's flags, so they show
            // the state from before this view marked the card as seen.
            if(CanChangeUserSeen)
                Data.UserSeenCard();
        }
    }
}
