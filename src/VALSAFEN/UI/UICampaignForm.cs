/*
 * Campaign screen that binds the current campaign to map node views, shows details for a chosen
 * map and lets the player start it. On Show it fills the map group either from scene nodes under
 * CampaignMapNodesRoot or by pairing MapNodes with GameData.CampaignMaps by index. It then shows
 * only maps that are available or completed. Party membership changes re-evaluate whether the
 * start button can be pressed. With SharedMapView assigned, details appear in that embedded view
 * and are started through StartSelectedMap; otherwise a separate chapter form opens.
 */
using System.Collections.Generic;
using Cards;
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UICampaignForm : UIForm
    {
        public List<UICampaignMapView> MapNodes = new List<UICampaignMapView>();

        [AutoReference]
        public UICampaignView CampaignView;
        [AutoReference]
        public UICampaignMapGroup CampaignMapGroup;
        [AutoReference]
        public UIPartyView PartyView;

        /// <summary>
        /// When true, SetCampaign leaves every map view's visibility and party indicator as
        /// authored in the scene.
        /// </summary>
        public bool SkipInitialVisibilitySetup;
        public Transform CampaignMapNodesRoot;
        public UICampaignMapView SharedMapView;
        public UIButton StartMapButton;
        public Transform UnavailableText;

        private Campaign _campaign;

        public override void Show(RectTransform parent = null)
        {
            base.Show(parent);

            SetCampaign(SM.Game.Campaign);

            if (SharedMapView != null)
                SharedMapView.Hide();
        }

        public override void Init()
        {
            base.Init();
            SM.Game.PlayerParty.Members.OnAddItem += OnAddPartyMember;
            SM.Game.PlayerParty.Members.OnRemoveItem += OnAddPartyMember;
        }

        public override void OnDestroy()
        {
            SM.Game.PlayerParty.Members.OnAddItem -= OnAddPartyMember;
            SM.Game.PlayerParty.Members.OnRemoveItem -= OnAddPartyMember;
            base.OnDestroy();
        }

        private void OnAddPartyMember(IPartyMember member)
        {
            UpdateStartMapButtonState();
        }

        private void OnRemovePartyMember(IPartyMember member)
        {
            UpdateStartMapButtonState();
        }

        private void UpdateStartMapButtonState()
        {
            if (StartMapButton != null && StartMapButton.gameObject.activeSelf)
                StartMapButton.Button.interactable = SM.Game.PlayerParty.Members.Count >= 3;
        }

        private void SetCampaign(Campaign campaign)
        {
            _campaign = campaign;

            CampaignView?.SetData(_campaign, true);
            if (CampaignMapGroup != null)
            {
                CampaignMapGroup.OnClickItem += OnClickItem;
                CampaignMapGroup.OnSelectItem += OnSelectItem;

                // Scene-authored nodes take precedence. The index-based fallback assumes
                // GameData.CampaignMaps has at least as many entries as MapNodes.
                if (CampaignMapNodesRoot != null && CampaignMapNodesRoot.childCount > 0)
                    SetupCampaignMapGroupFromNodes();
                else
                {
                    for (var i = 0; i < MapNodes.Count; i++)
                        CampaignMapGroup.AddView(GameData.CampaignMaps[i], MapNodes[i]);
                }

                if (!SkipInitialVisibilitySetup)
                {
                    CampaignMapGroup.ViewsList.ForEach(view =>
                    {
                        var campaignMapView = view as UICampaignMapView;
                        var map = campaignMapView.Data;

                        var partyIndicator = campaignMapView?.PartyIndicator;
                        // The party indicator is shown only on the view whose map equals the
                        // campaign's last completed map.
                        partyIndicator?.SetVisible(map == _campaign.GetLastMapComplete());
                        // A map is visible if it is currently available or already completed;
                        // every other map stays hidden.
                        campaignMapView.SetVisible(_campaign.GetAvailableMaps.Contains(map) ||
                                                   _campaign.CompletedMaps.Contains(map));
                    });
                }
            }


            PartyView?.SetData(SM.Game.PlayerParty, true);
        }

        private void SetupCampaignMapGroupFromNodes()
        {
            // Uses the first active child that carries a UICampaignMapGroup, makes it the
            // CampaignMapGroup, and returns after registering that child's views. Inactive
            // children and children without the component are skipped.
            for (var i = 0; i < CampaignMapNodesRoot.childCount; i++)
            {
                var child = CampaignMapNodesRoot.GetChild(i);

                if (!child.gameObject.activeSelf || !child.TryGetComponent<UICampaignMapGroup>(out var group)) continue;
                CampaignMapGroup = group;
                for (var j = 0; j < child.childCount; j++)
                {
                    // Each grandchild needs a UICampaignMapView whose data is already a
                    // CampaignMap. Grandchildren without the view are logged with their index and
                    // skipped.
                    var view = child.GetChild(j).GetComponent<UICampaignMapView>();
                    if (view == null)
                    {
                        Debug.LogWarning($"UICampaignForm.SetCampaign - encountered map node no {j} without UICampaignMapView component");
                        continue;
                    }

                    CampaignMapGroup.AddView((CampaignMap) view.GetData(), view);
                }

                return;
            }
        }

        private void OnClickItem(CampaignMap map)
        {
            // Completed maps are ignored. A click opens details only when there is no
            // SharedMapView; when there is one, details follow selection instead.
            if (SM.Game.Campaign.IsComplete(map))
                return;

            if(SharedMapView == null)
                ShowMapInfoForm(map);
        }

        private void OnSelectItem(CampaignMap map)
        {
            if (SM.Game.Campaign.IsComplete(map))
                return;

            ShowMapInfoForm(map);
        }

        public void StartSelectedMap()
        {
            // Does nothing until a map has been shown in SharedMapView, then hands SM.GameLogic a
            // start command for that map.
            if (SharedMapView?.Data != null)
                SM.GameLogic.AddCommand(new StartCampaignMapCommand(SharedMapView.Data));
        }

        private void ShowMapInfoForm(CampaignMap map)
        {
            if (SharedMapView != null)
            {
                SharedMapView.SetData(map);
                SharedMapView.Show();

                if (StartMapButton != null)
                    StartMapButton.gameObject.SetActive(map.IsPlayable);
                UpdateStartMapButtonState();

                if (UnavailableText != null)
                    UnavailableText.gameObject.SetActive(!map.IsPlayable);
            }
            else
                GM.UIManager.CreateForm<UIChapterForm>()?.Show(map);
        }

        public void ShowConcoction()
        {
            GM.UIManager.CreateForm<UIAlchemyCauldronForm>()?.Show();
        }

        public void ShowInventory()
        {
            GM.UIManager.CreateForm<UIInventoryItemSelectForm>()?.Show(SM.Game.PlayerParty);
        }
    }
}
