/*
 * Drives a party's marker on the map. Init binds the party, registers OnMove as its move callback,
 * snaps to the party's hex and sets up the views. Creature parties also get behavior and creature
 * views and a SpineController from the creature prefab. Each move tweens to the new hex while the
 * Spine animation faces the travel direction, plays walk and returns to idle after the move
 * duration. Completion is reported after a fixed 0.1s delay, not when the tween ends.
 */
using System;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.Map;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Map
{
    public class PartyMapObject : MonoBehaviour
    {
        public UIPartyView PartyView;
        public UICreaturePartyView CreaturePartyView;
        public AreaBorderView AreaBorderView;
        public GameObject TriggerHighlight;
        public GameObject UITarget;
        public GameObject PartyIcon;
        public Party Party;

        float _partyMoveDuration => UserSettings.PartyMoveDuration;
        public SpineController SpineController;
        public UIBehaviorTypeView BehaviorTypeView;

        private void OnMouseEnter()
        {
            // Hover does nothing for the selected party or while the pointer is over UI.
            if (GM.PlayerPartyManager.SelectedParty == Party)
                return;

            if (GM.InputManager.IsOverUI)
                return;

            ShowArea();
        }

        public void ShowArea()
        {
        }

        private void OnMouseExit()
        {
            if (GM.PlayerPartyManager.SelectedParty == Party)
                return;

            if (GM.InputManager.IsOverUI)
                return;

            HideArea();
        }

        public void HideArea()
        {
        }

        public void Init(Party party)
        {
            this.Party = party;
            Party.OnMove = OnMove;
            SetPos(Party.Coord);
            PartyView?.SetData(party);
            PartyIcon?.SetVisible(party.IsPlayer);
            if (party is CreatureParty cp)
            {
                BehaviorTypeView?.Show();
                BehaviorTypeView?.SetData(cp);
                CreaturePartyView?.Show();
                CreaturePartyView?.SetData(cp);
                // The SpineController is replaced only when the creature prefab has an instance;
                // otherwise any assigned reference is kept.
                var o = CreaturePartyView?.PrefabView?.Object;
                if (o != null)
                    SpineController = o?.GetComponent<SpineController>();
            }
            else
            {
                BehaviorTypeView?.Hide();
                CreaturePartyView?.Hide();
            }
        }

        void OnMove(Action onComplete)
        {
            sw.Restart();
            MoveToPos(Party.Coord);
            DOVirtual.DelayedCall(0.1f, () =>
            {
                sw.Stop();
                onComplete?.Invoke(); 
            });
        }

        void SetPos(HexCoord coord)
        {
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            transform.position = pos;
        }

        /// <summary>
        /// Shared by all instances; it is restarted on each move and stopped when completion fires.
        /// </summary>
        static System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

        static int maxMovesPerFrame = 20;
        static int movesCount = 0;

        void MoveToPos(HexCoord coord)
        {
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            transform.DOKill();
            // AI parties snap to hexes that are not Explored. Explored moves vary the duration by
            // up to ±20%, so a 0.5s setting gives 0.4–0.6s.
            if (SM.Game.Map.AIParties.Contains(Party))
            {
                if (MapUtils.CoordData(coord).Visibility != eVisibility.Explored)
                {
                    transform.position = pos;
                }
                else
                {
                    transform.DOMove(pos, _partyMoveDuration + UnityEngine.Random.Range(-_partyMoveDuration/5, _partyMoveDuration/5)).SetEase(Ease.InOutSine);
                    if (SpineController != null)
                    {
                        // The direction is taken before the tween has moved the transform, so it
                        // is measured from the start position.
                        SpineController.SetDirection(GetAngle(transform.position, pos));
                        // The second argument is the reciprocal of the base duration (2 for 0.5s),
                        // even though this tween may run up to 20% longer or shorter.
                        SpineController.SetAnimation("walk", 1/_partyMoveDuration);
                        DOVirtual.DelayedCall(_partyMoveDuration, () =>
                        {
                            SpineController.SetAnimation("idle");
                        });
                    }
                }

                if (movesCount > maxMovesPerFrame)
                {
                    movesCount = 0;
                }

                movesCount++;
            }
            else
            {
                // Non-AI parties always tween for the exact configured duration, even into
                // unexplored hexes.
                transform.DOMove(pos, _partyMoveDuration).SetEase(Ease.InOutSine);
                SpineController?.SetDirection(GetAngle(transform.position, pos));
                SpineController?.SetAnimation("walk", 1/_partyMoveDuration);
                DOVirtual.DelayedCall(_partyMoveDuration, () =>
                {
                    SpineController?.SetAnimation("idle");
                });
            }
        }

        /// <summary>
        /// Returns the signed angle in degrees from straight up to the move direction: due right
        /// gives 90, due left gives -90, straight down 180, and a zero-length move gives 0.
        /// </summary>
        float GetAngle(Vector3 start, Vector3 end)
        {
            Vector3 v = new Vector3(0, 1, 0);
            end = (end - start).normalized;
            float sign = Mathf.Sign(v.y * end.x - v.x*end.y);
            return Vector2.Angle(v, end)*sign;
        }

        public void ShowHexInfo()
        {
            GM.UIManager.CreateForm<UIMapHexInfoForm>().Show(Party.Coord);
        }
    }
}
