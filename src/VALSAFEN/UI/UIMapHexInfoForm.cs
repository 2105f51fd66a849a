/*
 * Info panel for one map hex, opened at the mouse position. Show(HexCoord) hides the panel for
 * unknown or hidden hexes. Otherwise it places a highlight object on the hex and fills views for
 * the creature party, deposits, location, dangers, weather and biome from the hex's CoordData. The
 * location's action buttons depend on the encounter at the selected player party's coordinate.
 * Their Engage and Story buttons are usable only when that party stands on the inspected hex. Hide
 * returns the highlight object to the pool.
 */
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIMapHexInfoForm : UIForm
    {
        public GameObject HighlightPrefab;
        /// <summary>
        /// Created on the first Show and moved on later ones, then released and cleared in Hide.
        /// </summary>
        private GameObject _highlightObject;
        
        public UIItemView FoodItemView;
        public UIItemView ResourceItemView;
        public UIPartyView PartyView;
        public UICreaturePartyView CreaturePartyView;
        public UILocationView LocationView;
        public UIButton LocationEngageButton;
        public UIButton LocationStoryButton;
        public UIButton LocationInvestigateButton;
        public UIDangerTypeView DangerTypeView;
        public UIDangerTypeView WeatherView;
        public UIBiomeTypeView BiomeTypeView;
        public UIBaseElement SpawnIndicator;
        
        private Biome _location;
        private BaseObject _questGoal;
        
        private HexCoord _selectedCoord;
        /// <summary>
        /// Read live from the party manager on each access, so it can be null when no party is
        /// selected.
        /// </summary>
        private MovingParty _selectedParty => GM.PlayerPartyManager.SelectedParty;

        public override void Show(RectTransform parent = null)
        {
            base.Show(parent);
            // Show() without arguments in Show(HexCoord) resolves to this overload, so the panel
            // always opens at the mouse position.
            SetPos(GM.InputManager.UIMousePos);
        }

        public void Show(HexCoord coord)
        {
            Debug.Log($"QR: {coord}. XY: ({coord.X},{coord.Y})");

            if (MapUtils.CoordData(coord) != null &&
                MapUtils.CoordData(coord).Location != null)
            {
                Debug.Log($"Location: {MapUtils.CoordData(coord).Location.Type}");
            }

            // Unknown coordinates have null data, and close the panel the same way as hidden ones.
            if (MapUtils.CoordData(coord) == null ||
                MapUtils.CoordData(coord).Visibility == eVisibility.Hidden)
            {
                Hide();
                return;
            }
            
            // Reached only for known, non-hidden hexes.
            Show();

            _selectedCoord = coord;

            // The coordinate is looked up several times in this method; after the checks above
            // this lookup is non-null.
            var coordData = MapUtils.CoordData(coord);

            SetHexHighlight(coord);
            SetCreatureParty(coordData.Party);
            SetResource(coordData.Location);
            SetFood(coordData.Location);
            SetLocation(coordData.Location);
            SetDanger(coordData.Dangers);
            SetBiome(coordData);
        }

        private void SetResource(Location location)
        {
            // Only deposits with a non-zero Count whose resource belongs to the AlchemyResources
            // group show in the resource view.
            if (location is Deposit deposit && deposit.Count != 0 &&
                deposit.ResourceItem.Groups.Contains(GameData.ItemGroups_Obj.AlchemyResources))
            {
                if (ResourceItemView != null)
                {
                    ResourceItemView.Show();
                    ResourceItemView.SetData(new clItem{ItemType =deposit.ResourceItem, Quantity = deposit.Count});
                    ResourceItemView.OnClick += () =>
                    {
                        GM.DiscoveryManager.ShowDiscoveryCard(ResourceItemView.Data.ItemType.ID);
                    };
                }
            }
            else
            {
                ResourceItemView?.Hide();
            }
        }
        private void SetFood(Location location)
        {
            // Unlike SetResource, there is no Count check here, so an empty food deposit still
            // shows with a quantity of 0.
            if (location is Deposit deposit &&
                deposit.ResourceItem.Groups.Contains(GameData.ItemGroups_Obj.FoodResources))
            {
                if (FoodItemView != null)
                {
                    FoodItemView.Show();
                    FoodItemView.SetData(new clItem{ItemType =deposit.ResourceItem, Quantity = deposit.Count});
                    FoodItemView.OnClick += () =>
                    {
                        GM.DiscoveryManager.ShowDiscoveryCard(FoodItemView.Data.ItemType.ID);
                    };
                }
            }
            else
            {
                FoodItemView?.Hide();
            }
        }

        private void SetWeather(List<Weather> weather)
        {
            if(weather.IsNullOrEmpty())
            {
                WeatherView?.Hide();
                return;
            }
            
            if (WeatherView != null)
            {
	            WeatherView.Show();
	            // Only the first weather entry is displayed.
	            WeatherView.SetData(weather[0].Type);
	            WeatherView.OnClick += () =>
	            {
		            GM.DiscoveryManager.ShowDiscoveryCard(WeatherView.Data.ID);
	            };
            }
        }

        
        private void SetCreatureParty(Party party)
        {
            if (party is CreatureParty creatureParty)
            {
                if (CreaturePartyView != null)
                {
                    CreaturePartyView.Show();
                    CreaturePartyView.SetData(creatureParty);
                    // A click on a creature in the party opens that creature type's discovery card
                    // through OnClickItem.
                    CreaturePartyView.PartyMemberGroup.OnClickItem += OnClickItem;
                }
            }
            else
            {
                CreaturePartyView?.Hide();
            }
        }

        private void OnClickItem(IPartyMember partyMember)
        {
            
            // Party members that are not creatures are ignored.
            if (partyMember is Creature creature)
            {
               GM.DiscoveryManager.ShowDiscoveryCard(creature.Type.ID);
            }
        }

        private void SetDanger(List<Danger> dangers)
        {
        	// Dangers are split into normal dangers and weather. Only the first of each list is
        	// shown, in DangerTypeView and WeatherView respectively.
        	List<Danger> normalDangers = dangers.FindAll(danger => !(danger is Weather));
            
            if(normalDangers.IsNullOrEmpty())
            {
                DangerTypeView?.Hide();
            }
            else
            {
                if (DangerTypeView != null)
                {
                    DangerTypeView.Show();
                    DangerTypeView.SetData(normalDangers[0].Type);
                    DangerTypeView.OnClick += () =>
                    {
                        GM.DiscoveryManager.ShowDiscoveryCard(DangerTypeView.Data.ID);
                    };
                }
            }

            List<Danger> weatherDangers = dangers.FindAll(danger => danger is Weather);
            if(weatherDangers.IsNullOrEmpty())
            {
                 WeatherView?.Hide();
            }
            else
            {
	            if (WeatherView != null)
	            {
		            WeatherView.Show();
		            WeatherView.SetData(weatherDangers[0].Type);
		            WeatherView.OnClick += () => { GM.DiscoveryManager.ShowDiscoveryCard(WeatherView.Data.ID); };
	            }
            }
        }
        
        private void SetLocation(Location location)
        {
            if(location is Dwelling dwelling)
            {
                // The spawn indicator is visible only for a dwelling that reports it will spawn in
                // 1.
                SpawnIndicator?.SetVisible(dwelling.WillSpawnIn(1));
            }
            else
            {
                SpawnIndicator?.Hide();
            }

            // The location view is shown for locations flagged ShowOnMap, with a non-zero name
            // tag, that are not deposits. Deposits are covered by the resource and food views
            // instead.
            if (location != null && location.Type.ShowOnMap && !(location is Deposit) && location.Type.Name_TagID != 0)
            {
                if (LocationView != null)
                {
                    LocationView.Show();
                    LocationView.SetData(location);
                    LocationView.OnClick += () =>
                    {
                        GM.DiscoveryManager.ShowDiscoveryCard(LocationView.Data.Type.ID);
                    };

                    // The encounter is computed at the selected party's own coordinate, or at the
                    // origin when no party is selected, not at the inspected hex.
                    var partyCoord = _selectedParty?.Coord ?? HexCoord.origin;

                    var encounter = MapLogic.GetEncounter(_selectedParty, partyCoord);
                    
                    // Investigate appears when there is no encounter, or when the location is a
                    // non-interactive interest point. The click handler checks the same condition
                    // again before opening the exploration form.
                    LocationInvestigateButton?.SetVisible(encounter.IsNull() || (location is InterestPoint i && !i.IsInteractive()));
                    // Listeners are cleared because the same buttons are rewired on every Show.
                    LocationInvestigateButton?.onClick.RemoveAllListeners();
                    LocationInvestigateButton?.onClick.AddListener(() =>
                    {
                        Hide();
                        if (encounter.IsNull() || (location is InterestPoint ip && !ip.IsInteractive()))
                        {
                            GM.UIManager.CreateForm<UIExplorationActivationForm>().Show(location);    
                        }
                    });
                    
                    // This reads as (encounter present and passive) or (location is a MoralStory),
                    // since && binds tighter than ||.
                    LocationEngageButton?.SetVisible(!encounter.IsNull() && encounter.Passive || location is MoralStory);
                    // Engage is usable only while the selected party stands on the inspected hex.
                    // With no party selected, partyCoord is the origin, so only the origin hex
                    // qualifies.
                    LocationEngageButton?.SetAvailable(partyCoord == _selectedCoord);
                    LocationEngageButton?.onClick.RemoveAllListeners();
                    LocationEngageButton?.onClick.AddListener(() =>
                    {
                        if (!encounter.IsNull() && encounter.Passive)
                        {
                            // A passive encounter switches the game logic to a card battle state.
                            // A MoralStory location also opens its story form; both can happen on
                            // one click.
                            SM.GameLogic.SetNextState(new Cards.CardBattleState(encounter));
                        }
                        if (location is MoralStory ms)
                        {
                            GM.UIManager.CreateForm<UIMoralStoryForm>().Show(ms);
                        }
                    });
                    // The Story button applies only to interactive interest points, which are
                    // exactly the ones the Investigate condition excludes.
                    LocationStoryButton?.SetVisible(location is InterestPoint storyPoint && storyPoint.IsInteractive());
                    LocationStoryButton?.SetAvailable(partyCoord == _selectedCoord);
                    LocationStoryButton?.onClick.RemoveAllListeners();
                    LocationStoryButton?.onClick.AddListener(() =>
                    {
                        if (location is InterestPoint ip && ip.IsInteractive())
                        {
                            GM.UIManager.CreateForm<UIInterestPointActivationForm>().Show(ip);
                        }
                    });
                }
            }
            else
            {
                LocationView?.Hide();
            }
        }
        
        private void SetBiome(CoordData coordData)
        {
            if (BiomeTypeView != null)
            {
                BiomeTypeView.Show();
                BiomeTypeView.SetData(coordData.BiomeType);
                BiomeTypeView.OnClick += () =>
                {
                    GM.DiscoveryManager.ShowDiscoveryCard(BiomeTypeView.Data.ID);
                };
            }
        }

        /// <summary>
        /// Converts the hex to a world position through the map view and moves the single highlight
        /// object there.
        /// </summary>
        private void SetHexHighlight(HexCoord coord)
        {
            var worldPos = GM.MapManager.HexMapView.GetWorldPosition(coord);

            if (_highlightObject == null)
            {
	            _highlightObject = PrefabManager.Create(HighlightPrefab);
            }
            
            _highlightObject.transform.position = worldPos;
        }

        public override void Hide()
        {
            base.Hide();

            if (_highlightObject != null)
            {
                // The object goes back to the pool and the field is cleared, so the next Show
                // creates a fresh highlight.
                PoolController.ReturnObject(_highlightObject);
                _highlightObject = null;
            }
        }
    }
}
