/*
 * Defines the battle, room and token commands that the LogicEngine runs as discrete steps. Each
 * command keeps its inputs in fields, decides in CanExecute whether it may run, and does its work
 * in Execute. Follow-up work is either chained onto the command with Append or queued on
 * SM.GameLogic through AddCommand, AddCommands or AddAfterCommand, so one command can build a tree
 * of further commands. Most commands read or change shared singletons such as
 * CardBattleState.instance, SM.Game and GameData rather than getting them passed in.
 */
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using UniRx;
using UnityEngine;

namespace Cards
{
    /// <summary>
    /// For each encounter effect on the target, consumes the matching condition token once its
    /// power reaches the effect's cost, then queues the effect's abilities.
    /// </summary>
    public class EntityReactCommand : ICommand
    {
        IHasTokenSystem Target;
        /// <summary>
        /// Raised once per effect that fires, before that effect's ability commands are built, with
        /// the target and the consumed token type.
        /// </summary>
        public static System.Action<IHasTokenSystem, ConditionTokenType> ActivatingToken;

        public override string ToString()
        {
            return $"{Target} reacts to tokens";
        }

        public EntityReactCommand(IHasTokenSystem target)
        {
            Target = target;
        }

        public override void Execute()
        {
            // Commands from every firing effect are collected here and handed to the logic engine
            // in one AddAfterCommand call after the loop.
            List<ICommand> commands = new List<ICommand>();
            foreach (EncounterEffect effect in Target.GetEffects)
            {
                // Null when the target has no token of this type. A null power fails the
                // comparison below, so effects whose token is absent never fire.
                int? currentTokenPower = Target.GetTokenSystem.FindToken(effect.Token)?.Power;
                int costPower = effect.Cost;
                if (currentTokenPower >= costPower && currentTokenPower != null)
                {
                    // Removes the token's whole current power, not just the cost. For example,
                    // power 5 against cost 3 removes all 5, so the same token cannot pay for a
                    // second effect afterwards.
                    commands.Add(new RemoveTokenCommand(Target, effect.Token, Target.GetTokenSystem.FindToken(effect.Token).Power, Target, true));
                    ActivatingToken?.Invoke(Target, effect.Token);
                    foreach (Ability ability in effect.Abilities)
                    {
                        // The target acts as both source and target of its own reactive abilities.
                        List<ICommand> abilityCommands = ability.GetCommands(Target, Target);
                        commands.AddRange(abilityCommands);
                    }
                }
            }
            SM.GameLogic.AddAfterCommand(commands, this);
        }

        public override bool CanExecute()
        {
            // Entities that can die stop reacting once dead. Targets that cannot die are always
            // allowed to react.
            return Target is ICanDie deadable ? !deadable.GetIsDead() : true;
        }
    }
    /// <summary>
    /// Reveals the map around a coordinate, which is resolved from whichever object is passed to
    /// the matching constructor.
    /// </summary>
    public class FocusOnCoordCommand : ICommand
    {
        public HexCoord Coord;
        public bool RevealArea;
        public int RevealRadius;
        /// <summary>
        /// The coordinate is copied when the command is built, so a later move of the source object
        /// does not change the area revealed.
        /// </summary>
        public FocusOnCoordCommand(IHasCoord iHasCoord, bool revealArea = true, int revealRadius = 0)
        {
            this.Coord = iHasCoord.Coordinate;
            RevealArea = revealArea;
            RevealRadius = revealRadius;
        }

        public FocusOnCoordCommand(Party party, bool revealArea = true, int revealRadius = 0)
        {
            this.Coord = party.Coordinate;
            RevealArea = revealArea;
            RevealRadius = revealRadius;
        }

        public FocusOnCoordCommand(Location location, bool revealArea = true, int revealRadius = 0)
        {
            this.Coord = location.Coord;
            RevealArea = revealArea;
            RevealRadius = revealRadius;
        }

        public FocusOnCoordCommand(HexCoord coord, bool revealArea = true, int revealRadius = 0)
        {
            this.Coord = coord;
            RevealArea = revealArea;
            RevealRadius = revealRadius;
        }

        public override void Execute()
        {
            // When RevealArea is false, Execute changes nothing, and CanExecute still only
            // requires that a map exists.
            if (RevealArea)
                SM.Game.Map.RevealArea(Coord, RevealRadius, false, false);
        }

