/*
 * Fills a quest goal's views from its stage, goals and reward. It keeps the can-complete indicator
 * in step with the goal's CanCompleteReactive stream. The focus button moves the map camera to the
 * first goal's coordinate when that goal has one.
 */
using System;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using UniRx;
using UnityEngine;

public class UIQuestGoalView : UIBaseDataView<QuestGoal>
{
    [AutoReference] public UIQuestTypeItem QuestTypeItem;
    [AutoReference] public UIImageView Illustration;
    [AutoReference] public UITextView Name;
    [AutoReference] public UITextView Description;
    [AutoReference] public UITextView Requirements;

    [AutoReference] public UIQuestOriginatorView QuestOriginatorView;

    [AutoReference] public UIGoalsGroup QuestGoalGroup;

    [AutoReference] public UIQuestRewardView QuestRewardView;

    public GameObject CanCompleteIndicator;
    [AutoReference] public UIButton FocusOnGoalButton;

    internal override void DataEventsSubscribe()
    {
        base.DataEventsSubscribe();
        // The subscription is kept so that DataEventsUnsubscribe can dispose it; with no data,
        // disposable becomes null.
        disposable = this.Data?.CanCompleteReactive.Subscribe(b =>
        {
            SetCompleteIndicator();
        });
    }

    private IDisposable disposable;

    internal override void DataEventsUnsubscribe()
    {
        base.DataEventsUnsubscribe();
        disposable?.Dispose();
    }


    private void OnEnable()
    {
        // The listener is added on enable and removed on disable, so it is attached once while the
        // view is active.
        FocusOnGoalButton?.onClick.AddListener(OnFocusOnGoalButtonClick);
    }

    private void OnDisable()
    {
        FocusOnGoalButton?.onClick.RemoveListener(OnFocusOnGoalButtonClick);
    }

    private void OnFocusOnGoalButtonClick()
    {
        FocusOnGoal();
    }

    private void FocusOnGoal()
    {
        if (this.Data.Goals[0] is IHasCoord hasCoord)
        {
            MapCameraManager.MapCameraNavigation.FocusOn(hasCoord.Coordinate);
            MapCameraManager.MapCameraNavigation.ZoomIn();
        }
    }

    public override void InitData()
    {
        base.InitData();
        // With no data, the subviews keep whatever they showed before.
        if (this.Data == null)
        {
            return;
        }
        QuestTypeItem?.SetData(this.Data.Stage.QuestType);
        Illustration?.SetID(this.Data.Stage.ID);
        Name?.SetID(this.Data.Stage.Name_TagID);
        Description?.SetID(this.Data.Stage.Description_TagID);
        QuestOriginatorView?.SetData(this.Data.Stage.Originator);
        QuestGoalGroup?.CreateGroup(this.Data.Goals);
        QuestRewardView?.SetData(this.Data.Reward);
        QuestRewardView?.SetVisible(this.Data.Reward != null);
        Requirements?.SetID(this.Data.Stage.Requirements_TagID);
        SetCompleteIndicator();
    }
    
    

    private void SetCompleteIndicator()
    {
        // Runs on init and on every CanCompleteReactive value; it shows the indicator only for a
        // goal that can complete but is not yet Completed.
        CanCompleteIndicator?.SetVisible(this.Data.CanComplete && this.Data.State != eGoalState.Completed);
    }
}
