/*
 * Animates a ConvertTokenCommand: a group of source tokens gathers to the centre, and a group of
 * converted tokens spreads out from it. InitData registers the command with DelayController,
 * builds both groups with hidden canvases and schedules ShowSeq. ShowSeq records each view's
 * laid-out position, disables both flow layouts and runs the tween timeline. Destroy removes the
 * same command-and-view delay registration that InitData added.
 */
using System.Collections.Generic;
using Cards;
using DG.Tweening;
using LogicEngine;
using static VALSAFEN.GM;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class UIConvertTokenCommandVFXView : UIBaseDataView<ConvertTokenCommand>
{
    public UIConditionTokenTypeView ExternalTokenTypeView;
    public UIConditionTokenTypeView TokenTypeView;
    public UIConditionTokenTypeView ResultTokenTypeView;
    public UIConditionTokenTypeGroup TokenTypeGroup;
    public UIConditionTokenTypeGroup ResultTokenTypeGroup;

    public CanvasGroup TokenGroupCanvas;
    public CanvasGroup ResultTokenGroupCanvas;

    public float HideTokensDelay = 0.1f;
    public float ShowResultTokensDelay = 0.3f;
    public float HideResultDelay = 1f;

    /// <summary>
    /// Target local positions of every token view, keyed by GameObject and rebuilt by ShowSeq.
    /// </summary>
    private Dictionary<GameObject, Vector3> _positions = new Dictionary<GameObject, Vector3>();

    public override void InitData()
    {
        base.InitData();

        // The delay is registered before anything else is set up, and it stays until Destroy
        // removes it.
        DelayController.instance.AddDelay(Data, this);
        TokenTypeView?.SetData(Data.TokenType);
        ResultTokenTypeView?.SetData(Data.ConvertedIntoToken);

        // One source icon per ConvertingValue and one result icon per ConvertedIntoValue, so
        // converting 2 into 1 builds two source icons and one result icon.
        List<ConditionTokenType> data = new List<ConditionTokenType>();
        for (int i = 0; i < Data.ConvertingValue; i++)
        {
            data.Add(Data.TokenType);
        }

        List<ConditionTokenType> resultTokens = new List<ConditionTokenType>();
        for (int i = 0; i < Data.ConvertedIntoValue; i++)
        {
            resultTokens.Add(Data.ConvertedIntoToken);
        }

        TokenTypeGroup?.CreateGroup(data);
        ResultTokenTypeGroup?.CreateGroup(resultTokens);

        // Both groups start invisible, and ShowSeq's timeline fades each one in at its step.
        TokenGroupCanvas.alpha = 0f;
        ResultTokenGroupCanvas.alpha = 0f;

        // The short delay lets the layouts place the new views before their positions are
        // recorded.
        DOVirtual.DelayedCall(0.05f, ShowSeq);
    }

    private void ShowSeq()
    {
        FlowLayoutGroup tokenLayout = TokenTypeGroup?.GetComponent<FlowLayoutGroup>();
        FlowLayoutGroup resultLayout = ResultTokenTypeGroup?.GetComponent<FlowLayoutGroup>();

        _positions = new Dictionary<GameObject, Vector3>();

        // Each view's target is its own local position, read once the layout has placed it; a
        // shared view would throw on the duplicate key.
        TokenTypeGroup?.ViewsList.ForEach(view => { _positions.Add(view.gameObject, view.gameObject.transform.localPosition); });
        ResultTokenTypeGroup?.ViewsList.ForEach(view => { _positions.Add(view.gameObject, view.gameObject.transform.localPosition); });

        // The layouts are disabled so they do not override the tweened positions.
        tokenLayout.enabled = false;
        resultLayout.enabled = false;

        // With the default delays: the sources fade in at 0s and move to the centre from 0.1s. At
        // 0.3s they fade out while the results fade in and move from the centre to their recorded
        // spots. At 1s the results fade out.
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
                    view.gameObject.transform.localPosition = Vector3.zero;
                    view.gameObject.transform.DOLocalMove(_positions[view.gameObject], 0.2f).SetEase(Ease.InOutSine);
                });
            });

        showSeq.InsertCallback(HideResultDelay, () => { ResultTokenGroupCanvas.DOFade(0f, 0.1f); });
    }

    public override void Destroy()
    {
        base.Destroy();
        DelayController.instance.RemoveDelay(Data, this);
    }

    public void PlayTokenSFX()
    {
        // The sound is named after the source token type, as "Activate_" plus its
        // EditorObjectName.
        AudioManager.PlaySFX("Activate_" + Data.TokenType.EditorObjectName);
    }
}