        public override bool CanExecute()
        {
            return SM.Game.Map != null;
        }
    }
    /// <summary>
    /// Chains target selection and the spell for an encounter entity whose attack has finished
    /// preparing.
    /// </summary>
    public class GetAttackReadyCommand : ICommand
    {
        public EncounterEntity Owner;
        public override string ToString()
        {
            return $"{Owner} starts {Owner.Attack}";
        }

        public GetAttackReadyCommand(EncounterEntity owner)
        {
            Owner = owner;
        }

        public override void Execute()
        {
            // Both a complete attack and an existing target are required. Otherwise Execute
            // appends nothing, even though CanExecute passed.
            if (Owner.Attack.Value.IsComplete.Value && Owner.AttackData.Target != null)
            {
                // Append keeps the order: the target is chosen first, then the spell command built
                // by BattleController for the same attack data runs.
                this.Append(new ChooseTargetCommand(Owner.AttackData))
                .Append(BattleController.instance.GetSpellCommand(Owner.AttackData));
            }
        }

        public override bool CanExecute()
        {
            // CanExecute does not check the attack target. That check happens inside Execute.
            return Owner.Attack.Value.IsComplete.Value && Owner.CanAttack();
        }
    }
    /// <summary>
    /// Lowers Fatigue by 2 on each listed entity, except mages that carry the NoMoraleBoost
    /// modifier check.
    /// </summary>
    public class GetInspirationCommand : ICommand
    {
        public List<BaseEntity> Mages;
        public bool SpellInspiration;

        public GetInspirationCommand(UniRx.ReactiveCollection<BaseEntity> mages, bool spellInspiration = false)
        {
            // ToList takes a snapshot, so entities added to or removed from the reactive
            // collection after construction are not affected.
            Mages = mages.ToList();
            SpellInspiration = spellInspiration;
        }

