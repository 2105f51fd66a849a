/*
 * Handles how the player steers parties on the hex map: selecting a party, previewing a path under
 * the cursor, and turning a click into a move. On the local player's turn, a click builds a path
 * into _pathQueue and sends its first step as a MoveCommand. Any further steps are dequeued, one
 * per player-turn state, in OnStateBeforeExecute. When a player turn begins with nothing queued,
 * pooled points mark the selected party's move range. When another state runs, those points go
 * back to the pool and the preview is hidden. Party add and remove events on the map are forwarded
 * to PartyManager.
 */
using LogicEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.Map;
using UnityEngine;
using Map = VALSAFEN.Map;

namespace VALSAFEN
{
    public class PlayerPartyManager
    {
        #region Public

        private MovingParty _selectedParty;

        /// <summary>
        /// Invoked with the new party each time SelectedParty changes to a different value.
        /// </summary>
        public Action<LogicEngine.MovingParty> OnPartySelect;

        public MovingParty SelectedParty
        {
            get
            {
                return _selectedParty;
            }
            set
            {
                // Assigning the party that is already selected raises no event.
                if (_selectedParty != value)
                {
                    _selectedParty = value;
                    
                    OnPartySelect?.Invoke(_selectedParty);
                }
            }
        }
        #endregion

        #region Engine methods

        public PlayerPartyManager()
        {
            // OnMapClick and OnMapPosLeftClick are both on the same left-click event; OnMapClick
            // was added first, so it runs first on each click.
            GM.EventManager.OnMapCoordLeftClick += OnMapClick;
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
            GM.InputManager.OnEnterCoord += OnEnterCoord;
            GM.InputManager.OnEnterUI += OnEnterUI;

            GM.EventManager.OnMapCoordLeftClick += OnMapPosLeftClick;
            GM.DiscoveryManager.OnDiscoveryCardSourceAdded += OnDiscoveryCardSourceAdded;
        }
        #endregion

        #region Private
        /// <summary>
        /// Steps of the current move not yet sent. While it is not empty, SelectParty and
        /// SetDestination ignore new requests.
        /// </summary>
        private Queue<HexCoord> _pathQueue = new Queue<HexCoord>();
        /// <summary>
        /// The last player-turn state seen for the local player; reset to null when any other state
        /// runs.
        /// </summary>
        private PlayerTurnState _playerTurn;
        
        public List<GameObject> MoveAreaPoints = new List<GameObject>();
        /// <summary>
        /// Whether the move range points are shown; SetPartyControlsActive acts only when this
        /// value changes.
        /// </summary>
        bool partyControlsActive = false;
        
        private void OnDiscoveryCardSourceAdded(DiscoveryCard card)
        {
            // Any new discovery card drops the remaining queued steps.
            _pathQueue.Clear();
        }

        private void OnMapPosLeftClick(HexCoord coord)
        {
            if (GM.MapEditorManager.IsActive)
            {
                return;
            }
            
            // Only a player party standing on the clicked coordinate is selected; clicks on other
            // coordinates change nothing here.
            var party = SM.Game.Map.PlayerParties.Find(p=> p.Coord == coord);
            if (party != null)
            {
                SelectParty(party);
            }
        }

        private void OnEnterUI(GameObject gameObject)
        {
            HidePath();
        }

        private void OnStateBeforeExecute(State state)
        {
            // Only a turn state that belongs to the local player counts. Any other state turns the
            // controls off, and only once, because _playerTurn is cleared.
            if (state is PlayerTurnState playerTurn && playerTurn.Player == SM.GameLogic.Player)
            {
                _playerTurn = playerTurn;
                // A party that can no longer move loses the rest of its queued steps, so the range
                // is shown instead.
                if (!SelectedParty.CanMove())
                {
                    _pathQueue.Clear();
                }

                if (_pathQueue.Count > 0)
                {
                    // At most one queued step is sent per player-turn state, so a longer queue
                    // moves over several such states.
                    var nextCoord = _pathQueue.Dequeue();
                    TryMoveSelectedParty(nextCoord);
                }
                else
                {
                    SetPartyControlsActive(true);
                }
            }
            else
            {
                if (_playerTurn != null)
                {
                    _playerTurn = null;
                    SetPartyControlsActive(false);
                }
            }
        }

