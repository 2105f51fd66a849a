/*
 * Names a wiki page by the tag ID that TagValues.Tags maps from its Tag, or by its plain Name when
 * the tag has no entry.
 */
using LogicEngine;

namespace VALSAFEN.UI {
    public class UIWikiCategoryView : UIBaseDataView<WikiPage> {
        public UIBaseView NameText;

        public override void InitData() {
            base.InitData();
            if (TagValues.Tags.ContainsKey(Data.Tag)) {
                NameText?.SetID(TagValues.Tags[Data.Tag]);
            }
            else {
                NameText?.SetValue(Data.Name);
            }
        }
    }
}