        public override void Execute()
        {
            foreach (BaseEntity entity in Mages)
            {
                // Only Mage entities are filtered. Any other BaseEntity in the list always gets
                // the Fatigue change.
                if (entity is Mage mage && GameUtils.FilterModifiers(mage.Character, eModifierCondition.ModifierCheck, GameData.ModifierChecks_Obj.NoMoraleBoost).Count > 0)
                    continue;
                else
                    SM.GameLogic.AddAfterCommand(TokenLogic.ChangeToken(entity, GameData.ConditionTokens_Obj.Fatigue, -2, entity), this);
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Grants inspiration to all friends when morale lands exactly on the inspire trigger during
    /// the early inspire rounds.
    /// </summary>
    public class AddMoraleCommand : ICommand
    {
        public int MoraleCount;
        public AddMoraleCommand(int morale)
        {
            MoraleCount = morale;
        }
        public override void Execute()
        {
            // Exact equality is needed to fire. A count below the trigger passes CanExecute but
            // makes Execute append nothing, and a count above the trigger fails CanExecute.
            bool reachesTrigger = MoraleCount == CONST.INSPIRE_TRIGGER;
            // A round counts as an inspire round when it is less than or equal to
            // CONST.INSPIRE_ROUND, so the limit round itself still counts.
            bool inInspireRounds = CardBattleState.instance.CurrentRound.Value <= CONST.INSPIRE_ROUND;

            if (reachesTrigger && inInspireRounds)
            {
                // Passes the live Friends collection. GetInspirationCommand snapshots it at this
                // moment.
                this.Append(new GetInspirationCommand(CardBattleState.instance.Friends, true));
            }
        }
        public override bool CanExecute()
        {
            bool withinTrigger = MoraleCount <= CONST.INSPIRE_TRIGGER;
            bool inInspireRounds = CardBattleState.instance.CurrentRound.Value <= CONST.INSPIRE_ROUND;
            return withinTrigger && inInspireRounds;
        }
    }
    public class GetReadyEnviromentalEffectCommand : ICommand
    {
        public EnviromentalEffect Effect;
        public GetReadyEnviromentalEffectCommand(EnviromentalEffect effect)
        {
            Effect = effect;
        }
        public override void Execute()
        {

        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Records one more performed action for a mage, charges any extra-action token cost and
    /// removes the mage's action flag once the cap is reached.
    /// </summary>
    public class GrantExtraActionCommand : ICommand
    {
        public Mage Mage;
        /// <summary>
        /// Raised at the very start of Execute, before any cost or counter changes.
        /// </summary>
        public static System.Action OnConcentrateActivate;
        public override string ToString()
        {
            return $"{Mage} received Extra action";
        }

        public GrantExtraActionCommand(Mage mage)
        {
            Mage = mage;
        }

        public override void Execute()
        {
            OnConcentrateActivate?.Invoke();
            ConditionToken extraCost = Mage.GetExtraActionCost();
            // A missing cost or a cost of power 0 or less charges nothing.
            if (extraCost != null && extraCost.Power > 0)
            {
                // The cost token is applied to the mage with the mage's character as the source,
                // and queued to run after this command.
                SM.GameLogic.AddAfterCommand(TokenLogic.ChangeToken(Mage, extraCost.Type, extraCost.Power, Mage.Character), this);
            }
            Mage.ActionsPerformed.Value++;
            // With MAX_ACTIONS at N, the N-th performed action sets HasAction to false, which then
            // makes CanExecute fail for further grants.
            if (Mage.ActionsPerformed.Value >= CONST.MAX_ACTIONS)
            {
                Mage.HasAction.Value = false;
            }
        }
        public override bool CanExecute()
        {
            return Mage.HasAction.Value;
        }
    }

    /// <summary>
    /// Adds a combo spell to the study room's unlocked set and pays the room's action cost for that
    /// spell type.
    /// </summary>
    public class UnlockComboSpellCommand : ICommand
    {
        public ComboSpellType ComboSpellType;
        public MagicStudyRoom Room;

        public UnlockComboSpellCommand(ComboSpellType comboSpellType, MagicStudyRoom room)
        {
            ComboSpellType = comboSpellType;
            Room = room;
        }

        public override void Execute()
        {
            // Unlocking happens before payment, and Execute does not check CanPay again. Callers
            // are expected to have passed CanExecute first.
            Room.UnlockedComboSpells.Add(ComboSpellType);
            Room.Type.GetActionCost(ComboSpellType).Pay();
        }
        public override bool CanExecute()
        {
            return Room.Type.GetActionCost(ComboSpellType).CanPay();
        }
    }

    /// <summary>
    /// Creates the harvested item, queues its move into the player party's inventory and pays the
    /// room's action cost.
    /// </summary>
    public class HarvestOrangerieCommand : ICommand
    {
        public clItemType ItemType;
        public BaseRoom Room;

        public HarvestOrangerieCommand(clItemType itemType, BaseRoom room)
        {
            ItemType = itemType;
            Room = room;
        }

        public override void Execute()
        {
            List<clItem> items = new List<clItem>();
            // A single cost object is fetched and used both as the item creation argument and for
            // payment, so both see the same Power.
            RoomActionCost actionCost = Room.Type.GetActionCost(ItemType);
            items.Add(ItemLogic.CreateItem(ItemType, actionCost.Power));
            // The inventory addition is queued with AddCommand, while the cost is paid right away
            // in this Execute.
            SM.GameLogic.AddCommand(new AddItemsToInventoryCommand(SM.Game.PlayerParty.Inventory, items, Room.Type));
            actionCost.Pay();
        }
        public override bool CanExecute()
        {
            return Room.Type.GetActionCost(ItemType).CanPay();
        }
    }

    /// <summary>
    /// Removes an ailment trait from a character and pays an optional room cost.
    /// </summary>
    public class HealAilmentCommand : ICommand
    {
        public Character Character;
        public Trait Ailment;
        public RoomActionCost ActionCost;

        public HealAilmentCommand(Character character, Trait ailment, RoomActionCost actionCost = null)
        {
            Character = character;
            Ailment = ailment;
            ActionCost = actionCost;
        }

        public override void Execute()
        {
            Character.TraitSystem.RemoveTrait(Ailment);
            // Treatments without a cost (null ActionCost) remove the ailment for free.
            ActionCost?.Pay();
        }
        public override bool CanExecute()
        {
            // A character without the ailment always fails. If the ailment is present, a null cost
            // passes, and otherwise the cost must be payable.
            return Character.TraitSystem.Traits.Contains(Ailment) ? ActionCost?.CanPay() ?? true : false;
        }
    }

    /// <summary>
    /// Applies the outcome of the choice made in a moral story and then removes the story's
    /// location.
    /// </summary>
    public class MoralStoryResultCommand : LogicEngine.ICommand
    {
        public MoralStory MoralStory;
        public DrivingForceValue DrivingForceValue;

        public long ChoiceTag;
        public MoralChoice Choice;

        public MoralStoryResultCommand(MoralStory moralStory)
        {
            MoralStory = moralStory;
        }

        public override void Execute()
        {
            // MadeChoice must already be set before this runs. Choice and ChoiceTag are stored on
            // the command so the outcome can be read afterwards.
            Choice = MoralStory.MadeChoice;
            ChoiceTag = MoralStory.MadeChoice.OutcomeTag_TagID;
            foreach (Ability ability in Choice.Abilities)
            {
                // The story is both owner and source of each ability, with no target. Each
                // ability's commands are queued separately, in ability order.
                SM.GameLogic.AddCommands(ability.GetCommands(MoralStory, null, MoralStory));
            }
            // The location is destroyed in this Execute, after the ability commands have been
            // queued but not necessarily run.
            MoralStory.DestroyLocation();
        }
        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Moves a quantity of an item from one owner's inventory to another owner's inventory through
    /// ItemLogic.
    /// </summary>
    public class MoveItemCommand : ICommand
    {
        public clItem Item;
        public int Quantity;
        public IHaveInventory OldInventoryOwner;
        public IHaveInventory NewInventoryOwner;
        /// <summary>
        /// Kept for reference only. Execute does not pass it to ItemLogic.MoveItem.
        /// </summary>
        public object Source;

        public MoveItemCommand(IHaveInventory oldInventoryOwner, IHaveInventory newInventoryOwner, clItem item, int quantity, object source)
        {
            Item = item;
            OldInventoryOwner = oldInventoryOwner;
            NewInventoryOwner = newInventoryOwner;
            Source = source;
            Quantity = quantity;
        }

        public override void Execute()
        {
            ItemLogic.MoveItem(Item, Quantity, OldInventoryOwner.Inventory, NewInventoryOwner.Inventory);
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override string ToString()
        {
            return $"Moving {Item} from {OldInventoryOwner} to {NewInventoryOwner}";
        }
    }

    /// <summary>
    /// Marks an incoming token as negated. Execute changes no state, and the command only exposes
    /// target, token type and source through ITokenCommand.
    /// </summary>
    public class NegateTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public object Source;

        public override string ToString()
        {
            return $"{TokenType}, sent to {Target}, was negated";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }

        public NegateTokenCommand(IHasTokenSystem target, ConditionTokenType token, object source)
        {
            Target = target;
            Source = source;
            TokenType = token;
        }
        public override void Execute()
        {
            ;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Marks an incoming token as dodged. Like the negate command, it only exposes its data through
    /// ITokenCommand, and Execute changes nothing.
    /// </summary>
    public class DodgeTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public object Source;

        public override string ToString()
        {
            return $"{TokenType}, sent to {Target}, was dodged";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }
        public DodgeTokenCommand(IHasTokenSystem target, ConditionTokenType token, object source)
        {
            Target = target;
            Source = source;
            TokenType = token;
        }
        public override void Execute()
        {
            ;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Handles a token that was blocked by immunity on the target.
    /// </summary>
    public class ImmuneTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public object Source;

        public override string ToString()
        {
            return $"{TokenType}, sent to {Target}, did not go through Immune";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }

        public ImmuneTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, object source)
        {
            Target = target;
            TokenType = tokenType;
            Source = source;
        }

        public override void Execute()
        {
            // Takes one stack of the incoming token type off the target, with the string
            // "Immunity" as the removal's source.
            this.Append(new RemoveTokenCommand(Target, TokenType, 1, "Immunity", false));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Sends an incoming token back to its source while spending one reflection token from the
    /// target.
    /// </summary>
    public class ReflectTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public ConditionTokenType ReflectionTokenType;
        public object Source;
        public override string ToString()
        {
            return $"{TokenType}, sent to {Target}, was reflected to {Source}";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        /// <summary>
        /// Null whenever the source is not a token holder, for example a plain object or string
        /// source.
        /// </summary>
        public IHasTokenSystem ReflectionTarget => Source as IHasTokenSystem;

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }
        public ReflectTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, ConditionTokenType reflectionTokenType, object source)
        {
            Target = target;
            TokenType = tokenType;
            ReflectionTokenType = reflectionTokenType;
            Source = source;
        }

        public override void Execute()
        {
            List<ICommand> commands = new List<ICommand>();
            // The two steps run in list order: first one reflection token is removed from the
            // target, then the original token is processed on the source.
            commands.Add(new RemoveTokenCommand(Target, ReflectionTokenType, 1, Target, false));
            // The reflecting target becomes the source of the returned token, so a further reflect
            // on that side points back at this target.
            commands.Add(new ProcessAddingTokenCommand(ReflectionTarget, TokenType, Target));
            // Both children get this command as Parent before they are appended, so the engine can
            // trace them back to the reflection.
            commands.ForEach(command => command.Parent = this);
            this.Append(commands);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

    /// <summary>
    /// Consumes one absorb token on the target in place of the incoming token, which is not passed
    /// on to anyone.
    /// </summary>
    public class AbsorbTokenCommand : ICommand, ITokenCommand
    {
        public IHasTokenSystem Target;
        public ConditionTokenType TokenType;
        public ConditionTokenType AbsorbTokenType;
        public object Source;
        public override string ToString()
        {
            return $"{TokenType}, sent to {Target}, was absorbed because of {AbsorbTokenType}";
        }

        public ConditionTokenType GetTokenType()
        {
            return TokenType;
        }

        public IHasTokenSystem ReflectionTarget => Source as IHasTokenSystem;

        public object GetSource()
        {
            return Source;
        }

        public IHasTokenSystem GetTarget()
        {
            return Target;
        }
        public AbsorbTokenCommand(IHasTokenSystem target, ConditionTokenType tokenType, ConditionTokenType absorbTokenType, object source)
        {
            Target = target;
            TokenType = tokenType;
            AbsorbTokenType = absorbTokenType;
            Source = source;
        }

        public override void Execute()
        {
            List<ICommand> commands = new List<ICommand>();
            commands.Add(new RemoveTokenCommand(Target, AbsorbTokenType, 1, Target, false));
            this.Append(commands);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Switches the card battle to a given phase, or to the state's next phase when none was given.
    /// </summary>
    public class NextPhaseCommand : ICommand
    {
        public BattlePhase Phase;

        public override string ToString()
        {
            return $"Set next phase - {Phase}";
        }

        CardBattleState battleState { get => CardBattleState.instance; }
        /// <summary>
        /// Forwarded to SetPhase. It is true unless the phase constructor is given false.
        /// </summary>
        public bool UseExecute = true;
        /// <summary>
        /// Leaves Phase null, so the phase is resolved only when Execute runs.
        /// </summary>
        public NextPhaseCommand()
        {

        }
        public NextPhaseCommand(BattlePhase phase, bool useExecute = true)
        {
            Phase = phase;
            UseExecute = useExecute;
        }
        public override void Execute()
        {
            // Resolving here rather than in the constructor picks up the state's NextPhase as it
            // stands at execution time.
            if (Phase == null)
            {
                Phase = battleState.NextPhase;
            }
            battleState.SetPhase(Phase, UseExecute);
        }
        public override bool CanExecute()
        {
            return true;
        }
    }

    public class NextStateCommand : ICommand
    {
        public State State;

        public NextStateCommand(State state)
        {
            State = state;
        }

        public override void Execute()
        {
            SM.GameLogic.SetNextState(State);
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

    /// <summary>
    /// Plants an item type in the orangerie: marks it unlocked and takes one of that item from the
    /// player party's inventory.
    /// </summary>
    public class PlantOrangerieCommand : ICommand
    {
        public clItemType ItemType;
        public OrangerieRoom Room;

        public PlantOrangerieCommand(clItemType itemType, OrangerieRoom room)
        {
            ItemType = itemType;
            Room = room;
        }

        public override void Execute()
        {
            Room.UnlockedItems.Add(ItemType);
            SM.Game.PlayerParty.Inventory.RemoveItem(ItemType, 1);
        }

        public override bool CanExecute()
        {
            // Only rejects an item type that is already unlocked. It does not check that the
            // inventory holds the item.
            return !Room.UnlockedItems.Contains(ItemType);
        }
    }

    /// <summary>
    /// Moves a card from a mage's hand, or from the mage's own spell scheme, into a target spell
    /// scheme and updates element totals.
    /// </summary>
    public class PlayCardCommand : IPlayerCommand
    {
        public PlayCardData PlayCardData;
        /// <summary>
        /// These properties read PlayCardData on each access, so changes to the data object show
        /// through.
        /// </summary>
        public PlayableCard PlayableCard => PlayCardData.Card;
        public CardType CardType => PlayCardData.Card.CardType;
        /// <summary>
        /// Raised once per element cost of the played card, just before that element is added to
        /// the target scheme.
        /// </summary>
        public static System.Action<Element> OnAddCard;
        public SpellScheme Target => PlayCardData.Target;
        public BaseEntity Owner => PlayCardData.Owner;

        /// <summary>
        /// Null when the owner is not a Mage. Execute and CanExecute dereference it, so the owner
        /// must be a Mage.
        /// </summary>
        public Mage Mage => Owner as Mage;
        public override string ToString()
        {
            return $"{Owner} plays {PlayableCard} onto {Target}";
        }

        public PlayCardCommand(PlayCardData playCardData)
        {
            PlayCardData = playCardData;
        }

        public override void Execute()
        {
            VALSAFEN.GM.GameLogManager.AddLog($"{ToString()}");

            // Removal from the hand is attempted even when the card is coming from the scheme
            // instead of the hand.
            Mage.Hand.Remove(PlayableCard);
            // A card already in the mage's current scheme is first taken out along with its
            // element costs. If Target is that same scheme, the card and its elements are removed
            // and then added again.
            if (Mage.SpellScheme.Value?.Cards?.Contains(PlayableCard) == true)
            {
                Mage.SpellScheme.Value.Cards.Remove(PlayableCard);
                foreach (ElementCost cost in PlayableCard.CardType.ElementCosts)
                    Mage.SpellScheme.Value.RemoveElement(cost);
            }

            Target.Cards.Add(PlayableCard);

            // For example, a card costing two elements raises OnAddCard twice and adds both costs
            // to the target scheme.
            foreach (ElementCost cost in CardType.ElementCosts)
            {
                OnAddCard?.Invoke(cost.Element);
                Target.AddElement(cost);
            }

            // A replacement card draw is always queued, whether or not this play counts as an
            // action.
            SM.GameLogic.AddAfterCommand(new DrawCardFromDeckCommand(Mage), this);

            // Only counted plays use up an action, through GrantExtraActionCommand.
            if (PlayCardData.CountThisPlay)
            {
                SM.GameLogic.AddAfterCommand(new GrantExtraActionCommand(Mage), this);
            }
            CardBattleState.OnPlayCard?.Invoke(Owner, PlayableCard);
        }

        public override bool CanExecute()
        {
            // Uncounted plays skip the mage's readiness check. Every play still needs the target
            // scheme to accept the card type.
            bool canPlay = Mage.CanPrepareAttack() || !PlayCardData.CountThisPlay;
            bool fitsScheme = Target.CanAddCard(PlayableCard.CardType);
            return canPlay && fitsScheme;
        }

        public Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }
    }

    /// <summary>
    /// Clears one Confusion token from the target and applies its effect: mages lose their hand and
    /// encounter entities are locked.
    /// </summary>
    public class PlayConfusionCommand : ICommand
    {
        public IHasTokenSystem Target;

        public override string ToString()
        {
            return $"{Target} get confused";
        }
        public PlayConfusionCommand(IHasTokenSystem target)
        {
            Target = target;
        }

        public override void Execute()
        {
            // Queued before the type-specific effects. The Confusion token type itself is given as
            // the removal's source.
            SM.GameLogic.AddAfterCommand(new RemoveTokenCommand(Target, GameData.ConditionTokens_Obj.Confusion, 1, GameData.ConditionTokens_Obj.Confusion, false), this);
            switch (Target)
            {
                case Mage m:
                    // A discard is queued for every card currently in the hand. The hand is read
                    // by index while only queuing commands.
                    for (int i = 0; i < m.Hand.Count; i++)
                    {
                        SM.GameLogic.AddAfterCommand(new DiscardCardCommand(m.Hand[i], false), this);
                    }
                    break;
                case EncounterEntity e:
                    // Blocks both preparing and carrying out attacks. Targets that are neither
                    // Mage nor EncounterEntity only lose the token.
                    e.States.Add(Dictionary.Tags_Obj.LOCK_PREPARE_ATTACK);
                    e.States.Add(Dictionary.Tags_Obj.LOCK_ATTACK);
                    break;
            }

        }
        public override bool CanExecute()
        {
            return true;
        }
    }

    /// <summary>
    /// Turns a finished spell into ability commands for each target and the owner, and queues them
    /// all together.
    /// </summary>
    public class PlaySpellCommand : IPlayerCommand
    {
        public PlaySpellData PlaySpellData;

        public SpellType SpellType => PlaySpellData.Spell;
        public List<BaseEntity> Targets => PlaySpellData.Targets;

        public BaseEntity Owner => PlaySpellData.Owner;

        public override string ToString()
        {
            return $"{Owner} plays {SpellType} onto {Targets.ElementsToString()}";
        }
        CardBattleState battleState { get => CardBattleState.instance; }
        public Mage Mage => PlaySpellData.Mage;
        public EncounterEntity EncounterEntity => PlaySpellData.EncounterEntity;
        /// <summary>
        /// Accumulates across Execute calls and is never cleared. One Execute per instance keeps
        /// each ability queued only once.
        /// </summary>
        public List<ICommand> SpellCommands = new List<ICommand>();
        /// <summary>
        /// Every ability pass below runs this many times. The default of 1 runs each pass once.
        /// </summary>
        public int RepeatSpell = 1;

        public PlaySpellCommand(PlaySpellData data)
        {
            PlaySpellData = data;
        }

        public override void Execute()
        {
            if (EncounterEntity != null)
            {
                // An encounter entity's pending attack is cleared and its target subscription
                // dropped before any ability commands are built.
                EncounterEntity.Attack.Value = null;
                EncounterEntity.TargetUnsubscribe();
            }

            // Targets[0] is the primary target. It relies on the non-empty check in CanExecute.
            for (int i = 0; i < RepeatSpell; i++)
                AddAbilitiesCommands(Targets[0], SpellType.Abilities);

            // Secondary targets get SplashAbilities when the spell has any, and the main abilities
            // otherwise. For example, with RepeatSpell 2, three targets and no splash abilities,
            // the main abilities are built six times: twice for the primary target, then twice for
            // each of the two secondary targets.
            if (SpellType.SplashAbilities.Count == 0)
            {
                for (int i = 0; i < RepeatSpell; i++)
                    for (int j = 1; j < Targets.Count; j++)
                        AddAbilitiesCommands(Targets[j], SpellType.Abilities);
            }
            else
            {
                for (int i = 0; i < RepeatSpell; i++)
                    for (int j = 1; j < Targets.Count; j++)
                        AddAbilitiesCommands(Targets[j], SpellType.SplashAbilities);
            }

            // Self abilities target the caster and run after all target passes.
            if (SpellType.SelfAbilities.Count != 0)
            {
                for (int i = 0; i < RepeatSpell; i++)
                    AddAbilitiesCommands(Owner, SpellType.SelfAbilities);
            }

            // Every built command is handed over in one batch, in build order.
            SM.GameLogic.AddAfterCommand(SpellCommands, this);

            if (Mage != null)
            {
                // Only mage casts count toward SpellsPlayed and discard the spell scheme, with a
                // true flag. A MissSpellCommand passes false for the same discard.
                battleState.SpellsPlayed.Value++;
                this.Append(new DiscardSpellCommand(Mage, true));
            }
        }
        void AddAbilitiesCommands(BaseEntity target, List<Ability> abilities)
        {
            List<ICommand> commands = GetSpellAbilityCommands(abilities, target);
            // Commands are also recorded on the per-target data, so each target's share of the
            // spell can be looked up afterwards.
            PlaySpellData.GetTargetData(target).Commands.AddRange(commands);
            SpellCommands.AddRange(commands);
        }

        List<ICommand> GetSpellAbilityCommands(List<Ability> abilities, IHasTokenSystem target)
        {
            List<ICommand> commands = new List<ICommand>();
            foreach (Ability ability in abilities)
            {
                // The owner is the source of every ability, whatever the target is. Null or empty
                // results are skipped.
                List<ICommand> abilityCommands = ability.GetCommands(Owner, target);
                if (!abilityCommands.IsNullOrEmpty())
                    commands.AddRange(abilityCommands);
            }
            return commands;
        }

        public override bool CanExecute()
        {
            // A spell with no targets never runs, because Execute always reads Targets[0].
            if (Targets.IsNullOrEmpty())
            {
                return false;
            }

            // The caster must be able to attack, and the completeness of its own spell or attack
            // decides. An owner that is neither Mage nor EncounterEntity is rejected.
            if (Owner.CanAttack())
            {
                if (Mage != null)
                {
                    return Mage.SpellScheme.Value.IsComplete.Value;

                }
                else if (EncounterEntity != null)
                {
                    return EncounterEntity.Attack.Value.IsComplete.Value;
                }
            }

            return false;
        }

        public Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }
    }

    /// <summary>
    /// Resolves a spell that missed: no abilities are built, and the caster's attack or scheme is
    /// wound down as after a cast.
    /// </summary>
    public class MissSpellCommand : IPlayerCommand
    {
        public PlaySpellData PlaySpellData;

        public SpellType SpellType => PlaySpellData.Spell;
        public List<BaseEntity> Targets => PlaySpellData.Targets;

        public BaseEntity Owner => PlaySpellData.Owner;

        public object Source;

        public override string ToString()
        {
            return $"{Owner} plays {SpellType} onto {Targets.ElementsToString()} and MISSED";
        }
        CardBattleState battleState { get => CardBattleState.instance; }
        public Mage Mage => PlaySpellData.Mage;
        public EncounterEntity EncounterEntity => PlaySpellData.EncounterEntity;
        public List<ICommand> SpellCommands = new List<ICommand>();
        public MissSpellCommand(PlaySpellData data, object source)
        {
            PlaySpellData = data;
            Source = source;
        }

        public override void Execute()
        {
            // Clears the pending attack of an encounter entity but leaves its target subscription
            // in place.
            if (EncounterEntity != null)
            {
                EncounterEntity.Attack.Value = null;
            }

            if (Mage != null)
            {
                battleState.SpellsPlayed.Value++;
                this.Append(new DiscardSpellCommand(Mage, false));

            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public Player GetPlayer()
        {
            return SM.GameLogic.Player;
        }
    }

    /// <summary>
    /// Starts an encounter entity's attack by appending target selection for its attack data.
    /// </summary>
    public class PrepareAttackCommand : ICommand
    {
        public EncounterEntity Owner;

        public override string ToString()
        {
            return $"{Owner} prepares {Owner.Attack}";
        }

        public PrepareAttackCommand(EncounterEntity owner)
        {
            Owner = owner;
        }

        public override void Execute()
        {
            this.Append(new ChooseTargetCommand(Owner.AttackData));
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    /// <summary>
    /// Advances an encounter entity's attack preparation by one step and readies the attack once
    /// preparation is complete.
    /// </summary>
    public class ProgressAttackCommand : ICommand
    {
        public EncounterEntity Owner;

        public override string ToString()
        {
            return $"{Owner} progresses {Owner.Attack}";
        }

        public ProgressAttackCommand(EncounterEntity owner)
        {
            Owner = owner;
        }

        public override void Execute()
        {
            // Preparation time grows only while the attack is incomplete, so a finished attack is
            // never pushed past completion.
            if (!Owner.Attack.Value.IsComplete.Value)
            {
                Owner.Attack.Value.CurrentPreparationTime.Value++;
            }

            // Completeness is checked again after the increment, so the step that finishes
            // preparation also appends GetAttackReadyCommand. For example, one step short plus
            // this increment completes the attack in the same Execute. An attack that was already
            // complete also appends it.
            if (Owner.Attack.Value.IsComplete.Value)
            {
                this.Append(new GetAttackReadyCommand(Owner));
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
