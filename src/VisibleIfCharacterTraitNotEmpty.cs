/*
 * Hides a character-view element unless one chosen category of the shown character's traits or
 * equipment has at least one entry. The character comes from the view's OnSet, and equipment and
 * stat events are moved to whichever character is current. Logic commands also trigger a check
 * when they add or remove a trait for that character or change hunger state. Unsubscribe releases
 * the message-hub token and the character's events.
 */
using System;
using LogicEngine;
using VALSAFEN.UI;

public class VisibleIfCharacterTraitNotEmpty : UIBaseElement
{
    public UICharacterView CharacterView;

    public bool Injury;
    public bool Disease;
    public bool Condition;
    public bool Permanent;
    public bool Temporary;
    public bool Equipment;

    private Character _character;
    private TinyMessenger.TinyMessageSubscriptionToken commandToken;

    public override void Init()
    {
        base.Init();
        
        CharacterView.OnSet += OnSet;

        commandToken = MessageHub.Subscribe<LogicCommandMessage>(OnCommand);
    }

    private void OnCommand(LogicCommandMessage message)
    {
        if (message.Sender is AddTraitCommand addTraitCommand)
        {
            if (addTraitCommand.Character == _character)
                Check();
            return;
        }
        if (message.Sender is RemoveTraitCommand removeTraitCommand)
        {
            if (removeTraitCommand.Character == _character)
                Check();
            return;
        }
        // Hunger changes trigger a check for any character, because the command's target is not
        // compared here.
        if (message.Sender is ChangeHungerStateCommand changeHungerStateCommand)
        {
            Check();
        }
    }
    
    /// <summary>
    /// Handlers are taken off the previous character before they are attached to the new one, so
    /// events from a character no longer shown cause no checks. A null Data leaves no
    /// subscriptions, and Check then returns without changing visibility.
    /// </summary>
    private void OnSet(UIBaseDataView<Character> view)
    {
        if (_character != null)
        {
            _character.OnEquipmentChanged -= EquipmentChanged;
            _character.StatSystem.OnStatChanged -= OnStatChanged;
        }
        
        _character = view.Data;
        if (_character != null)
        {
            _character.OnEquipmentChanged += EquipmentChanged;
            _character.StatSystem.OnStatChanged += OnStatChanged;
        }
        
        Check();
    }

    private void OnStatChanged(Character arg1, StatType statType, int arg3, int arg4)
    {
        Check();
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();
        
        if (commandToken != null)
            MessageHub.Unsubscribe<LogicCommandMessage>(commandToken);
        
        if (_character != null)
        {
            _character.OnEquipmentChanged -= EquipmentChanged;
            _character.StatSystem.OnStatChanged -= OnStatChanged;
        }
    }

    private void EquipmentChanged(Character sender, clItem oldvalue, clItem newvalue)
    {
        Check();
    }

    private void Check()
    {
        if (_character == null)
            return;
        
        // Only the first enabled flag counts, in the order Injury, Disease, Condition, Temporary,
        // Permanent, Equipment. With Injury and Equipment both set, only injuries are counted.
        // With no flag set, cnt stays 0 and the element is hidden.
        int cnt = 0;
        if (Injury)
        {
            cnt = CharacterView?.GetInjuries()?.Count ?? 0;
        }
        else if (Disease)
        {
            cnt = CharacterView?.GetDiseases()?.Count ?? 0;
        }
        else if (Condition)
        {
            cnt = CharacterView?.GetConditions()?.Count ?? 0;
        }
        else if (Temporary)
        {
            cnt = CharacterView?.GetTemporaryTraits()?.Count ?? 0;
        }
        else if (Permanent)
        {
            cnt = CharacterView?.GetPermanentTraits()?.Count ?? 0;
        }
        else if (Equipment)
        {
            cnt = CharacterView?.GetEquipment()?.Count ?? 0;
        }

        SetVisible(cnt > 0);
    }
}
