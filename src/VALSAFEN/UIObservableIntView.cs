/*
 * Shows an observable int in a text view. Initialisation writes the current value, and a change
 * subscription rewrites it on every change. The handler is removed both when data events are
 * unsubscribed and on Unsubscribe, with null data tolerated in both.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using VALSAFEN.UI;

namespace VALSAFEN
{
    public class UIObservableIntView : UIBaseDataView<Observable<int>>
    {
        public UITextView ValueText;
        
        public override void InitData()
        {
            base.InitData();
            SetValue(Data.Value);
        }

        internal override void DataEventsSubscribe()
        {
            base.DataEventsSubscribe();
            Data.OnChanged += OnChanged;
        }

        internal override void DataEventsUnsubscribe()
        {
            base.DataEventsUnsubscribe();
            if (Data != null)
            {
                Data.OnChanged -= OnChanged;
            }
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            if (Data != null)
            {
                Data.OnChanged -= OnChanged;
            }
        }

        private void OnChanged(Observable<int> obj, int oldVal, int newVal)
        {
            // Reads Data.Value instead of newVal, so the view shows what the observable holds when
            // the handler runs.
            SetValue(Data.Value);
        }

        private void SetValue(int val)
        {
            ValueText?.SetValue(val);
        }
    }
}