        private void TryMoveSelectedParty(HexCoord nextCoord)
        {
            var SelectedParty = this.SelectedParty;
            TryMoveParty(SelectedParty, nextCoord);
        }

        private void TryMoveParty(Party party, HexCoord nextCoord)
        {
            // Nothing is added while a MoveCommand is next in line or a MoveToState is running, so
            // clicks cannot stack a second move.
            if (SM.GameLogic.NextCommand is MoveCommand)
            {
                return;
            }

            if (SM.GameLogic.CurrentState is MoveToState)
            {
                return;
            }

            SM.GameLogic.AddCommand(new MoveCommand(SM.GameLogic.Player, party, nextCoord));
        }

        private void SetPartyControlsActive(bool active)
        {
            if (partyControlsActive == active)
            {
                return;
            }

            partyControlsActive = active;
            
            if(partyControlsActive)
            {
                var party = SelectedParty;
                // Each coordinate in the party's MoveArea becomes a point, apart from impassable
                // ones.
                ShowMoveRangeArea(party.MoveArea);
            }
            else
            {
                HidePath();
                HideMoveRangeArea();
                MapPathController.instance.Hide();
            }
        }
        
        private void ShowMoveRangeArea(HashSet<HexCoord> moveArea)
        {
            foreach (var item in moveArea)
            {
                CreateMoveAreaPoint(item);
            }
        }

        private void HideMoveRangeArea()
        {
            foreach (var item in MoveAreaPoints)
            {
                // Each point goes back to the Map pool; the list is emptied afterwards so the next
                // show starts fresh.
                PoolController.ReturnObject(item);
            }
            MoveAreaPoints.Clear();
        }

        private void CreateMoveAreaPoint(HexCoord coord)
        {
            // Impassable tiles get no point; a coordinate with no data counts as passable, because
            // the ?? false lets it through.
            if (MapUtils.CoordData(coord)?.BiomeType.Impassable ?? false)
            {
                return;
            }
            
            var pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            // The point is spawned from the Map pool using the path controller's point prefab and
            // is returned in HideMoveRangeArea.
            var point = PoolController.GetObject(MapPathController.instance.PathPointPrefab);
            point.transform.position = pos;
            point.GetComponent<MapPathPoint>()?.SetCoord(coord);
            MoveAreaPoints.Add(point);
        }

        private void OnEnterCoord(HexCoord coord)
        {
            if(GM.InputManager.IsOverUI)
            {
                HidePath();
                return;
            }
            
            var coorddata = MapUtils.CoordData(coord);
            if (coorddata == null)
            {
                return;
            }
            if (GM.IsMapActive())
            {
                ShowPath(coord);
                // Whenever the cursor enters a coordinate on the active map, the area shown by
                // every party's map object is hidden.
                HideDangers(coord);
            }
        }

        private void HideDangers(HexCoord coord)
        {
            foreach (var p in GM.PartyManager.PartyDataList)
            {
                p.PartyMapObject.HideArea();
            }
        }

