/*
 * Shows a "0/1" or "1/1" counter driven by the battle state's CanUseAlchemy flag. It subscribes to
 * that flag only when an init phase starts, reading the battle state instance at that moment. On
 * destroy it removes both handlers, guarding against a missing instance.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UIAlchemyUseCounter : UIBaseElement
{
    public UITextView CountText;

    public override void Init()
    {
        base.Init();

        CardBattleState.OnPhaseStart += OnPhaseStart;
    }

    void OnPhaseStart(BattlePhase phase)
    {
        if(phase is InitPhase)
        {
            CardBattleState.instance.CanUseAlchemy.OnChanged += OnChanged;
            ShowCanUseAlchemy(CardBattleState.instance.CanUseAlchemy.Value);
        }
    }

    public override void Destroy()
    {
        base.Destroy();

        CardBattleState.OnPhaseStart -= OnPhaseStart;

        if(CardBattleState.instance != null)
        {
            CardBattleState.instance.CanUseAlchemy.OnChanged -= OnChanged;
        }
    }

    private void OnChanged(Observable<bool> arg1, bool arg2, bool canUse)
    {
        ShowCanUseAlchemy(canUse);
    }

    void ShowCanUseAlchemy(bool canUse)
    {
        // The counter reads 0 while alchemy can still be used and 1 otherwise.
        int count = canUse ? 0 : 1;
        SetCounter(count);
    }

    void SetCounter(int val)
    {
        CountText.SetValue(string.Format("{0}/1", val));
    }
}
