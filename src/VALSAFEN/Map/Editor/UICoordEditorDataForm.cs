/*
 * Editor form for the tag list of one map coordinate. Submitting text adds a tag and clicking a
 * listed tag removes it, both through the map editor manager, and every change rebuilds the list
 * from Data.Tags. Init must run before use to connect those handlers.
 */
namespace ValsaFen.Map.Editor
{
    using VALSAFEN;
    using VALSAFEN.UI;

    public class UICoordEditorDataForm : UIForm
    {
        public CoordEditorData Data;

        public UITextInputView TextInputView;
        public UIStringGroup Tags;

        public override void Init()
        {
            base.Init();

            TextInputView.OnChange += OnTagSubmit;
            Tags.OnClickItem += OnClickItem;
        }

        private void OnClickItem(string tag)
        {
            GM.MapEditorManager.RemoveTag(Data, tag);
            SetData(Data);
        }

        private void OnTagSubmit(string tag)
        {
            GM.MapEditorManager.AddTag(Data, tag);
            SetData(Data);
        }

        public void Show(CoordEditorData data)
        {
            Show((UnityEngine.RectTransform)null);
            Data = data;
            SetData(Data);
        }

        private void SetData(CoordEditorData data)
        {
            Tags?.CreateGroup(data.Tags);
        }
    }
}
