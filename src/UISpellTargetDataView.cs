/*
 * Shows one spell target entry: the spell type, the owner's icon, and a character portrait when
 * the owner is a Mage. From Init until Unsubscribe it listens to logic command messages. A missed
 * spell that includes this target destroys the view at once. Each other command still listed on
 * the target is removed from it, plays the activation effect once and drops the matching condition
 * token after half a second. When no commands remain, the view is destroyed after one second.
 */
using System.Linq;
using Cards;
using DG.Tweening;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UISpellTargetDataView : UIBaseDataView<SpellTargetData>
{
    public GameObject Active;
    public Animation ActiveAnimation;

    [AutoReference]
    public UIImageView OwnerIcon;
    public GameObject OwnerFrame;

    [AutoReference]
    public UICharacterView CharacterView;
    public GameObject CharacterFrame;

    public PrefabsDataSet SpellFXDataSet;
    [UnityEngine.Serialization.FormerlySerializedAs("SpellcastFX")]
    public GameObject FX_Anchor;

    [AutoReference]
    public UISpellTypeView SpellTypeView;

    [AutoReference]
    public UIConditionTokenTypeGroup TokenTypeGroup;

    /// <summary>
    /// Kept so that Unsubscribe detaches exactly the subscription made in Init.
    /// </summary>
    private TinyMessenger.TinyMessageSubscriptionToken commandToken;

    public override void Init()
    {
        base.Init();
        commandToken = MessageHub.Subscribe<LogicCommandMessage>(OnCommand);
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        // Skipped when Init never ran and no token exists.
        if (commandToken != null)
            MessageHub.Unsubscribe<LogicCommandMessage>(commandToken);
    }

    public override void Show()
    {
        base.Show();

        GM.AudioManager.PlaySFX("Encounter_Attack_Details_Show");
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    void OnCommand(LogicCommandMessage message)
    {
        // The sender is cast with as, so a sender that is not an ICommand gives null here.
        LogicEngine.ICommand command = message.Sender as LogicEngine.ICommand;

        if (command is MissSpellCommand missSpellCommand && missSpellCommand.PlaySpellData.SpellTargetDatas.Contains(Data))
        {
            Destroy();
        }
        else
        {
            // The command is removed before the delayed callbacks are queued, so the emptiness
            // check below counts only the commands still pending.
            if (Data.Commands.Contains(command))
            {
                Data.Commands.Remove(command);

                Sequence s = DOTween.Sequence();
                // _isActive makes the activation marker and animation play only for the first
                // resolved command, even when several arrive.
                s.AppendCallback(() => { if (!_isActive){ Active?.Show(); ActiveAnimation?.Play(); _isActive = true;}});
                s.InsertCallback(0.5f, () => { RemoveToken(command); });

                if (Data.Commands.IsNullOrEmpty())
                {
                    // Runs at 1 second, after the token removal at 0.5 seconds, so the last token
                    // disappears before the view does.
                    s.InsertCallback(1, () => { Destroy(); });
                }
            }
        }
    }

    /// <summary>
    /// Only token commands map to a condition token; any other command leaves the token group
    /// unchanged.
    /// </summary>
    void RemoveToken(LogicEngine.ICommand command)
    {
        LogicEngine.ConditionTokenType tokenType = null;
        if (command is ITokenCommand tokenCommand)
        {
            tokenType = tokenCommand.GetTokenType();
        }
        else
        {
            return;
        }

        // Found among the children at call time rather than through the TokenTypeGroup field.
        UIConditionTokenTypeGroup group = GetComponentInChildren<UIConditionTokenTypeGroup>();
        group?.RemoveData(tokenType);
    }

    public override void InitData()
    {
        base.InitData();

        // The activation marker starts hidden and appears only when OnCommand resolves a command.
        Active?.Hide();

        // spell
        if (Data.Spell == null)
        {
            SpellTypeView?.Hide();
        }
        else
        {
            SpellTypeView?.Show();
            SpellTypeView?.SetData(Data.Spell);
        }

        // owner
        if (Data.Owner.Type != null)
        {
            OwnerIcon?.SetID(Data.Owner.Type.ID);
            OwnerFrame?.Show();
        }
        else
        {
            OwnerIcon?.Hide();
            OwnerFrame?.Hide();
        }

        // character
        bool isMage = Data.Owner is Mage;
        // Only Mage owners have a character to portray; for any other owner, both the portrait and
        // its frame are hidden.
        if (isMage)
        {
            Mage mage = (Mage)Data.Owner;

            CharacterView?.Show();
            CharacterView?.SetData(mage.Character);
            CharacterFrame?.Show();
        }
        else
        {
            CharacterFrame?.Hide();
            CharacterView?.Hide();
        }

        Show();
    }

    #region FX

    private GameObject _fx;
    #endregion

    #region Animation
    /// <summary>
    /// Set by the first resolved command so later commands skip the activation effect.
    /// </summary>
    private bool _isActive = false;
    #endregion
}
