/*
 * Lore info form whose toggle writes the DO_NOT_SHOW_LORE user flag on each change. A null toggle
 * argument stores false.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;

public class UILoreInfoForm : UIForm
{
    [AutoReference] public ExtensionsToggle DoNotShowAgainToggle;

    public override void Init()
    {
        base.Init();
        DoNotShowAgainToggle?.onToggleChanged.AddListener(OnDoNotShowAgainToggle);
    }

    void OnDoNotShowAgainToggle(ExtensionsToggle val)
    {
        GM.UserConfigManager.SetFlag("DO_NOT_SHOW_LORE", val != null && val.IsOn);
    }
}
