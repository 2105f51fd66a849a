/*
 * Group view of story choices; Init only calls the base class.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIStoryChoiceGroupView : UIBaseGroupView<StoryChoice>
    {
        public override void Init()
        {
            base.Init();
        }
    }
}
