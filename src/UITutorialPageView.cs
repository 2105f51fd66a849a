/*
 * Data view for one TutorialPage. When its data is initialised, it shows the page's name through
 * the text view if one is assigned.
 */
using VALSAFEN.UI;

public class UITutorialPageView : UIBaseDataView<TutorialPage>
{
    #region Fields

    public UITextView TextView;

    #endregion

    #region Initialization

    public override void InitData()
    {
        base.InitData();
        TextView?.SetID(Data.NameID);
    }

    #endregion
}