        private void ShowPath(HexCoord coord)
        {
            if(GM.InputManager.IsOverUI)
            {
                HidePath();
                return;
            }

            var state = LogicEngine.SM.GameLogic.CurrentState;
            if (!(state is PlayerTurnState))//current game state doesnt allow to move party
            {
                HidePath();
                return;
            }

            var coordData = MapUtils.CoordData(coord);
            if (coordData?.Visibility != eVisibility.Explored || 
                coordData.BiomeType == GameData.Biomes_Obj.Mountains)//mouse pointer points on unexplored map or impassable.
            {
                HidePath();
                return;
            }
            if(SelectedParty != null)
            {
                var path = SM.Game.Map.FindSimplePath(SelectedParty.Coord, coord);
                // The number of steps is compared with the move points left on
                // SM.Game.PlayerParty; a longer path shows no preview.
                if (path.Count > SM.Game.PlayerParty.MovePointsLeft)
                {
                    HidePath();
                    return;
                }
                var thisTurnPath = new List<HexCoord>();
                var nextTurnPath = new List<HexCoord>();
                thisTurnPath.Add(SelectedParty.Coord);
                // Worked example: steps with move costs 1 and 1 raise costThisTurn to 1 and then
                // 2, so step one joins this turn's path and step two joins next turn's. inForest
                // starts false and is only ever set back to false, so once the running cost passes
                // 1, every later step goes to next turn.
                var costThisTurn = 0;
                var inForest = false;
                for (var i = 0; i < path.Count; i++)
                {
                    costThisTurn += MapUtils.CoordData(path[i]).BiomeType.MoveCost;
                    if (costThisTurn <= 1)
                    {
                        thisTurnPath.Add(path[i]);
                    }
                    else
                    {
                        if (inForest)
                        {
                            thisTurnPath.Add(path[i]);
                            inForest = false;
                        }
                        else
                        {
                            nextTurnPath.Add(path[i]);
                        }
                    }
                }
                // Next turn's line starts at the last point of this turn's line, so the two drawn
                // parts join. thisTurnPath always holds at least the party's own coordinate, so
                // the index is valid.
                nextTurnPath.Insert(0, thisTurnPath[thisTurnPath.Count-1]);
                // An empty path hides the preview, even though the two lists were already built
                // above.
                if (path.Count < 1)
                {
                    HidePath();
                    return;
                }
                MapPathController.instance.Show();
                MapPathController.instance.SetPath(thisTurnPath);
                MapPathController.instance.SetPathNextTurn(nextTurnPath);
                // The cost shown at the cursor is the sum of each step's biome MoveCost; for
                // example, steps costing 1 and 2 show 3.
                var cost = GetPathCost(path);
                GM.InputManager.CursorAdditionalInfo.ShowInfo(_selectedParty, cost);
            }
            else
            {
                MapPathController.instance.Hide();
            }
        }

        /// <summary>
        /// The null checks let this run when the path controller or the input manager is not
        /// present.
        /// </summary>
        private static void HidePath()
        {
            MapPathController.instance?.Hide();
            GM.InputManager?.CursorAdditionalInfo?.HideInfo();
        }

        private int GetPathCost(List<HexCoord> path)
        {
            var cost = 0;
            foreach (var c in path)
            {
                cost += MapUtils.CoordData(c).BiomeType.MoveCost;
            }

            return cost;
        }

        private void OnMapDataLoaded(HexMap hexMap)
        {
            if (SM.Game == null)
            {
                return;
            }

            // Parties added to or removed from either list later get their PartyData created or
            // removed through PartyManager.
            SM.Game.Map.PlayerParties.OnAddItem += OnPartyAdded;
            SM.Game.Map.AIParties.OnAddItem += OnPartyAdded;

            SM.Game.Map.PlayerParties.OnRemoveItem += OnPartyRemoved;
            SM.Game.Map.AIParties.OnRemoveItem += OnPartyRemoved;
            
            // The turn-state handler is only attached while a map is loaded; OnMapDataUnloaded
            // detaches it.
            GM.EventManager.OnStateBeforeExecute += OnStateBeforeExecute;
            
            // The setter raises OnPartySelect before the camera focuses and zooms in on the party.
            SelectedParty = SM.Game.PlayerParty;
            
            MapCameraManager.MapCameraNavigation.FocusOn(_selectedParty.Coord);
            MapCameraManager.MapCameraNavigation.ZoomIn();
            
        }

        

        private void OnMapDataUnloaded()
        {
            GM.EventManager.OnStateBeforeExecute -= OnStateBeforeExecute;
        }

        private void OnPartyRemoved(Party party)
        {
            GM.PartyManager.RemovePartyObject(party);
        }

        private void OnPartyAdded(Party party)
        {
            GM.PartyManager.CreatePartyObject(party);
        }
        
