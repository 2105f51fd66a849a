/*
 * Wraps a Character as a battle participant: token system, immunities and stats come from the
 * character, while per-turn counters, element cards and spell state live here. The constructor
 * builds a shuffled deck from the character's spell cards and raises the one-item-per-turn limit
 * by modifiers. NewTurn resets the counters and queues a draw, and hand-size changes queue draw or
 * discard commands on SM.GameLogic, so cards move when those commands run rather than inside these
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;

public class Mage : BaseEntity, IDisciple, IHasStats
{
    public Character Character;

    private int _maxHealth;

    public int MaxHealth
    {
        get { return _maxHealth; }
        // Current health moves by the same amount as the maximum, without clamping: max 20 and
        // health 15, raised to 25, gives health 20; lowered to 10, gives health 5.
        set
        {
            int oldVal = _maxHealth;
            int diff = value - oldVal;
            _maxHealth = value;
            Health.Value += diff;
        }
    }


    public override TokenSystem GetTokenSystem
    {
        get { return Character.TokenSystem; }
    }
    public override List<EncounterEffect> GetEffects
    {
        get { return Effects; }
    }

    public override List<ConditionTokenType> GetImmuneTokens
    {
        get { return Character.TraitSystem.Immunities; }
    }

    public int ActionsDefault;
    public int ActionCostDefault;

    public Observable<bool> HasAction = new Observable<bool>();
    public Observable<int> ItemsConsumed = new Observable<int>();
    public Observable<int> ActionsPerformed = new Observable<int>();
    public Observable<int> ActionBaseCost = new Observable<int>();

    public Observable<int> Health = new Observable<int>();
    public Observable<int> Poison = new Observable<int>();

    public List<EncounterEffect> Effects = new List<EncounterEffect>();

    public List<CardType> AllCards = new List<CardType>();
    public List<PlayableCard> Hand = new List<PlayableCard>();
    public Queue<PlayableCard> Deck = new Queue<PlayableCard>();
    public List<PlayableCard> Discard = new List<PlayableCard>();
    public List<PlayableCard> Expire = new List<PlayableCard>();

    public UniRx.ReactiveProperty<SpellScheme> SpellScheme = new UniRx.ReactiveProperty<SpellScheme>();

    public Observable<int> Empowered = new Observable<int>(0);
    public Observable<int> ShowHand = new Observable<int>(0);

    private int _maxItemsUsed = 1;
    private int _maxCardsInHand = CONST.MAX_CARDS;

    public Mage(Character character)
    {
        Character = character;
        // The base token system is set to the character's token system object, the same one
        // GetTokenSystem returns.
        TokenSystem = Character.TokenSystem;

        ActionsPerformed.OnChanged += OnActionPerformed;

        AllCards = character.SpellSystem.SpellCards;
        CreateDeck(AllCards);

        // Each matching modifier adds its value to the starting limit of 1; two +1 modifiers allow
        // 3 items per turn.
        foreach (var mod in GameUtils.FilterModifiers(character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.EncounterUseItems))
        {
            _maxItemsUsed += mod.Modifier.Value;
        }
    }

    /// <summary>
    /// Builds one PlayableCard per card type, owned by this mage, shuffles them and replaces the
    /// whole deck queue.
    /// </summary>
    private void CreateDeck(List<CardType> cards)
    {
        List<PlayableCard> playableCards = new List<PlayableCard>();

        foreach (CardType type in cards)
        {
            playableCards.Add(new PlayableCard(type, this));
        }

        GameUtils.Shuffle(playableCards);
        Deck = new Queue<PlayableCard>(playableCards);
    }

    public int GetMaxHand()
    {
        // Hand-size modifiers are applied on every call and never stored, so the base value
        // changed by ChangeMaxHand stays separate from them.
        int value = _maxCardsInHand;
        
        foreach (ModifierContainer mod in GameUtils.FilterModifiers(Character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.ElementsInHand))
        {
            value += mod.Modifier.Value;
        }


        return value;
    }

    public void ChangeMaxHand(int value)
    {
        _maxCardsInHand += value;

        // One draw command is queued per added slot and one random discard per removed slot; a
        // change of -2 queues two discards and 0 queues nothing.
        if (value > 0)
        {
            for (int i = 0; i < value; i++)
            {
                SM.GameLogic.AddCommand(new Cards.DrawCardFromDeckCommand(this));
            }
        }
        else
        {
            for (int i = 0; i < -value; i++)
            {                
                SM.GameLogic.AddCommand(new Cards.DiscardRandomCardCommand(this));
            }
        }
    }

    public override void NewTurn()
    {
        base.NewTurn();

        // ActionsPerformed starts each turn at ActionsDefault rather than zero, which shifts the
        // fatigue index used by GetExtraActionCost.
        ActionsPerformed.Value = ActionsDefault;
        ItemsConsumed.Value = 0;
        ActionBaseCost.Value = ActionCostDefault;
        HasAction.Value     = true;

        SM.GameLogic.AddCommand(new Cards.DrawNewCardsCommand(this));
    }

    public void Reset()
    {
        // The deck is rebuilt from AllCards, so clearing hand, expire and discard afterwards
        // leaves every card type in the deck exactly once.
        CreateDeck(AllCards);

        Hand.Clear();
        Expire.Clear();
        Discard.Clear();
    }

    private void OnActionPerformed(Observable<int> obj, int oldValue, int newVal)
    {
    }

    public LogicEngine.ConditionToken GetExtraActionCost(int index = -1)
    {
        // -1 means the current ActionsPerformed count.
        if (index == -1)
        {
            index = ActionsPerformed.Value;
        }

        ConditionToken fatigue = new ConditionToken() { Type = GameData.ConditionTokens_Obj.Fatigue, Power = 0 };

        // Cost grows by one per action already performed and is floored at 0: base cost -2 with
        // index 1 gives -1, stored as 0; index 3 gives 1.
        fatigue.Power = ActionBaseCost.Value + index;
        if (fatigue.Power < 0)
        {
            fatigue.Power = 0;
        }

        return fatigue;
    }

    public int GetElementCount(Element element)
    {
        // Counts card types across every player mage that list a cost in the element, once per
        // type however large the cost; the result does not depend on this mage.
        return
            Cards.CardBattleState.instance.PlayerMages.SelectMany(mage => mage.AllCards).Count(type => type.ElementCosts.Find(cost => cost.Element == element) != null);
    }

    public bool CanUseSpellbook()
    {
        return !GetIsDead() && !States.Contains(Dictionary.Tags_Obj.LOCK_SPELLBOOK);
    }

    public override bool CanPrepareAttack()
    {
        return base.CanPrepareAttack() && HasAction.Value;
    }

    public bool CanConsumeItem()
    {
        // ItemsConsumed is reset to 0 in NewTurn, so the limit applies per turn.
        return ItemsConsumed.Value < _maxItemsUsed && !States.Contains(Dictionary.Tags_Obj.LOCK_ITEMS);
    }
    public bool CanConsumeItem(clItemType item)
    {
        return CanConsumeItem() && Character.CanConsumeItem(item);
    }

    public Mage GetMage
    {
        get { return this; }
    }

    public Character GetCharacter
    {
        get { return Character; }
    }

    public int GetStatValue(StatType type)
    {
        return Character.GetStatValue(type);
    }

    public void SetStatValue(StatType type, int value)
    {
        Character.SetStatValue(type, value);
    }

    public Stat GetStat(StatType type)
    {
        return Character.GetStat(type);
    }

    public void ConsumeItem(clItemType itemItemType)
    {
        ItemsConsumed.Value += 1;
    }

    public bool CanActivateInspiration()
    {
        return Character.CanActivateInspiration();
    }

    public void ActivateInspiration()
    {
        Character.ActivateInspiration();
    }

    public override bool IsFriendTo(BaseEntity entity)
    {
        // Any mage, this one included, counts as a friend; no other entity does.
        return entity is Mage;
    }

    public BaseEntity GetTarget()
    {
        // Requires a spell scheme to be set; the side read from the spell type is remapped here
        // and again while a Charm token is held, and ChooseTargets picks the entity from the
        // result.
        eTargetSide targetSide = SpellScheme.Value.SpellType.TargetSide;
        eTarget targetType = SpellScheme.Value.SpellType.SpellTarget;

        switch (targetSide)
        {
            case eTargetSide.Any:
                targetSide = eTargetSide.Enemy;
                break;
            case eTargetSide.Enemy:
                targetSide = eTargetSide.Friend;
                break;
        }

        if (GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Charm) != null)
        {
            switch (targetSide)
            {
                case (eTargetSide.Any):
                    targetSide = eTargetSide.Enemy;
                    break;
                case (eTargetSide.Enemy):
                    targetSide = eTargetSide.Friend;
                    break;
            }
        }

        return ChooseTargets(targetSide, targetType);
    }



    public override string ToString()
    {
        return "Mage - " + Character.Name;
    }
}
