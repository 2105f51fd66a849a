namespace VALSAFEN.UI
{
    using LogicEngine;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Group of map editor data views with no added behaviour.
    /// </summary>
    public class UIMapEditorDataGroup : UIBaseGroupView<ValsaFen.Map.Editor.MapEditorData>
    {
    }
}
