/*
 * Shows an integer data value as text in ValueText.
 */
namespace VALSAFEN.UI {
    public class UITimeView : UIBaseDataView<int> {
        public UITextView ValueText;

        public override void InitData() {
            base.InitData();
            ValueText?.SetValue(Data);
        }
    }
}
