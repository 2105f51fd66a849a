/*
 * Shows a moving party's remaining move points by making object i visible only when more than i
 * points are left, so 2 points show the first two objects. It follows whichever party its
 * PartyView holds, binding at Init and on each OnDataSet, through a UniRx subscription that
 * watches MovePointsLeft.
 */
using LogicEngine;
using VALSAFEN.UI;
using System;
using System.Collections.Generic;
using UniRx;

namespace VALSAFEN
{
    public class UIMovePointsIndicator : UIBaseElement
    {
        public UIPartyView PartyView;
        public List<UnityEngine.GameObject> AvailableMovePoints;

        IDisposable disposable;

        public override void Init()
        {
            base.Init();

            if (PartyView.Data is MovingParty movingParty)
            {
                SetParty(movingParty);
            }

            PartyView.OnDataSet += OnDataSet;
        }

        void OnDataSet(object data)
        {
            SetParty(data as MovingParty);
        }

        void SetParty(MovingParty movingParty)
        {
            // The previous subscription is released before binding, so only the current party
            // drives the display. Data that is not a MovingParty leaves the objects as they were.
            disposable?.Dispose();
            disposable = null;

            if (movingParty == null) { return; }

            SetCurrent(movingParty.MovePointsLeft);

            disposable = movingParty.ObserveEveryValueChanged(party => party.MovePointsLeft).Subscribe(i => SetCurrent(i));
        }

        public override void Destroy()
        {
            base.Destroy();

            disposable?.Dispose();

            if (PartyView != null)
            {
                PartyView.OnDataSet -= OnDataSet;
            }
        }

        void SetCurrent(int val)
        {
            for (int i = 0; i < AvailableMovePoints.Count; i++)
            {
                AvailableMovePoints[i].SetVisible(val > i);
            }
        }


    }
}
