/*
 * Death notice that pauses game logic while shown and unpauses it in Hide, which the confirm click
 * calls. The command overload also chooses which death indicators to show, based on the death's
 * source.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using TMPro;

public class UICharacterDeathNotification : UIForm
{
    public UICharacterView CharacterView;
    public UIBaseElement GenericDeathIndicator;
    public UIBaseElement PoisonDeathIndicator;
    public UIBaseElement InjuryDeathIndicator;
    public UIBaseElement DiseaseDeathIndicator;
    public UIBaseElement ChaosBurnDeathInidcator;

    public void OnConfirmClick()
    {
        Hide();
    }

    public void Show(Character character)
    {
        // This overload leaves the indicators as they were last set.
        Show();
        CharacterView?.SetData(character);
        SM.GameLogic.IsPaused = true;
    }

    public override void Hide()
    {
        base.Hide();
        SM.GameLogic.IsPaused = false;
    }

    

    public void Show(CharacterDeathCommand command)
    {
        Show();
        CharacterView?.SetData(command.Owner);
        SetDeathType(command.Source);
        SM.GameLogic.IsPaused = true;
    }

    private void SetDeathType(object source)
    {
        // Every indicator is hidden first, so only the ones matching this death end up visible.
        GenericDeathIndicator?.Hide();
        PoisonDeathIndicator?.Hide();
        InjuryDeathIndicator?.Hide();
        DiseaseDeathIndicator?.Hide();
        ChaosBurnDeathInidcator?.Hide();

        // A trait can be in several groups, so more than one indicator may show; a trait in none
        // of these groups shows none, not even the generic one.
        if (source is Trait trait)
        {
            if (trait.Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn))
                ChaosBurnDeathInidcator?.Show();

            if (trait.Groups.Contains(GameData.TraitGroups_Obj.Injury))
                InjuryDeathIndicator?.Show();

            if (trait.Groups.Contains(GameData.TraitGroups_Obj.Disease))
                DiseaseDeathIndicator?.Show();

            if (trait.Groups.Contains(GameData.TraitGroups_Obj.Poison))
                PoisonDeathIndicator?.Show();
        }
        else if (source is ConditionTokenType token)
        {
            // Only the poison token shows an indicator; any other token shows none.
            if (token == GameData.ConditionTokens_Obj.Poison)
                PoisonDeathIndicator?.Show();
        }
        else
        {
            GenericDeathIndicator?.Show();
        }
    }
}
