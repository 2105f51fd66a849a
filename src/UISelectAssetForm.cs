/*
 * Form that lists assets and passes the clicked one to a caller-supplied callback before hiding.
 * Init wires the click handler once. Show stores the callback and rebuilds the list.
 */
using VALSAFEN.UI;
using System.Collections.Generic;
using LogicEngine;
using System;

public class UISelectAssetForm : UIForm
{
    public UIAssetGroup AssetGroup;

    Action<Asset> _onSelect;

    public override void Init()
    {
        base.Init();

        AssetGroup.OnClickItem += OnClickItem;
    }

    /// <summary>
    /// The callback runs before Hide, so it sees the form still open.
    /// </summary>
    void OnClickItem(Asset asset)
    {
        _onSelect?.Invoke(asset);

        Hide();
    }

    /// <summary>
    /// The callback is replaced on each call and stays stored after the form hides.
    /// </summary>
    public void Show(List<Asset> assets, Action<Asset> OnSelect)
    {
        Show();

        _onSelect = OnSelect;
        AssetGroup.CreateGroup(assets);
    }
}
