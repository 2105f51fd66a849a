/*
 * Animates an AddedByTokenCommand: it shows the resulting token type and whichever kind of asset
 * produced it. For non-external commands it also plays a short sequence in which the source tokens
 * gather to the centre and the result tokens spread out from it. InitData builds both token groups
 * with hidden canvases and schedules ShowSeq. ShowSeq records each token view's laid-out position
 * in _positions, disables both flow layouts and drives the tweens from those stored positions.
 * PlayTokenSFX plays a sound named after the source asset.
 */
using System.Collections.Generic;
using Cards;
using DG.Tweening;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class UIAddedByTokenCommandVFXView : UIBaseDataView<AddedByTokenCommand>
{
    public UIStatTypeView StatTypeView;
    public UITraitView TraitView;
    public UIItemTypeView ItemTypeView;
    public UIConditionTokenTypeView TokenTypeView;
    public UIConditionTokenTypeView AddedByTokenTypeView;
    public UIConditionTokenTypeGroup TokenTypeGroup;
    public UIConditionTokenTypeGroup ResultTokenTypeGroup;
    public CanvasGroup TokenGroupCanvas;
    public CanvasGroup ResultTokenGroupCanvas;

    public float HideTokensDelay = 0.1f;
    public float ShowResultTokensDelay = 0.3f;
    public float HideResultDelay = 1f;

    /// <summary>
    /// Target local positions of the token views, keyed by their GameObject; ShowSeq rebuilds this
    /// map on each run.
    /// </summary>
    private Dictionary<GameObject, Vector3> _positions = new Dictionary<GameObject, Vector3>();

    public override void InitData()
    {
        base.InitData();
        TokenTypeView?.SetData(Data.TokenType);

        Asset asset = Data.AddedByAsset;
        Trait traitAsset = null;
        clItemType itemTypeAsset = null;
        StatType statTypeAsset = null;
        ConditionTokenType tokenTypeAsset = null;

        // The type pattern picks at most one asset kind, and any other kind leaves all four locals
        // null.
        switch (asset)
        {
            case ConditionTokenType type:
                tokenTypeAsset = type;
                break;
            case Trait trait:
                traitAsset = trait;
                break;
            case clItemType type:
                itemTypeAsset = type;
                break;
            case StatType type:
                statTypeAsset = type;
                break;
        }

        if (traitAsset != null)
        {
            TraitView?.SetData(traitAsset);
        }

        if (statTypeAsset != null)
        {
            StatTypeView?.SetData(statTypeAsset);
        }

        if (itemTypeAsset != null)
        {
            ItemTypeView?.SetData(itemTypeAsset);
        }

        // This runs even when the asset is not a token type, so the view then receives null.
        AddedByTokenTypeView?.SetData(tokenTypeAsset);

        // External commands get only the static views, with no token groups and no animation.
        if (!Data.External)
        {
            if (tokenTypeAsset != null)
            {
                List<ConditionTokenType> data = new List<ConditionTokenType>();
                // The source group gets one icon per AddedByValue, so a value of 3 builds three
                // copies of the asset's token type, and zero or less builds none.
                for (int i = 0; i < Data.AddedByValue; i++)
                {
                    data.Add(tokenTypeAsset);
                }

                TokenTypeGroup?.CreateGroup(data);
                // The source tokens start invisible and are faded in by the first step of ShowSeq.
                TokenGroupCanvas.alpha = 0f;
                AddedByTokenTypeView?.SetData(tokenTypeAsset);
            }

            // The result group is built even when the asset is not a token type, with one icon of
            // Data.TokenType per Data.Value.
            List<ConditionTokenType> resultTokens = new List<ConditionTokenType>();
            for (int i = 0; i < Data.Value; i++)
            {
                resultTokens.Add(Data.TokenType);
            }

            ResultTokenTypeGroup?.CreateGroup(resultTokens);

            if (ResultTokenGroupCanvas != null)
            {
                ResultTokenGroupCanvas.alpha = 0f;
            }

            TokenTypeView?.SetData(Data.TokenType);

            // The short delay lets the groups lay out their new views before ShowSeq reads their
            // positions.
            DOVirtual.DelayedCall(0.05f, ShowSeq);
        }
    }

    /// <summary>
    /// Reads the laid-out positions, then animates the views itself over a fixed timeline.
    /// </summary>
    private void ShowSeq()
    {
        FlowLayoutGroup tokenLayout = TokenTypeGroup?.GetComponent<FlowLayoutGroup>();
        FlowLayoutGroup resultLayout = ResultTokenTypeGroup?.GetComponent<FlowLayoutGroup>();

        _positions = new Dictionary<GameObject, Vector3>();

        // Each token's target is its own local position, read once the layout has placed it;
        // a view appearing in both groups would throw on the duplicate key.
        TokenTypeGroup?.ViewsList.ForEach(view => { _positions.Add(view.gameObject, view.gameObject.transform.localPosition); });
        ResultTokenTypeGroup?.ViewsList.ForEach(view => { _positions.Add(view.gameObject, view.gameObject.transform.localPosition); });

        // The flow layouts are switched off so they do not overwrite the positions the tweens set.
        tokenLayout.enabled = false;
        resultLayout.enabled = false;

        // With the default delays, source tokens fade in at 0s and slide to the parent's origin
        // from 0.1s. At 0.3s they fade out while the result tokens fade in and move from the
        // origin back to their recorded spots. The results fade out at 1s.
        Sequence showSeq = DOTween.Sequence();
        showSeq.InsertCallback(0f, () => { TokenGroupCanvas.DOFade(1f, 0.1f); });
        showSeq.InsertCallback(HideTokensDelay,
            () =>
            {
                TokenTypeGroup?.ViewsList.ForEach(view =>
                {
                    view.gameObject.transform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.InOutSine);
                });
            });

        showSeq.InsertCallback(ShowResultTokensDelay,
            () =>
            {
                TokenGroupCanvas.DOFade(0f, 0.1f);
                ResultTokenGroupCanvas.DOFade(1f, 0.1f);

                ResultTokenTypeGroup?.ViewsList.ForEach(view =>
                {
                    // Each result token is snapped to the centre first, so it appears to fly out
                    // from where the source tokens met.
                    view.gameObject.transform.localPosition = Vector3.zero;
                    view.gameObject.transform.DOLocalMove(_positions[view.gameObject], 0.2f).SetEase(Ease.InOutSine);
                });
            });

        showSeq.InsertCallback(HideResultDelay, () => { ResultTokenGroupCanvas.DOFade(0f, 0.1f); });
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// The sound name is "Activate_" followed by the source asset's EditorObjectName.
    /// </summary>
    public void PlayTokenSFX()
    {
        AudioManager.PlaySFX("Activate_" + Data.AddedByAsset.EditorObjectName);
    }
}