        private void OnMapClick(HexCoord coord)
        {
            if (GM.MapEditorManager.IsActive)
            {
                return;
            }

            if (CheatManager.Godmode)//DEBUG
            {
                // Sends the clicked coordinate itself as one MoveCommand, skipping the turn check
                // and path building.
                TryMoveParty(SelectedParty, coord);
                return;
            }
            
            // When CanClickCoord is set and returns false, the click is ignored; a null filter
            // allows every coordinate.
            if (CanClickCoord != null && !CanClickCoord(coord))
            {
                return;
            }
            
            if (SM.GameLogic?.CurrentState is PlayerTurnState playerTurn && playerTurn.Player == SM.GameLogic.Player) // check if player's turn
            {
                SetDestination(SelectedParty, coord);
            }
        }

        /// <summary>
        /// Optional outside filter on map clicks; OnMapClick ignores any coordinate for which it
        /// returns false.
        /// </summary>
        public Func<HexCoord, bool> CanClickCoord;

        public void SelectParty(Party party)
        {
            // Selection is locked while queued steps remain, so the moving party stays selected.
            if (_pathQueue.Count > 0)
            {
                return;
            }
            if (SM.Game.Map.PlayerParties.Contains(party))
            {
                SelectedParty = party as MovingParty;
                MapCameraManager.MapCameraNavigation.FocusOn(party.Coord);
                // Redraws the preview from the newly selected party to the coordinate under the
                // cursor.
                ShowPath(GM.InputManager.CurrentCoord);
            }
        }

        private void SetDestination(Party party, HexCoord coord)
        {
            if (party == null) return; // no party selected

            if (_pathQueue.Count > 0) return; // still moving party
            
            _pathQueue.Clear();

            HexCoord end = coord;
            
            if (party.Coord == end) return; // cant go there
            
            // The start is passed as a new HexCoord built from the party's coordinate, not as the
            // party's own instance.
            var path = SM.Game.Map.FindSimplePath(new HexCoord(party.Coord), end);
            
            if (path.Count == 0) return; // cant create path
            
            // Only the first step of the found path is kept, so each click moves at most one hex.
            path = new List<HexCoord>() { path[0] };
            var enemyPathStep = -1;
            for (int i = 0; i < path.Count; i++)
            {
                var c = MapUtils.CoordData(path[i]);
                // A step that holds a location or a party ends the path there; that step itself
                // stays in the path.
                if (c.Location != null || c.Party != null)
                {
                    enemyPathStep = i;
                    break;
                }
            }
            if(enemyPathStep != -1 && enemyPathStep != path.Count - 1)
            {
                // Drops every step after the blocking one. For example, a block at index 1 of a
                // four-step path keeps indices 0 and 1.
                path.RemoveRange(enemyPathStep+1, path.Count - enemyPathStep - 1);
            }
            if (party.CanMove())
            {
                // The first step is sent at once and taken off the queue; any steps left are sent
                // from OnStateBeforeExecute.
                _pathQueue = new Queue<HexCoord>(path);
                var nextCoord = _pathQueue.Dequeue();
                TryMoveParty(party, nextCoord);
            }
        }

        public void SelectNextActiveParty()
        {
            var list = SM.Game.Map.PlayerParties;
            // The search starts just after the current party; IndexOf returns -1 for a party that
            // is not in the list, so it then starts at 0.
            int idx = list.IndexOf((LogicEngine.Party)SelectedParty) + 1;
            // Example with three parties and index 2 selected: idx starts at 3, wraps to 0, then
            // tries 1 and 2. The loop checks each party once, the current one last.
            for (int t = 0; t < list.Count; t++)
            {
                if (idx >= list.Count)
                {
                    idx -= list.Count;
                }

                if (list[idx].CanMove())
                {
                    // SelectParty still refuses while steps are queued, and the search stops here
                    // in either case.
                    SelectParty(list[idx]);
                    return;
                }

                idx++;
            }
        }
        #endregion
    }
}
