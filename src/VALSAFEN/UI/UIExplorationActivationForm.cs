using LogicEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Intro popup for a location that is explored rather than used: its name, illustration and
    /// description. OK closes it; saving is refused while it is open.
    /// </summary>
    public class UIExplorationActivationForm : UIForm
    {
        [AutoReference] public UITextView Header;
        [AutoReference] public UITextView Description;
        [AutoReference] public UIImageView Illustration;
        [AutoReference] public UIButton OkButton;

        private Location _data;

        public void Show(Location data)
        {
            Show();

            _data = data;
            OkButton?.onClick.RemoveAllListeners();
            OkButton?.onClick.AddListener(Hide);
            Header?.SetID(_data.GetNameTagID());
            Illustration?.SetID(_data.Type.ID);
            Description?.SetID(_data.Type.Description_TagID);
        }
    }
}
