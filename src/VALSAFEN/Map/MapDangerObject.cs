/*
 * Places a danger's visual on the hex grid and follows its logical position. Init registers OnMove
 * as the danger's move callback, snaps the transform to the starting hex and picks a prefab by the
 * danger type's ID. Each move either jumps or tweens to the new hex, then reports completion after
 * a fixed 0.1s delay rather than when the tween ends.
 */
using System;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.Map
{
    public class MapDangerObject : MonoBehaviour
    {
        public UIPrefabView DangerPrefab;
        public Danger Danger;

        public void Init(Danger danger)
        {
            Danger = danger;
            Danger.OnMove = OnMove;
            SetPos(danger.Coord);
            long prefabId = Danger.Type.ID;

            // The prefab ID is applied only when the data set has a prefab for this danger type.
            if (DangerPrefab.PrefabDataSet.GetData(prefabId)?.Prefab != null)
            {
                DangerPrefab?.SetID(prefabId);
            }
        }

        private void OnMove(Action onComplete)
        {
            MoveToPos(Danger.Coord);
            DOVirtual.DelayedCall(0.1f, () => { onComplete?.Invoke(); });
        }

        static int maxMovesPerFrame = 20;
        static int movesCount = 0;

        void MoveToPos(HexCoord coord)
        {
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            transform.DOKill();

            // Hexes that are not Explored are snapped to at once; only explored hexes show the
            // one-second eased tween.
            if (MapUtils.CoordData(coord).Visibility != eVisibility.Explored)
            {
                transform.position = pos;
            }
            else
            {
                transform.DOMove(pos, 1f).SetEase(Ease.InOutSine);
            }

            if (movesCount > maxMovesPerFrame)
            {
                movesCount = 0;
            }

            movesCount++;

        }

        void SetPos(HexCoord coord)
        {
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            transform.position = pos;
        }
    }
}
