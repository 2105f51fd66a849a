/*
 * Group view for listing TutorialPage items; all of its behaviour comes from the base class.
 */
using VALSAFEN.UI;

public class UITutorialPageGroup : UIBaseGroupView<TutorialPage>
{
}
