/*
 * Tracks the traits a Character carries, with per-trait turn timers and a list of condition
 * immunities, and turns trait changes into effects on the owner: modifiers, stat changes, portrait
 * face changes and queued game commands. AddTrait, RemoveTrait and NewTurn are the gameplay path;
 * NewTurn counts timers down and hands expired ones to CheckTimer, which queues progression,
 * poison ticks or healing through SM.GameLogic. AilmentsCount is shared state kept in step by
 * Init, CheckAilments and RemoveTrait, and it drives the death check. The rest of the class moves
 * the three lists through several formats: cloning, dictionary packing, plain and field-tagged
 * binary, a line-item file format, and a text format with mod overlays, each sharing static
 * objects by ID and repeated objects by hash or index. Owner is carried by none of these, so Init
 * must run after construction or loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sirenix.OdinInspector;
using Cards;
using VALSAFEN;
using static LogicEngine.GameData;
using System.IO;
using Vectrosity;
using DG.Tweening;

namespace LogicEngine
{
    public class TraitSystem : IPackable, IClonable
    {
        /// <summary>
        /// Active traits in the order they were added. The same Trait may appear several times, one
        /// entry per stack, and RemoveTrait drops only the first matching entry per call.
        /// </summary>
        [FieldAddr(10863, "0FA1FCAA710A4EBF"), CGenerate("clList<Trait>")]
        public clList<Trait> Traits = new clList<Trait>();
        /// <summary>
        /// One timer per timed application. A trait added twice with a positive duration gets two
        /// entries, and FindTraitTimer always returns the first entry for a trait.
        /// </summary>
        [FieldAddr(10864, "7714BCA67501794D"), CGenerate("List<TraitDuration>")]
        public List<TraitDuration> TraitTimers = new List<TraitDuration>();
        /// <summary>
        /// Condition token types held by this system; they are copied, packed and serialized along
        /// with the other two lists.
        /// </summary>
        [FieldAddr(10865, "7E23499EB0022D04"), CGenerate("List<ConditionTokenType>")]
        public List<ConditionTokenType> Immunities = new List<ConditionTokenType>();

        /// <summary>
        /// Character that receives modifiers, stat changes, face changes and commands. It is set
        /// only by Init and is not carried by CopyFrom, the copy constructor or any serializer.
        /// </summary>
        public Character Owner;
        /// <summary>
        /// Number of ailment entries in Traits, counting each stack, which CheckAilments compares
        /// against the difficulty's MAX_AILMENTS value. It is not serialized, so Init rebuilds it
        /// from the loaded list.
        /// </summary>
        public int AilmentsCount;

        /// <summary>
        /// Hook run by the parameterless constructor for each new instance, which includes the
        /// objects the deserializers create; the copy constructor does not raise it.
        /// </summary>
        public static Action<TraitSystem> OnObjectCreated;

        /// <summary>
        /// Pack_ID and Pack_Num record the last Pack pass that wrote this object and its index in
        /// that pass's list. A second visit in the same pass therefore emits a back-reference
        /// instead of a second copy.
        /// </summary>
        public int Pack_Num;
        public long Pack_ID;
        public TraitSystem PrototypeObject;
        /// <summary>
        /// Static object ID, exposed as Static_ObjectID. When it is non-zero and registered in
        /// ClassCreator.StaticObjects, Pack writes only this ID. Deserialize sets it when loading
        /// with isStatic.
        /// </summary>
        public long TraitSystem_ObjectID;

        /// <summary>
        /// Version-safe field readers, filled once by the static constructor. Each field is
        /// registered under two keys, a hash of its name and type and a hash of a number pair, so a
        /// stored field matches if either key is known.
        /// </summary>
        private static Dictionary<string, DReadTraitSystemField> ReadField;
        /// <summary>
        /// Backing value for HashID. The parameterless constructor sets it from
        /// ClassCreator.NewHash; the copy constructor leaves it at zero.
        /// </summary>
        private int hashID;

        private delegate void DReadTraitSystemField(GBufferReader br, TraitSystem obj);

        /// <summary>
        /// Binds the owner and rebuilds AilmentsCount from the current list, dropping null entries
        /// along the way. The count is added to rather than reset, so it is expected to be zero on
        /// entry, as on a freshly constructed object.
        /// </summary>
        public void Init(Character owner)
        {
            Owner = owner;
            // The walk runs from the end so that RemoveAt does not shift entries still to be
            // visited. Example: [ailment, null, plain trait] becomes [ailment, plain trait], and
            // AilmentsCount rises by one.
            for (int i = Traits.Count - 1; i >= 0; i--)
            {
                Trait trait = Traits[i];
                if (trait == null)
                {
                    Traits.RemoveAt(i);
                }
                else if (trait.IsAilment)
                {
                    AilmentsCount++;
                }
            }
        }

        /// <summary>
        /// Applies the modifiers of each non-null trait to Owner, with the trait as the source.
        /// Nothing is removed first.
        /// </summary>
        public void UpdateModifiers()
        {
            foreach (Trait trait in Traits.Where(trait => trait != null))
            {
                Owner.AddModifiers(trait.Modifiers, trait);
            }
        }

        /// <summary>
        /// Add trait to character
        /// </summary>
        /// <param name="trait">Trait</param>
        /// <param name="duration">How many turns this trait will be applied</param>
        /// <returns>Trait if trait is added, Null if trait reach max stack</returns>
        public Trait AddTrait(Trait trait, int duration = 0)
        {
            // A zero duration means the trait's default. A negative value passes through unchanged
            // and, like a default of zero or less, adds no timer further down.
            if (duration == 0)
            {
                duration = trait.DefaultDuration;
            }

            // Handles the ailment count, the mood penalty and the death check for ailments, and
            // does nothing for other traits.
            CheckAilments(trait);

            // Contains and Count use the list's equality, so stacks are counted per matching
            // entry. Example: with MaxStacks 2 and two entries already present, the call returns
            // null; MaxStacks 0 means no stack limit.
            if (Traits.Contains(trait))
            {
                if (trait.MaxStacks > 0 && Traits.Count(x => x == trait) >= trait.MaxStacks)
                {
                    return null;
                }

                // On a repeat application, the first existing timer for this trait is extended by
                // the new duration and checked at once. A separate timer entry for this
                // application is still added further down.
                if (duration > 0)
                {
                    ChangeDuration(trait, duration);
                }
            }

            //Check face change
            foreach (var faceChange in trait.FaceChange)
            {
                // Each face change is appended and the portrait is regenerated right after it, so
                // a trait with two face changes rebuilds the portrait twice.
                Owner.Face.FaceChanges.Add(faceChange);
                VALSAFEN.Portraits.PortraitGenerator.CreatePortrait(Owner, null);
            }

            //Run ability here
            List<ICommand> cmds = new List<ICommand>();
            // Ability commands are gathered with the trait as source and Owner as target, then
            // handed to SM.GameLogic in one batch. This happens before the trait is in the list
            // and before its modifiers apply.
            foreach (Ability ability in trait.Abilities)
            {
                cmds.AddRange(ability.GetCommands(trait, Owner, null, null));
            }

            if (cmds.Count > 0)
            {
                SM.GameLogic.AddCommands(cmds);
            }
            // The trait is added even when already present, which is what makes stacking possible.
            // Owner then gets this entry's modifiers.
            Traits.Add(trait);
            Owner.AddModifiers(trait.Modifiers, trait);

            // A stat modifier is registered only when the trait lists stat changes; RemoveTrait
            // applies the same test when taking it off.
            if (trait.ChangeStat.Count > 0)
            {
                Owner.StatSystem.AddStatModifier(trait);
            }

            // Only positive durations are timed. A trait without one stays until it is removed
            // some other way.
            if (duration > 0)
            {
                TraitTimers.Add(new TraitDuration { Trait = trait, Duration = duration });
            }

            return trait;
        }

        /// <summary>
        /// For ailments, raises AilmentsCount and queues a mood change of
        /// CONST.AILMENT_MOOD_PENALTY multiplied by the Value of every GainAilment modifier check
        /// on Owner. Example: two such modifiers with values 2 and 3 make the penalty six times the
        /// base. Traits that are not ailments are ignored.
        /// </summary>
        void CheckAilments(Trait trait)
        {
            if (trait.IsAilment)
            {
                AilmentsCount++;

                var penalty = CONST.AILMENT_MOOD_PENALTY;
                foreach (ModifierContainer modContainer in GameUtils.FilterModifiers(Owner, eModifierCondition.ModifierCheck, ModifierChecks_Obj.GainAilment))
                {
                    penalty *= modContainer.Modifier.Value;
                }
                // The trait is passed as the cause of the mood change, so the command can point
                // back to it.
                SM.GameLogic.AddCommand(new ChangeMoodCommand(Owner, penalty, trait));

                // Death is checked only when a game exists. Once the count reaches the
                // difficulty's MAX_AILMENTS value, a death command is placed first in the command
                // queue. Example: with a maximum of 3, adding the third ailment queues it, and so
                // does every later ailment while the count stays at or above 3.
                if (SM.Game != null && AilmentsCount >= SM.Game.GameSettings.GetDifficultyModifier(Dictionary.Tags_Obj.MAX_AILMENTS))
                {
                    // During an encounter the death goes through the card battle's mage for Owner
                    // and is marked Destroyed; outside an encounter a plain character death is
                    // queued. Either way the trait is recorded as the cause.
                    if (SM.GameLogic.IsEncounter())
                    {
                        SM.GameLogic.AddCommandFirst(new EncounterDeathCommand(CardBattleState.instance.GetMage(Owner), DeathTypes_Obj.Destroyed, trait));
                    }
                    else
                    {
                        SM.GameLogic.AddCommandFirst(new CharacterDeathCommand(Owner, trait));
                    }
                }
            }
        }

        /// <summary>
        /// Remove trait from character, and remove all its modifier.
        /// </summary>
        /// <param name="trait">Trait</param>
        public void RemoveTrait(Trait trait)
        {
            if (trait == null)
            {
                return;
            }

            // Each removal takes off one ailment, matching the one CheckAilments added for each
            // stack.
            if (trait.IsAilment)
            {
                AilmentsCount--;
            }

            // List Remove takes out only the first matching entry, so each call removes one stack.
            Traits.Remove(trait);

            // Takes off the trait's own modifier list, the same list AddTrait applied for it.
            Owner.RemoveModifiers(trait.Modifiers);

            if (trait.ChangeStat.Count > 0)
            {
                Owner.StatSystem.RemoveStatModifier(trait);
            }

            // Undoes the face changes AddTrait appended, regenerating the portrait after each one.
            foreach (var faceChange in trait.FaceChange)
            {
                Owner.Face.FaceChanges.Remove(faceChange);
                VALSAFEN.Portraits.PortraitGenerator.CreatePortrait(Owner, null);
            }

            List<ICommand> cmds = new List<ICommand>();
            // Revert commands are built per ability with Owner as target and queued as one batch,
            // mirroring the commands AddTrait queued.
            foreach (Ability ability in trait.Abilities)
            {
                cmds.AddRange(AbilityLogic.GetRevertCommands(new AbilityData() { Ability = ability, Target = Owner }));
            }

            if (cmds.Count > 0)
            {
                SM.GameLogic.AddCommands(cmds);
            }

            // Only the first timer for this trait is dropped. When several timed stacks exist, the
            // others stay in TraitTimers.
            var traitTimer = FindTraitTimer(trait);
            if (traitTimer != null)
            {
                TraitTimers.Remove(traitTimer);
            }
        }

        /// <summary>
        /// Does not change the list directly. It queues a step back along the trait's progression
        /// when TraitExtensions says the trait can regress, and a full removal otherwise. source is
        /// passed into the queued command so the cause of the heal travels with it.
        /// </summary>
        public void HealTrait(Trait trait, object source = null)
        {
            if (TraitExtensions.CanRegress(trait))
            {
                SM.GameLogic.AddCommand(new ProgressionTraitCommand(source, Owner, trait, TraitExtensions.GetRegression(trait)));
            }
            else
            {
                SM.GameLogic.AddCommand(new RemoveTraitCommand(Owner, trait, source));
            }
        }

        /// <summary>
        /// Returns the first timer whose Trait equals the given trait, or null when the trait is
        /// not timed.
        /// </summary>
        public TraitDuration FindTraitTimer(Trait trait)
        {
            return TraitTimers.FirstOrDefault(timer => timer.Trait == trait);
        }

        /// <summary>
        /// Adds duration to the trait's first timer, so a negative value shortens it. The immediate
        /// CheckTimer makes a timer pushed to zero or below act now rather than at the next
        /// NewTurn. Example: 2 turns left plus -2 gives 0 and fires at once. Untimed traits are
        /// left alone.
        /// </summary>
        public void ChangeDuration(Trait trait, int duration)
        {
            TraitDuration traitTimer = FindTraitTimer(trait);
            if (traitTimer != null)
            {
                traitTimer.Duration += duration;
                CheckTimer(traitTimer);
            }
        }

        /// <summary>
        /// Per-turn tick: counts every timer down by one and checks it, then rolls the random
        /// effects of disease and injury traits.
        /// </summary>
        public void NewTurn()
        {
            // Walks the timers from the end, so if checking a timer leads to its removal, the
            // entries still to visit keep their indexes. Example: a timer at 1 drops to 0 and is
            // handled in this same turn.
            for (int i = TraitTimers.Count - 1; i >= 0; i--)
            {
                TraitTimers[i].Duration--;
                CheckTimer(TraitTimers[i]);
            }

            foreach (var trait in Traits)
            {
                switch (trait)
                {
                    // The when clause rolls CONST.INFECTION_PROPAGATE once per disease entry each
                    // turn. On success, a random member of Owner's party is the target.
                    case DiseaseTrait _ when DM.RollChance(CONST.INFECTION_PROPAGATE):
                        var target = Owner.Party.Members.PickRandom();
                        // The rate starts at 1 and is multiplied by the Value of each
                        // InfectionPropagation modifier on the target. Example: two modifiers of 2
                        // give 4. A target that is not IHasModifiers keeps rate 1, and one that is
                        // not IHasTokenSystem reaches the command as null.
                        int propagationRate = 1;
                        if (target is IHasModifiers hasModifiers)
                        {
                            foreach (var modContainer in GameUtils.FilterModifiers(hasModifiers, eModifierCondition.ModifierCheck, ModifierChecks_Obj.InfectionPropagation))
                            {
                                propagationRate *= modContainer.Modifier.Value;
                            }
                        }
                        SM.GameLogic.AddCommand(new PropagateTokenCommand(Owner, ConditionTokens_Obj.Infection, target as IHasTokenSystem, propagationRate));
                        break;
                    // Injuries roll CONST.INJURY_PROPAGATE every turn. On success Owner gets a
                    // fixed CONST.INJURY_MOOD_PENALTY mood change, with the trait as the cause.
                    case InjuryTrait _:
                        if (DM.RollChance(CONST.INJURY_PROPAGATE))
                        {
                            SM.GameLogic.AddCommand(new ChangeMoodCommand(Owner, CONST.INJURY_MOOD_PENALTY, trait));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Acts only on timers at zero or below, and never removes the timer itself. A disease that
        /// can progress queues its next stage with the timer as source. A poison queues its
        /// modifiers' commands and restarts its countdown. Anything else, including a disease that
        /// cannot progress, goes to HealTrait.
        /// </summary>
        void CheckTimer(TraitDuration timer)
        {
            if (timer.Duration <= 0)
            {
                if (timer.Trait is DiseaseTrait disease && disease.CanProgress())
                {
                    SM.GameLogic.AddCommand(new ProgressionTraitCommand(timer, Owner, disease, disease.GetProgression()));
                }
                else if (timer.Trait is PoisonTrait poison)
                {
                    foreach (var modifier in poison.Modifiers)
                    {
                        // Poison ticks each time its countdown runs out and then restarts from
                        // DefaultDuration. Example: DefaultDuration 3 ticks every third NewTurn
                        // and never ends by timer. A DefaultDuration of zero or less ticks every
                        // turn.
                        SM.GameLogic.AddCommands(modifier.CreateCommands(Owner));
                    }

                    //Reset duration
                    timer.Duration = poison.DefaultDuration;
                }
                else
                {
                    // HealTrait queues the regression or removal instead of acting at once.
                    HealTrait(timer.Trait);
                }
            }
        }

        /// <summary>
        /// Returns a new list of every ailment entry, stacks included; Traits itself is unchanged.
        /// </summary>
        public List<Trait> GetAilments()
        {
            return Traits.FindAll(trait => trait.IsAilment);
        }

        public bool HasTrait(Trait trait)
        {
            return Traits.Contains(trait);
        }

        /// <summary>
        /// Removes ailment entries directly through RemoveTrait instead of queuing through
        /// HealTrait. Modifiers, timers and AilmentsCount therefore update at once, and ailments
        /// that could regress are removed outright instead of stepping back.
        /// </summary>
        public void HealAilments()
        {
            for (var i = Traits.Count - 1; i >= 0; i--)
            {
                if (Traits[i].IsAilment)
                {
                    RemoveTrait(Traits[i]);
                }
            }
        }

        public string EditorObjectName { get; set; }

        /// <summary>
        /// Exposes TraitSystem_ObjectID under the name the serializers check on every object.
        /// </summary>
        public long Static_ObjectID
        {
            get { return TraitSystem_ObjectID; }
        }

        /// <summary>
        /// Builds ReadField once for the type. Each reader treats a count of -1 as a null list.
        /// Otherwise each element is -1 for null, -2 followed by a static ID, an ID already read
        /// earlier in this stream, or a new ID followed by the object's type name and body.
        /// </summary>
        static TraitSystem()
        {
            ReadField = new Dictionary<string, DReadTraitSystemField>();
            // Both keys map to the same reader. DeserializeFieldVersionSafe tries the two stored
            // key strings in turn, so either one finds it.
            ReadField[Utils.GetHash("Traits", "clList<Trait>")] = ReadField[Utils.GetHash(1126459190790475455L, 1126457751758280828L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Traits = null;
                    return;
                }
                obj.Traits = new clList<Trait>();
                for (int i = 0; i < count; i++)
                {
                    int id = br.ReadInt32();
                    if (id == -1)
                    {
                        obj.Traits.Add(null);
                    }
                    else if (id == -2)
                    {
                        // A static ID that is zero or not registered yields a null entry, and
                        // nothing more is read for it.
                        long staticID = br.ReadInt64();
                        if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            obj.Traits.Add((Trait)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            obj.Traits.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        // An ID already seen in this stream returns the shared instance, so an
                        // object referenced twice is rebuilt only once.
                        obj.Traits.Add((Trait)br.GetReadObject(id));
                    }
                    else
                    {
                        // A new object is created from its stored type name and registered under
                        // its ID before its body is read, so a reference back to it from inside
                        // that body resolves to the same instance. If ClassCreator.Create gives no
                        // Trait, a null entry is added.
                        Trait trait = ClassCreator.Create(br.ReadString()) as Trait;
                        if (trait != null)
                        {
                            br.AddToReadObject(id, trait);
                            trait.DeserializeBinVersionSafe(br);
                        }
                        obj.Traits.Add(trait);
                    }
                }
            };
            // Same element encoding as Traits, applied to TraitTimers.
            ReadField[Utils.GetHash("TraitTimers", "List<TraitDuration>")] = ReadField[Utils.GetHash(8580690613161261389L, 6779241945484057218L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1)
                {
                    obj.TraitTimers = null;
                    return;
                }
                obj.TraitTimers = new List<TraitDuration>();
                for (int i = 0; i < count; i++)
                {
                    int id = br.ReadInt32();
                    if (id == -1)
                    {
                        obj.TraitTimers.Add(null);
                    }
                    else if (id == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            obj.TraitTimers.Add((TraitDuration)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            obj.TraitTimers.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        obj.TraitTimers.Add((TraitDuration)br.GetReadObject(id));
                    }
                    else
                    {
                        TraitDuration timer = ClassCreator.Create(br.ReadString()) as TraitDuration;
                        if (timer != null)
                        {
                            br.AddToReadObject(id, timer);
                            timer.DeserializeBinVersionSafe(br);
                        }
                        obj.TraitTimers.Add(timer);
                    }
                }
            };
            // Same element encoding again, applied to Immunities.
            ReadField[Utils.GetHash("Immunities", "List<ConditionTokenType>")] = ReadField[Utils.GetHash(9089189418870385924L, 6304981671079182696L)] = (br, obj) =>
            {
                int count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Immunities = null;
                    return;
                }
                obj.Immunities = new List<ConditionTokenType>();
                for (int i = 0; i < count; i++)
                {
                    int id = br.ReadInt32();
                    if (id == -1)
                    {
                        obj.Immunities.Add(null);
                    }
                    else if (id == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            obj.Immunities.Add((ConditionTokenType)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            obj.Immunities.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        obj.Immunities.Add((ConditionTokenType)br.GetReadObject(id));
                    }
                    else
                    {
                        ConditionTokenType immunity = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                        if (immunity != null)
                        {
                            br.AddToReadObject(id, immunity);
                            immunity.DeserializeBinVersionSafe(br);
                        }
                        obj.Immunities.Add(immunity);
                    }
                }
            };
        }

        /// <summary>
        /// Identity the binary writers use to tag objects. A zero value, as the copy constructor
        /// leaves, is replaced by a fresh ClassCreator.NewHash on first read, and the value stays
        /// the same after that.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                {
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }

        /// <summary>
        /// Gives each new instance its hash and reports it to OnObjectCreated when a handler is
        /// set.
        /// </summary>
        public TraitSystem()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~TraitSystem()
        {
        }

        /// <summary>
        /// Shallow copy: the three list references are taken over, so this object and obj share the
        /// same lists afterwards, and a change made through one shows in the other. Owner,
        /// AilmentsCount and the IDs are not touched. A null obj changes nothing.
        /// </summary>
        public void CopyFrom(TraitSystem obj)
        {
            if (obj == null)
            {
                return;
            }
            Traits = obj.Traits;
            TraitTimers = obj.TraitTimers;
            Immunities = obj.Immunities;
        }

        /// <summary>
        /// Deep copy of the three lists, used by Clone. Entries registered in
        /// ClassCreator.StaticObjects are shared, others are copied through their own copy
        /// constructors, nulls stay null, and a null list stays null. It does not chain to the
        /// parameterless constructor, so hashID starts at zero and OnObjectCreated is not raised. A
        /// null obj leaves the empty lists from the field initializers.
        /// </summary>
        public TraitSystem(TraitSystem obj)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.Traits != null)
            {
                Traits = new clList<Trait>();
                for (int i = 0; i < obj.Traits.Count; i++)
                {
                    if (obj.Traits[i] != null)
                    {
                        // Static entries are shared definitions looked up by ID, so they are
                        // reused, not duplicated.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Traits[i].Static_ObjectID))
                        {
                            Traits.Add(obj.Traits[i]);
                        }
                        else
                        {
                            Traits.Add(new Trait(obj.Traits[i]));
                        }
                    }
                    else
                    {
                        Traits.Add(null);
                    }
                }
            }
            else
            {
                Traits = null;
            }

            if (obj.TraitTimers != null)
            {
                TraitTimers = new List<TraitDuration>();
                for (int i = 0; i < obj.TraitTimers.Count; i++)
                {
                    if (obj.TraitTimers[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.TraitTimers[i].Static_ObjectID))
                        {
                            TraitTimers.Add(obj.TraitTimers[i]);
                        }
                        else
                        {
                            TraitTimers.Add(new TraitDuration(obj.TraitTimers[i]));
                        }
                    }
                    else
                    {
                        TraitTimers.Add(null);
                    }
                }
            }
            else
            {
                TraitTimers = null;
            }

            if (obj.Immunities != null)
            {
                Immunities = new List<ConditionTokenType>();
                for (int i = 0; i < obj.Immunities.Count; i++)
                {
                    if (obj.Immunities[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Immunities[i].Static_ObjectID))
                        {
                            Immunities.Add(obj.Immunities[i]);
                        }
                        else
                        {
                            Immunities.Add(new ConditionTokenType(obj.Immunities[i]));
                        }
                    }
                    else
                    {
                        Immunities.Add(null);
                    }
                }
            }
            else
            {
                Immunities = null;
            }
        }

        /// <summary>
        /// Empties each list in place, so any object sharing these lists through CopyFrom sees the
        /// change. Null lists stay null.
        /// </summary>
        public void Clear()
        {
            if (Traits != null)
            {
                Traits.Clear();
            }
            if (TraitTimers != null)
            {
                TraitTimers.Clear();
            }
            if (Immunities != null)
            {
                Immunities.Clear();
            }
        }

        /// <summary>
        /// Both clone methods use the copy constructor; CloneObject returns the copy typed as
        /// object.
        /// </summary>
        public TraitSystem Clone()
        {
            return new TraitSystem(this);
        }

        public object CloneObject()
        {
            return new TraitSystem(this);
        }

        /// <summary>
        /// Starts a fresh pack pass under a new pack ID and returns the list of dictionaries it
        /// fills. This object is added before any of its children.
        /// </summary>
        public List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
            long packID = ClassCreator.NewPackID();
            Pack(packList, packID);
            return packList;
        }

        /// <summary>
        /// Returns a reference string made of the type name, '#', and a number. A registered static
        /// object gives its static ID and adds no dictionary. An object already packed in this pass
        /// gives its earlier Pack_Num. Otherwise a new dictionary is added and its index returned.
        /// Example: a fresh object placed at index 4 returns "TraitSystem#4", and a later visit in
        /// the same pass returns the same string.
        /// </summary>
        public object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string typeName = GetType().Name;
            if (Static_ObjectID != 0L && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return typeName + "#" + Static_ObjectID;
            }
            if (Pack_ID == packID)
            {
                return typeName + "#" + Pack_Num;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            int packNum = Global.AddItem(packList, data);
            // The stamp is set before the children are packed, so a child that refers back here
            // gets the back-reference instead of recursing.
            Pack_ID = packID;
            Pack_Num = packNum;
            data["Pack_Num"] = packNum;

            // Null lists are left out of the dictionary. UnPack then leaves that field at its
            // initializer's empty list, not null.
            if (Traits != null)
            {
                List<object> packed = new List<object>();
                foreach (Trait trait in Traits)
                {
                    // Each element contributes its own reference string and may add its own
                    // dictionary to packList.
                    packed.Add(trait.Pack(packList, packID));
                }
                data["Traits"] = packed;
            }

            if (TraitTimers != null)
            {
                List<object> packed = new List<object>();
                foreach (TraitDuration timer in TraitTimers)
                {
                    packed.Add(timer.Pack(packList, packID));
                }
                data["TraitTimers"] = packed;
            }

            if (Immunities != null)
            {
                List<object> packed = new List<object>();
                foreach (ConditionTokenType immunity in Immunities)
                {
                    packed.Add(immunity.Pack(packList, packID));
                }
                data["Immunities"] = packed;
            }

            return typeName + "#" + packNum;
        }

        /// <summary>
        /// Rebuilds the root from index 0 with a fresh table of rebuilt objects. A null or empty
        /// list, or a null first entry, gives null.
        /// </summary>
        public static TraitSystem UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                Dictionary<int, object> objList = new Dictionary<int, object>();
                return (TraitSystem)UnPack(packList, 0L, objList);
            }
            return null;
        }

        /// <summary>
        /// id is either a static ID or an index into packList; any bit set in the upper 32 bits
        /// marks a static ID. Example: 3 reads packList[3], while 1L &lt;&lt; 32 is looked up in
        /// StaticObjects. An unknown static ID or an index past the end returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if (id >> 32 != 0L)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                int index = (int)id;
                object value;
                if (objList.TryGetValue(index, out value))
                {
                    // An index already rebuilt in this call tree returns the same instance, so
                    // shared objects stay shared.
                    return value;
                }
                if (index < packList.Count)
                {
                    Dictionary<string, object> data = packList[index];
                    TraitSystem result = new TraitSystem();
                    // The result is recorded before its fields are read, so references back to it
                    // resolve to this instance.
                    objList[index] = result;

                    if (data.TryGetValue("Pack_Num", out value))
                    {
                        // Pack_Num is restored but Pack_ID is not, so the next Pack pass treats
                        // this object as not yet packed.
                        result.Pack_Num = Convert.ToInt32(value);
                    }

                    if (data.TryGetValue("Traits", out value))
                    {
                        // Each element is a reference string from Pack, resolved by
                        // ClassCreator.UnPack against the same table.
                        List<object> items = (List<object>)value;
                        result.Traits = new clList<Trait>(items.Count);
                        foreach (object item in items)
                        {
                            result.Traits.Add((Trait)ClassCreator.UnPack(item, packList, objList));
                        }
                    }

                    if (data.TryGetValue("TraitTimers", out value))
                    {
                        List<object> items = (List<object>)value;
                        result.TraitTimers = new List<TraitDuration>(items.Count);
                        foreach (object item in items)
                        {
                            result.TraitTimers.Add((TraitDuration)ClassCreator.UnPack(item, packList, objList));
                        }
                    }

                    if (data.TryGetValue("Immunities", out value))
                    {
                        List<object> items = (List<object>)value;
                        result.Immunities = new List<ConditionTokenType>(items.Count);
                        foreach (object item in items)
                        {
                            result.Immunities.Add((ConditionTokenType)ClassCreator.UnPack(item, packList, objList));
                        }
                    }

                    return result;
                }
            }
            return null;
        }

        public void SerializeToBinFile(string fileName)
        {
            // Missing files are not handled here, and the write replaces any existing file.
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public byte[] SerializeBin()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return writer.ToArray();
            }
        }

        public byte[] SerializeBinZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBin(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Writes the type name, then Traits, TraitTimers and Immunities in that fixed order with
        /// no field tags. A null list is -1; otherwise the count follows, then per element -1 for
        /// null, -2 and the static ID for a static object, or the object's HashID, with its body
        /// written only the first time that hash appears in this buffer.
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
            // Containers read this name through ClassCreator.Create before calling DeserializeBin,
            // as the element readers in this class do.
            bw.Write("TraitSystem");

            if (Traits == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Traits.Count);
                for (int i = 0; i < Traits.Count; i++)
                {
                    if (Traits[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Traits[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Traits[i].Static_ObjectID);
                    }
                    else
                    {
                        // Writing the hash before the ContainSavedObject check gives every
                        // reference the same shape, so the reader sees either a known ID or a new
                        // ID followed by a type name and body.
                        int hash = Traits[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Traits[i].SerializeBin(bw);
                        }
                    }
                }
            }

            if (TraitTimers == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(TraitTimers.Count);
                for (int i = 0; i < TraitTimers.Count; i++)
                {
                    if (TraitTimers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (TraitTimers[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(TraitTimers[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = TraitTimers[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            TraitTimers[i].SerializeBin(bw);
                        }
                    }
                }
            }

            // Immunities is the last field, so a null list ends the record here.
            if (Immunities == null)
            {
                bw.Write(-1);
                return;
            }

            bw.Write(Immunities.Count);
            for (int i = 0; i < Immunities.Count; i++)
            {
                if (Immunities[i] == null)
                {
                    bw.Write(-1);
                }
                else if (Immunities[i].Static_ObjectID != 0L)
                {
                    bw.Write(-2);
                    bw.Write(Immunities[i].Static_ObjectID);
                }
                else
                {
                    int hash = Immunities[i].HashID;
                    bw.Write(hash);
                    if (!bw.ContainSavedObject(hash))
                    {
                        bw.AddToSaveObject(hash);
                        Immunities[i].SerializeBin(bw);
                    }
                }
            }
        }

        public void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return writer.ToArray();
            }
        }

        public byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter writer = new GBufferWriter())
            {
                SerializeBinVersionSafe(writer);
                return Utils.CompressData(writer.ToArray());
            }
        }

        /// <summary>
        /// Tagged form of SerializeBin. It writes the type name, a field count of 3, and then per
        /// field two key strings, an int end position and the same list encoding as the plain form,
        /// with nested objects also in tagged form. The end position lets a reader that knows
        /// neither key jump past the field.
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            bw.Write("TraitSystem");
            // Must match the number of field blocks written below, because
            // DeserializeBinVersionSafe reads exactly this many.
            bw.Write(3);

            // The two key strings are written in the order DeserializeFieldVersionSafe tries them.
            bw.Write(Utils.GetHash(1126459190790475455L, 1126457751758280828L));
            bw.Write(Utils.GetHash("Traits", "clList<Trait>"));
            // A placeholder is written at the field's start and overwritten once the field ends.
            // Example: with the placeholder at 40 and the field ending at 120, the value 120 is
            // written at 40 and writing resumes at 120.
            int startPosition = bw.Position;
            bw.Write(startPosition);
            if (Traits == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Traits.Count);
                for (int i = 0; i < Traits.Count; i++)
                {
                    if (Traits[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Traits[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Traits[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Traits[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Traits[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            int endPosition = bw.Position;
            bw.Position = startPosition;
            bw.Write(endPosition);
            bw.Position = endPosition;

            bw.Write(Utils.GetHash(8580690613161261389L, 6779241945484057218L));
            bw.Write(Utils.GetHash("TraitTimers", "List<TraitDuration>"));
            startPosition = bw.Position;
            bw.Write(startPosition);
            if (TraitTimers == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(TraitTimers.Count);
                for (int i = 0; i < TraitTimers.Count; i++)
                {
                    if (TraitTimers[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (TraitTimers[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(TraitTimers[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = TraitTimers[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            TraitTimers[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            endPosition = bw.Position;
            bw.Position = startPosition;
            bw.Write(endPosition);
            bw.Position = endPosition;

            bw.Write(Utils.GetHash(9089189418870385924L, 6304981671079182696L));
            bw.Write(Utils.GetHash("Immunities", "List<ConditionTokenType>"));
            startPosition = bw.Position;
            bw.Write(startPosition);
            if (Immunities == null)
            {
                bw.Write(-1);
            }
            else
            {
                bw.Write(Immunities.Count);
                for (int i = 0; i < Immunities.Count; i++)
                {
                    if (Immunities[i] == null)
                    {
                        bw.Write(-1);
                    }
                    else if (Immunities[i].Static_ObjectID != 0L)
                    {
                        bw.Write(-2);
                        bw.Write(Immunities[i].Static_ObjectID);
                    }
                    else
                    {
                        int hash = Immunities[i].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Immunities[i].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }
            endPosition = bw.Position;
            bw.Position = startPosition;
            bw.Write(endPosition);
            bw.Position = endPosition;
        }

        /// <summary>
        /// A missing file is ignored and leaves the object unchanged; the same holds for the other
        /// file readers below.
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeBin(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                DeserializeBin(reader);
            }
        }

        public void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBin(reader);
            }
        }

        /// <summary>
        /// Expects the stream at the first list count, just after the type name, and reads the
        /// three lists in the order SerializeBin wrote them. A count of -1 sets a list to null.
        /// Elements decode as in ReadField, except that nested objects use plain DeserializeBin.
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            int id;
            int count = br.ReadInt32();
            if (count == -1)
            {
                Traits = null;
            }
            else
            {
                Traits = new clList<Trait>();
                for (int i = 0; i < count; i++)
                {
                    id = br.ReadInt32();
                    if (id == -1)
                    {
                        Traits.Add(null);
                    }
                    else if (id == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            Traits.Add((Trait)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            Traits.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        Traits.Add((Trait)br.GetReadObject(id));
                    }
                    else
                    {
                        Trait trait = ClassCreator.Create(br.ReadString()) as Trait;
                        if (trait != null)
                        {
                            // Registering under the stored ID before reading the body lets repeats
                            // and back-references inside the body resolve to this one instance.
                            br.AddToReadObject(id, trait);
                            trait.DeserializeBin(br);
                        }
                        Traits.Add(trait);
                    }
                }
            }

            count = br.ReadInt32();
            if (count == -1)
            {
                TraitTimers = null;
            }
            else
            {
                TraitTimers = new List<TraitDuration>();
                for (int i = 0; i < count; i++)
                {
                    id = br.ReadInt32();
                    if (id == -1)
                    {
                        TraitTimers.Add(null);
                    }
                    else if (id == -2)
                    {
                        long staticID = br.ReadInt64();
                        if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                        {
                            TraitTimers.Add((TraitDuration)ClassCreator.StaticObjects[staticID]);
                        }
                        else
                        {
                            TraitTimers.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(id))
                    {
                        TraitTimers.Add((TraitDuration)br.GetReadObject(id));
                    }
                    else
                    {
                        TraitDuration timer = ClassCreator.Create(br.ReadString()) as TraitDuration;
                        if (timer != null)
                        {
                            br.AddToReadObject(id, timer);
                            timer.DeserializeBin(br);
                        }
                        TraitTimers.Add(timer);
                    }
                }
            }

            // Immunities is the last field; a null list returns at once.
            count = br.ReadInt32();
            if (count == -1)
            {
                Immunities = null;
                return;
            }
            Immunities = new List<ConditionTokenType>();
            for (int i = 0; i < count; i++)
            {
                id = br.ReadInt32();
                if (id == -1)
                {
                    Immunities.Add(null);
                }
                else if (id == -2)
                {
                    long staticID = br.ReadInt64();
                    if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                    {
                        Immunities.Add((ConditionTokenType)ClassCreator.StaticObjects[staticID]);
                    }
                    else
                    {
                        Immunities.Add(null);
                    }
                }
                else if (br.ContainReadObject(id))
                {
                    Immunities.Add((ConditionTokenType)br.GetReadObject(id));
                }
                else
                {
                    ConditionTokenType immunity = ClassCreator.Create(br.ReadString()) as ConditionTokenType;
                    if (immunity != null)
                    {
                        br.AddToReadObject(id, immunity);
                        immunity.DeserializeBin(br);
                    }
                    Immunities.Add(immunity);
                }
            }
        }

        /// <summary>
        /// Builds a new instance and fills it with DeserializeBin. Owner is unset and AilmentsCount
        /// is zero, so Init should follow.
        /// </summary>
        public static TraitSystem DeserializeObject(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                return DeserializeObject(reader);
            }
        }

        public static TraitSystem DeserializeObject(GBufferReader br)
        {
            TraitSystem result = new TraitSystem();
            result.DeserializeBin(br);
            return result;
        }

        /// <summary>
        /// Expects the stream just after the type name and reads the field count, then that many
        /// tagged fields in any order. Any exception stops reading, is logged through
        /// Error.AddError and makes the result false; fields read before the failure keep their new
        /// values.
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool success = true;
            try
            {
                int fieldCount = br.ReadInt32();
                for (int i = 0; i < fieldCount; i++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception e)
            {
                success = false;
                Error.AddError(e.Message, "");
            }
            return success;
        }

        /// <summary>
        /// Reads the two key strings and the end position, then uses the reader for the first key,
        /// else the one for the second key, else logs and seeks to the end position to skip the
        /// field. A matched reader does not seek, so it must consume exactly the field's bytes for
        /// the next field to line up.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextPosition = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashID TraitSystem." + hashName + " not found. Try load by hashName...", "");
            if (ReadField.ContainsKey(hashName))
            {
                ReadField[hashName](br, this);
                return;
            }
            Error.AddError("DeserializeBinVersionSafe: HashName TraitSystem." + hashName + " not found. Goto next field.", "");
            br.Position = nextPosition;
        }

        /// <summary>
        /// The success flag from the reader is dropped by this and the other byte and file
        /// wrappers.
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                DeserializeBinVersionSafe(reader);
            }
        }

        public void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(Utils.DecompressData(data), 0))
            {
                DeserializeBinVersionSafe(reader);
            }
        }

        public static TraitSystem DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader reader = new GBufferReader(data, 0))
            {
                return DeserializeObjectVersionSafe(reader);
            }
        }

        /// <summary>
        /// Returns a new instance even when reading failed partway; the failure shows only in the
        /// error log.
        /// </summary>
        public static TraitSystem DeserializeObjectVersionSafe(GBufferReader br)
        {
            TraitSystem result = new TraitSystem();
            result.DeserializeBinVersionSafe(br);
            return result;
        }

        /// <summary>
        /// Sets the progress total for Save by counting the items Save will write. It adds one for
        /// the object's opening item and one for its closing item. Each non-null list adds two for
        /// its header and Count, one per element written as a single item, the element's own size
        /// when it is saved in full, and one for the list's closing item. Example: Traits with one
        /// static entry and one null entry adds 2 + 1 + 1 + 1 = 5.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            if (Traits != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Traits.Count; i++)
                {
                    if (Traits[i] != null)
                    {
                        if (Traits[i].Trait_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Traits[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Traits[i].GetHashCode());
                            Traits[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            if (TraitTimers != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < TraitTimers.Count; i++)
                {
                    if (TraitTimers[i] != null)
                    {
                        if (TraitTimers[i].TraitDuration_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(TraitTimers[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(TraitTimers[i].GetHashCode());
                            TraitTimers[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            if (Immunities != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Immunities.Count; i++)
                {
                    if (Immunities[i] != null)
                    {
                        if (Immunities[i].ConditionTokenType_ObjectID != 0L)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Immunities[i].GetHashCode()))
                        {
                            pc.ObjSet.Add(Immunities[i].GetHashCode());
                            Immunities[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
                pc.IncMax(1);
            }

            pc.MaxValue++;
        }

        /// <summary>
        /// When a tracker is given, fills in its total first. It then builds the whole output in
        /// memory and writes it to fileName in one step. The root is saved under the class name,
        /// with this object's hash code as its identity.
        /// </summary>
        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            byte[] data = null;
            using (FileStringSaver saver = new FileStringSaver(prg))
            {
                Save(saver, "TraitSystem", "74A1FB4CAD099498", ((uint)GetHashCode()).ToString(), "");
                data = saver.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Produces the same items as Save, but the saver is given the file name and no bytes are
        /// written by this method itself.
        /// </summary>
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver saver = new FileStringSaver(fileName, prg))
            {
                Save(saver, "TraitSystem", "74A1FB4CAD099498", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes this object as an 'O' item, then its lists, then a closing 'E'. Each non-null
        /// list is an 'O' header with its field and element class IDs, a 'P' Count, one entry per
        /// element and an 'E' with the field ID. An element is a 'P' with its static ID, a full
        /// nested save the first time its hash code is seen, a 'P' with only its hash after that,
        /// or a 'P' with Value "null".
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // With an objID, the opening item also carries class and field IDs. Nested elements
            // pass an empty objID and get only name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "74A1FB4CAD099498", FieldID = objID, KeyValue = key, Hash = objHash });
            }
            else
            {
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
            }

            // Null lists are left out entirely, so Load keeps whatever the field held before.
            if (Traits != null)
            {
                fs.Write(new FSItem('O') { Name = "Traits", FieldID = "0FA1FCAA710A4EBF", ListType = "List", FieldType = "Class", ClassID = "0FA1FB5B6409987C", Hash = ((uint)Traits.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Traits.Count.ToString() });
                for (int i = 0; i < Traits.Count; i++)
                {
                    string itemName = "Traits[" + i + "]";
                    if (Traits[i] != null)
                    {
                        if (Traits[i].Trait_ObjectID != 0L)
                        {
                            fs.Write(new FSItem('P') { Name = itemName, StaticID = Traits[i].Trait_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(Traits[i].GetHashCode()))
                        {
                            // The hash code is recorded before the nested save, so a reference
                            // back to this element from inside its body is written as a hash-only
                            // item.
                            fs.ObjSet.Add(Traits[i].GetHashCode());
                            Traits[i].Save(fs, itemName, "", ((uint)Traits[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = itemName, Hash = ((uint)Traits[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = itemName, Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Traits", FieldID = "0FA1FCAA710A4EBF" });
            }

            if (TraitTimers != null)
            {
                fs.Write(new FSItem('O') { Name = "TraitTimers", FieldID = "7714BCA67501794D", ListType = "List", FieldType = "Class", ClassID = "5E14B4A1A7015A82", Hash = ((uint)TraitTimers.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = TraitTimers.Count.ToString() });
                for (int i = 0; i < TraitTimers.Count; i++)
                {
                    string itemName = "TraitTimers[" + i + "]";
                    if (TraitTimers[i] != null)
                    {
                        if (TraitTimers[i].TraitDuration_ObjectID != 0L)
                        {
                            fs.Write(new FSItem('P') { Name = itemName, StaticID = TraitTimers[i].TraitDuration_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(TraitTimers[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(TraitTimers[i].GetHashCode());
                            TraitTimers[i].Save(fs, itemName, "", ((uint)TraitTimers[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = itemName, Hash = ((uint)TraitTimers[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = itemName, Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "TraitTimers", FieldID = "7714BCA67501794D" });
            }

            if (Immunities != null)
            {
                fs.Write(new FSItem('O') { Name = "Immunities", FieldID = "7E23499EB0022D04", ListType = "List", FieldType = "Class", ClassID = "577FCB6CB4060168", Hash = ((uint)Immunities.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Immunities.Count.ToString() });
                for (int i = 0; i < Immunities.Count; i++)
                {
                    string itemName = "Immunities[" + i + "]";
                    if (Immunities[i] != null)
                    {
                        if (Immunities[i].ConditionTokenType_ObjectID != 0L)
                        {
                            fs.Write(new FSItem('P') { Name = itemName, StaticID = Immunities[i].ConditionTokenType_ObjectID.ToString() });
                        }
                        else if (!fs.ObjSet.Contains(Immunities[i].GetHashCode()))
                        {
                            fs.ObjSet.Add(Immunities[i].GetHashCode());
                            Immunities[i].Save(fs, itemName, "", ((uint)Immunities[i].GetHashCode()).ToString(), "");
                        }
                        else
                        {
                            fs.Write(new FSItem('P') { Name = itemName, Hash = ((uint)Immunities[i].GetHashCode()).ToString() });
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = itemName, Value = "null" });
                    }
                }
                fs.Write(new FSItem('E') { Name = "Immunities", FieldID = "7E23499EB0022D04" });
            }

            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader loader = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(loader);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader loader = new FileStringLoader(fileName, prg))
                {
                    Load(loader);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's closing 'E' and dispatches list sections by field ID;
        /// items with any other field ID are passed over. Lists absent from the input keep their
        /// current contents.
        /// </summary>
        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();
                // An 'E' reached here closes this object, because each known list section consumes
                // its own closing item.
                if (item.Mode == 'E')
                {
                    return;
                }

                switch (item.FieldID)
                {
                    case "0FA1FCAA710A4EBF":
                    {
                        FSItem current = item;
                        // The list is read only when the header's list type, field type and
                        // element class ID match what Save writes; otherwise the whole section is
                        // skipped up to its 'E'.
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "0FA1FB5B6409987C")
                        {
                            current = sr.Read();
                            int count;
                            int.TryParse(current.Value, out count);
                            // Presized with count nulls and filled by index, so an element that
                            // resolves to nothing stays null. A Count that fails to parse gives
                            // zero.
                            Traits = new clList<Trait>(new Trait[count]);
                            for (int i = 0; i < count; i++)
                            {
                                current = sr.Read();
                                // An early closing item ends the loop and leaves the later slots
                                // null. The skip below is then not run, because current is already
                                // that item.
                                if (current.Mode == 'E' && current.FieldID == "0FA1FCAA710A4EBF")
                                {
                                    break;
                                }
                                long staticID = 0L;
                                uint hash = 0u;
                                Trait trait = null;
                                // Resolution order: a registered static ID first, then an object
                                // already loaded under the same hash, then, for an opening item, a
                                // new object read from the stream. A 'P' item with an unknown
                                // hash, or one with Value "null", leaves the slot null.
                                if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0")
                                {
                                    long.TryParse(current.StaticID, out staticID);
                                }
                                if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    trait = (Trait)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0")
                                    {
                                        uint.TryParse(current.Hash, out hash);
                                    }
                                    if (hash != 0u && sr.Exists(hash))
                                    {
                                        trait = (Trait)sr.Objects[hash];
                                    }
                                    else if (current.Mode != 'P')
                                    {
                                        trait = new Trait();
                                        if (hash != 0u)
                                        {
                                            // The new object is stored under its hash before its
                                            // own Load, so hash-only references inside its body
                                            // resolve to it.
                                            sr.Objects[hash] = trait;
                                        }
                                        trait.Load(sr);
                                    }
                                }
                                Traits[i] = trait;
                            }
                        }
                        // After a full read, current is the last element, not the closing item, so
                        // this loop consumes the list's 'E'; it also skips a mismatched section.
                        // Example: with Count 2, two elements are read and one more read reaches
                        // the 'E'.
                        if (current.Mode != 'E' || current.FieldID != "0FA1FCAA710A4EBF")
                        {
                            do
                            {
                                current = sr.Read();
                                if (current.Mode == 'E' && current.FieldID == "0FA1FCAA710A4EBF")
                                {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    }
                    // Same handling for TraitTimers, matched by its own field and element class
                    // IDs.
                    case "7714BCA67501794D":
                    {
                        FSItem current = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5E14B4A1A7015A82")
                        {
                            current = sr.Read();
                            int count;
                            int.TryParse(current.Value, out count);
                            TraitTimers = new List<TraitDuration>(new TraitDuration[count]);
                            for (int i = 0; i < count; i++)
                            {
                                current = sr.Read();
                                if (current.Mode == 'E' && current.FieldID == "7714BCA67501794D")
                                {
                                    break;
                                }
                                long staticID = 0L;
                                uint hash = 0u;
                                TraitDuration timer = null;
                                if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0")
                                {
                                    long.TryParse(current.StaticID, out staticID);
                                }
                                if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    timer = (TraitDuration)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0")
                                    {
                                        uint.TryParse(current.Hash, out hash);
                                    }
                                    if (hash != 0u && sr.Exists(hash))
                                    {
                                        timer = (TraitDuration)sr.Objects[hash];
                                    }
                                    else if (current.Mode != 'P')
                                    {
                                        timer = new TraitDuration();
                                        if (hash != 0u)
                                        {
                                            sr.Objects[hash] = timer;
                                        }
                                        timer.Load(sr);
                                    }
                                }
                                TraitTimers[i] = timer;
                            }
                        }
                        if (current.Mode != 'E' || current.FieldID != "7714BCA67501794D")
                        {
                            do
                            {
                                current = sr.Read();
                                if (current.Mode == 'E' && current.FieldID == "7714BCA67501794D")
                                {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    }
                    // Same handling for Immunities, matched by its own field and element class
                    // IDs.
                    case "7E23499EB0022D04":
                    {
                        FSItem current = item;
                        if (item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "577FCB6CB4060168")
                        {
                            current = sr.Read();
                            int count;
                            int.TryParse(current.Value, out count);
                            Immunities = new List<ConditionTokenType>(new ConditionTokenType[count]);
                            for (int i = 0; i < count; i++)
                            {
                                current = sr.Read();
                                if (current.Mode == 'E' && current.FieldID == "7E23499EB0022D04")
                                {
                                    break;
                                }
                                long staticID = 0L;
                                uint hash = 0u;
                                ConditionTokenType immunity = null;
                                if (!string.IsNullOrEmpty(current.StaticID) && current.StaticID != "0")
                                {
                                    long.TryParse(current.StaticID, out staticID);
                                }
                                if (staticID != 0L && ClassCreator.StaticObjects.ContainsKey(staticID))
                                {
                                    immunity = (ConditionTokenType)ClassCreator.StaticObjects[staticID];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(current.Hash) && current.Hash != "0")
                                    {
                                        uint.TryParse(current.Hash, out hash);
                                    }
                                    if (hash != 0u && sr.Exists(hash))
                                    {
                                        immunity = (ConditionTokenType)sr.Objects[hash];
                                    }
                                    else if (current.Mode != 'P')
                                    {
                                        immunity = new ConditionTokenType();
                                        if (hash != 0u)
                                        {
                                            sr.Objects[hash] = immunity;
                                        }
                                        immunity.Load(sr);
                                    }
                                }
                                Immunities[i] = immunity;
                            }
                        }
                        if (current.Mode != 'E' || current.FieldID != "7E23499EB0022D04")
                        {
                            do
                            {
                                current = sr.Read();
                                if (current.Mode == 'E' && current.FieldID == "7E23499EB0022D04")
                                {
                                    break;
                                }
                            } while (!sr.EndFile);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses mod text and applies the object tagged "TraitSystem" when it has fields. The
        /// parsed tree is freed in every case, including when applying throws.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("TraitSystem");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            LoadMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Overlays mod data onto elements matched by static ID. For each entry with a non-zero
        /// StaticObjectID, the first element with that Static_ObjectID takes the entry's values.
        /// With no match, a new object is built from the entry, appended and registered under that
        /// ID. Entries with no StaticObjectID, or a zero one, are ignored, and lists absent from
        /// the mod are left unchanged.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }

            ReadItem list = sr.ReadObject("Traits");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        Trait found = null;
                        foreach (Trait trait in Traits)
                        {
                            if (trait.Static_ObjectID == staticID)
                            {
                                found = trait;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("Traits"))
                        {
                            found = new Trait();
                            found.LoadMod(field.Value);
                            Traits.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.Trait_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                // Registering in both static tables makes later lookups by this
                                // ID, including the static branches of every loader in this class,
                                // return the new object.
                                ClassCreator.StaticObjects[found.Trait_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.Trait_ObjectID] = found;
                            }
                        }
                    }
                }
            }

            // TraitTimers and Immunities follow the same match-or-add rule.
            list = sr.ReadObject("TraitTimers");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        TraitDuration found = null;
                        foreach (TraitDuration timer in TraitTimers)
                        {
                            if (timer.Static_ObjectID == staticID)
                            {
                                found = timer;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("TraitTimers"))
                        {
                            found = new TraitDuration();
                            found.LoadMod(field.Value);
                            TraitTimers.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.TraitDuration_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.TraitDuration_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.TraitDuration_ObjectID] = found;
                            }
                        }
                    }
                }
            }

            list = sr.ReadObject("Immunities");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        ConditionTokenType found = null;
                        foreach (ConditionTokenType immunity in Immunities)
                        {
                            if (immunity.Static_ObjectID == staticID)
                            {
                                found = immunity;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.LoadMod(field.Value);
                        }
                        else if (sr.Exists("Immunities"))
                        {
                            found = new ConditionTokenType();
                            found.LoadMod(field.Value);
                            Immunities.Add(found);
                            if (field.Value.Exists("StaticObjectID"))
                            {
                                found.ConditionTokenType_ObjectID = field.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[found.ConditionTokenType_ObjectID] = found;
                                ClassCreator.AllStaticObjects[found.ConditionTokenType_ObjectID] = found;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same parse-and-free wrapper as LoadMod(string), calling InitMod instead.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("TraitSystem");
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            InitMod(item);
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Like LoadMod, but only passes entries to the InitMod of matching existing elements.
        /// Entries with no match are dropped, and nothing is added or registered.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null)
            {
                return;
            }

            ReadItem list = sr.ReadObject("Traits");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        Trait found = null;
                        foreach (Trait trait in Traits)
                        {
                            if (trait.Static_ObjectID == staticID)
                            {
                                found = trait;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }

            list = sr.ReadObject("TraitTimers");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        TraitDuration found = null;
                        foreach (TraitDuration timer in TraitTimers)
                        {
                            if (timer.Static_ObjectID == staticID)
                            {
                                found = timer;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }

            list = sr.ReadObject("Immunities");
            if (list != null)
            {
                foreach (KeyValuePair<string, ReadItem> field in list.Fields)
                {
                    long staticID = 0L;
                    if (field.Value.Exists("StaticObjectID"))
                    {
                        staticID = field.Value.ReadInt64("StaticObjectID");
                    }
                    if (staticID != 0L)
                    {
                        ConditionTokenType found = null;
                        foreach (ConditionTokenType immunity in Immunities)
                        {
                            if (immunity.Static_ObjectID == staticID)
                            {
                                found = immunity;
                                break;
                            }
                        }
                        if (found != null)
                        {
                            found.InitMod(field.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty tag_name falls back to "TraitSystem", which is also the default Deserialize
        /// uses.
        /// </summary>
        public string Serialize(string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "TraitSystem";
            }
            using (GStringWriter writer = new GStringWriter())
            {
                Serialize(writer, tag_name);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes the tagged object, a ClassID field that Deserialize checks, and each non-null
        /// list with its Count. A static element gets an ObjectID field. Any other element always
        /// gets a Hash field, and its body only the first time that hash code is written. Null
        /// elements write nothing, so on reading their slot stays null.
        /// </summary>
        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "TraitSystem";
            }
            if (sw == null)
            {
                sw = new GStringWriter();
            }
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 8404274686389228696L);

            if (Traits != null)
            {
                sw.WriteObject("Traits");
                sw.WriteField("Count", Traits.Count);
                for (int i = 0; i < Traits.Count; i++)
                {
                    if (Traits[i] != null)
                    {
                        if (Traits[i].Trait_ObjectID != 0L)
                        {
                            sw.WriteField("Traits[" + i + "].ObjectID", Traits[i].Trait_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Traits[" + i + "].Hash", Traits[i].GetHashCode());
                            // ObjSet belongs to the writer and is shared with nested Serialize
                            // calls, so an element already written anywhere in this output is
                            // referenced by hash only.
                            if (!sw.ObjSet.Contains(Traits[i].GetHashCode()))
                            {
                                Traits[i].Serialize(sw, "Traits[" + i + "]");
                                sw.ObjSet.Add(Traits[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Traits");
            }

            if (TraitTimers != null)
            {
                sw.WriteObject("TraitTimers");
                sw.WriteField("Count", TraitTimers.Count);
                for (int i = 0; i < TraitTimers.Count; i++)
                {
                    if (TraitTimers[i] != null)
                    {
                        if (TraitTimers[i].TraitDuration_ObjectID != 0L)
                        {
                            sw.WriteField("TraitTimers[" + i + "].ObjectID", TraitTimers[i].TraitDuration_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("TraitTimers[" + i + "].Hash", TraitTimers[i].GetHashCode());
                            if (!sw.ObjSet.Contains(TraitTimers[i].GetHashCode()))
                            {
                                TraitTimers[i].Serialize(sw, "TraitTimers[" + i + "]");
                                sw.ObjSet.Add(TraitTimers[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("TraitTimers");
            }

            if (Immunities != null)
            {
                sw.WriteObject("Immunities");
                sw.WriteField("Count", Immunities.Count);
                for (int i = 0; i < Immunities.Count; i++)
                {
                    if (Immunities[i] != null)
                    {
                        if (Immunities[i].ConditionTokenType_ObjectID != 0L)
                        {
                            sw.WriteField("Immunities[" + i + "].ObjectID", Immunities[i].ConditionTokenType_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Immunities[" + i + "].Hash", Immunities[i].GetHashCode());
                            if (!sw.ObjSet.Contains(Immunities[i].GetHashCode()))
                            {
                                Immunities[i].Serialize(sw, "Immunities[" + i + "]");
                                sw.ObjSet.Add(Immunities[i].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Immunities");
            }

            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when there is no root, no object under tag_name, or an object with no
        /// fields. If the stored ClassID differs, a new TraitSystem with its default empty lists is
        /// returned without being filled. The parsed tree is freed in every case.
        /// </summary>
        public static TraitSystem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            {
                tag_name = "TraitSystem";
            }
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                        {
                            TraitSystem result = new TraitSystem();
                            if (item.ReadInt64("ClassID") == 8404274686389228696L)
                            {
                                result.Deserialize(item, isStatic);
                            }
                            return result;
                        }
                    }
                    finally
                    {
                        reader.RootObject.Free();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces all three lists with empty ones first, so a list missing from the input ends up
        /// empty rather than null, and a null sr leaves all three empty. With isStatic, the stored
        /// StaticObjectID becomes this object's static ID and is registered in AllStaticObjects
        /// unless that ID is already present.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Traits = new clList<Trait>();
            TraitTimers = new List<TraitDuration>();
            Immunities = new List<ConditionTokenType>();
            if (sr == null)
            {
                return;
            }

            int hash = 0;
            long objectID = 0L;
            ReadItem list = null;

            if (sr.Exists("StaticObjectID") && isStatic)
            {
                TraitSystem_ObjectID = sr.ReadInt64("StaticObjectID");
                if (TraitSystem_ObjectID != 0L && !ClassCreator.AllStaticObjects.ContainsKey(TraitSystem_ObjectID))
                {
                    ClassCreator.AllStaticObjects[TraitSystem_ObjectID] = this;
                }
            }

            int count;
            list = sr.ReadObject("Traits");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                // Presized with count nulls and filled by index. A slot with neither an ObjectID
                // nor a Hash or body entry stays null, as does one with an unknown ObjectID.
                Traits = new clList<Trait>(new Trait[count]);
                for (int i = 0; i < count; i++)
                {
                    string itemName = "Traits[" + i + "]";
                    if (list.Exists(itemName + ".ObjectID"))
                    {
                        objectID = list.ReadInt64(itemName + ".ObjectID");
                        if (objectID != 0L && ClassCreator.StaticObjects.ContainsKey(objectID))
                        {
                            Traits[i] = (Trait)ClassCreator.StaticObjects[objectID];
                        }
                    }
                    else if (list.Exists(itemName) || list.Exists(itemName + ".Hash"))
                    {
                        // A known hash reuses the object already read from this text. Otherwise
                        // the body is read into a new Trait, which is registered under the hash
                        // only after its body has been read.
                        hash = list.ReadInt32(itemName + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            Traits[i] = (Trait)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            Traits[i] = new Trait();
                            ReadItem itemData = list.ReadObject(itemName);
                            Traits[i].Deserialize(itemData, isStatic);
                            if (hash != 0)
                            {
                                list.StringReader.Objects[hash] = Traits[i];
                            }
                        }
                    }
                }
            }

            // TraitTimers and Immunities are read the same way, with their own element types.
            list = sr.ReadObject("TraitTimers");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                TraitTimers = new List<TraitDuration>(new TraitDuration[count]);
                for (int i = 0; i < count; i++)
                {
                    string itemName = "TraitTimers[" + i + "]";
                    if (list.Exists(itemName + ".ObjectID"))
                    {
                        objectID = list.ReadInt64(itemName + ".ObjectID");
                        if (objectID != 0L && ClassCreator.StaticObjects.ContainsKey(objectID))
                        {
                            TraitTimers[i] = (TraitDuration)ClassCreator.StaticObjects[objectID];
                        }
                    }
                    else if (list.Exists(itemName) || list.Exists(itemName + ".Hash"))
                    {
                        hash = list.ReadInt32(itemName + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            TraitTimers[i] = (TraitDuration)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            TraitTimers[i] = new TraitDuration();
                            ReadItem itemData = list.ReadObject(itemName);
                            TraitTimers[i].Deserialize(itemData, isStatic);
                            if (hash != 0)
                            {
                                list.StringReader.Objects[hash] = TraitTimers[i];
                            }
                        }
                    }
                }
            }

            list = sr.ReadObject("Immunities");
            if (list != null)
            {
                count = list.ReadInt32("Count");
                Immunities = new List<ConditionTokenType>(new ConditionTokenType[count]);
                for (int i = 0; i < count; i++)
                {
                    string itemName = "Immunities[" + i + "]";
                    if (list.Exists(itemName + ".ObjectID"))
                    {
                        objectID = list.ReadInt64(itemName + ".ObjectID");
                        if (objectID != 0L && ClassCreator.StaticObjects.ContainsKey(objectID))
                        {
                            Immunities[i] = (ConditionTokenType)ClassCreator.StaticObjects[objectID];
                        }
                    }
                    else if (list.Exists(itemName) || list.Exists(itemName + ".Hash"))
                    {
                        hash = list.ReadInt32(itemName + ".Hash");
                        if (hash != 0 && list.StringReader.Exists(hash))
                        {
                            Immunities[i] = (ConditionTokenType)list.StringReader.Objects[hash];
                        }
                        else
                        {
                            Immunities[i] = new ConditionTokenType();
                            ReadItem itemData = list.ReadObject(itemName);
                            Immunities[i].Deserialize(itemData, isStatic);
                            if (hash != 0)
                            {
                                list.StringReader.Objects[hash] = Immunities[i];
                            }
                        }
                    }
                }
            }
        }
    }
}
