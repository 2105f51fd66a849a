/*
 * Shows one character's spell school as a tree of rows of spell views and lets the player unlock
 * spells. Show stores the character, school and optional style, fills the header views and the
 * switch to the character's other school, then calls UpdateSpells. UpdateSpells rebuilds the tree
 * from scratch each time. It groups the school's spells into levels by prerequisite, arranges each
 * level of two or three spells into three fixed slots, and binds the levels to the view rows
 * collected in Awake. The same rebuild runs after an unlock is confirmed and whenever an
 * essence-change command executes, and Destroy removes the handlers that Awake adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LogicEngine;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UISpellTreeForm : UIForm
    {
        public UICharacterView CharacterView;
        public UISpellClassView SchoolView;
        public UISpellClassView OtherSchoolView;
        public UIButton SwitchToOtherSchoolButton;
        public UIEssenceValueView EssenceValueView;

        public GameObject LevelsRoot;

        /// <summary>
        /// Spell views grouped by row, with one inner list for each child of LevelsRoot that holds
        /// a UISpellTypeView; filled once by SetupViewsByLevels and indexed by level in
        /// AssignSpellsToViews.
        /// </summary>
        private List<List<UISpellTypeView>> Views;

        private Character Character;
        private SpellClass School;
        /// <summary>
        /// When not null, this is used as the visual state of every spell view in place of the
        /// state GetSpellState would compute from the character.
        /// </summary>
        private string SpecialStyle;

        private const bool DEBUG_LOG = true;

        private void DebugLog(string message)
        {
            Debug.Log(message);
        }

        public override void Awake()
        {
            base.Awake();

            // Both handlers are removed again in Destroy.
            GameLogic.OnCommandExecute += OnCommandExecute;
            if (UIPointMenController.instance)
            {
                UIPointMenController.instance.OnCharacterSelected += OnCharacterSelected;
            }

            // Switches the form to the school that Show put into OtherSchoolView; the click does
            // nothing until a character and another school are shown.
            SwitchToOtherSchoolButton.onClick.AddListener(() =>
            {
                if (Character == null)
                {
                    return;
                }

                if (OtherSchoolView == null)
                {
                    return;
                }

                if (OtherSchoolView.GetData() == null)
                {
                    return;
                }

                Show(Character, OtherSchoolView.GetData() as SpellClass);
            });

            SetupViewsByLevels();
        }

        private void OnCharacterSelected(Character character)
        {
            // Keeps the current SpecialStyle and opens the character's first school.
            Show(character, character.SpellSystem.SpellClasses.First(), SpecialStyle);
        }
        
        private void SetupViewsByLevels()
        {
            if (LevelsRoot is null)
            {
                return;
            }

            Views = new List<List<UISpellTypeView>>();
            for (int iViewRow = 0; iViewRow < LevelsRoot.transform.childCount; iViewRow++)
            {
                Transform rowTransform = LevelsRoot.transform.GetChild(iViewRow);
                // Rows without any spell view are skipped, so an index into Views counts only
                // spell rows and lines up with the level index used later.
                if (rowTransform.GetComponentInChildren<UISpellTypeView>() == null)
                {
                    continue;
                }

                var rowViews = new List<UISpellTypeView>();
                Views.Add(rowViews);

                for (int iViewInRow = 0; iViewInRow < rowTransform.childCount; iViewInRow++)
                {
                    if (!rowTransform.GetChild(iViewInRow).TryGetComponent<UISpellTypeView>(out var component))
                    {
                        continue;
                    }
                    
                    rowViews.Add(component);
                }
            }
        }

        public void Show(Character character, SpellClass school, string specialStyle = null)
        {
            // Skips the rebuild when nothing changed; the school is compared with what SchoolView
            // currently shows, not with the School field.
            if (Character == character && SchoolView.GetData() == school && SpecialStyle == specialStyle)
            {
                return;
            }

            Show(false);

            Character = character;
            School = school;
            SpecialStyle = specialStyle;

            SpellClass mainSchool = Character?.SpellSystem.SpellClasses[0];
            SpellClass otherSchool = Character?.SpellSystem.SpellClasses.Count > 1
                ? Character?.SpellSystem.SpellClasses[1]
                : null;
            // The other school is the target of the switch button. With schools [Fire, Water],
            // showing Fire gives Water and showing Water gives Fire; a school that is neither, or
            // a character with a single school, gives null and hides the switch.
            SpellClass anotherSchool = (School == mainSchool) ? otherSchool : (School == otherSchool ? mainSchool : null);

            CharacterView?.SetData(Character, true);
            SchoolView?.SetData(School, true);

            if (anotherSchool != null)
            {
                if (OtherSchoolView?.gameObject != null)
                {
                    OtherSchoolView.gameObject.SetActive(true);
                }

                if (SwitchToOtherSchoolButton?.gameObject != null)
                {
                    SwitchToOtherSchoolButton.gameObject.SetActive(true);
                }
                OtherSchoolView?.SetData(anotherSchool, true);
            }
            else
            {
                if (OtherSchoolView?.gameObject != null)
                {
                    OtherSchoolView.gameObject.SetActive(false);
                }

                if (SwitchToOtherSchoolButton?.gameObject != null)
                {
                    SwitchToOtherSchoolButton.gameObject.SetActive(false);
                }
            }

            // Shows the first entry of the essence score, or null when SM.Game is null.
            EssenceValueView?.SetData(SM.Game?.ScoreContainer.EssenceScore[0], true);

            UpdateSpells();
        }

        private void UpdateSpells()
        {
            // Order matters: the levels are built first, then each level is arranged into slots,
            // then the result is bound to the views.
            List<List<SpellType>> spellsByLevel = PopulateTreeOfSpellsByLevels();

            SortSpellsInEachLevelBasedOnInternalSpellStructure(spellsByLevel);
            AssignSpellsToViews(spellsByLevel);
        }

        /// <summary>
        /// Gives each level of two or three spells a fixed set of three slots, based on which
        /// condition tokens its abilities carry, so the same kind of spell lands in the same column
        /// on every level. Levels with one spell or more than three are left unchanged. A sorted
        /// level always ends with exactly three entries, with null in unused slots, and
        /// AssignSpellsToViews hides the views for those slots.
        /// </summary>
        private void SortSpellsInEachLevelBasedOnInternalSpellStructure(List<List<SpellType>> spellsByLevel)
        {
            for (int iLevel = 0; iLevel < spellsByLevel.Count; iLevel++)
            {
                List<SpellType> thisLevelSpells = spellsByLevel[iLevel];

                // not sorting the only spell (the second one is for some reason missing)
                if (thisLevelSpells.Count < 2)
                {
                    continue;
                }

                if (thisLevelSpells.Count > 3)
                {
                    Debug.LogWarning($"{nameof(UISpellTreeForm)}: don't know how to handle more than 3 spells on one level");
                    continue;
                }

                SpellType[] sortedSpells = new SpellType[3];
                List<SpellType> missedSpells = new List<SpellType>();

                DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} entering the loop on level {iLevel}");

                // Spells are taken from the front of the level list until it is empty; the list is
                // replaced with the slot array after the loop.
                while (thisLevelSpells.Count > 0)
                {
                    SpellType currentSpell = thisLevelSpells.First();
                    thisLevelSpells.RemoveAt(0);

                    DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} the next spell is {currentSpell.EditorObjectName}");

                    ConditionTokenType firstToken = School.Token;

                    DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} {nameof(firstToken)}={firstToken.EditorObjectName}");

                    // True when neither the splash nor the self abilities carry any condition
                    // token.
                    bool onlySintleTarget = !currentSpell.SplashAbilities.Select(ab => ab.Object).Where(asset => asset is ConditionTokenType).Any()
                                            && !currentSpell.SelfAbilities.Select(ab => ab.Object).Where(asset => asset is ConditionTokenType).Any();
                    
                    DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} {nameof(onlySintleTarget)}={onlySintleTarget}");

                    // True when no ability of any kind carries a token other than the school's
                    // token and no direct ability has negative power.
                    bool onlySintleToken = !currentSpell.SplashAbilities.Select(ab => ab.Object).Where(asset => asset is ConditionTokenType tokenType && tokenType != firstToken).Any()
                                           && !currentSpell.SelfAbilities.Select(ab => ab.Object).Where(asset => asset is ConditionTokenType tokenType && tokenType != firstToken).Any()
                                           && !currentSpell.Abilities.Select(ab => ab.Object).Where(asset => asset is ConditionTokenType tokenType && tokenType != firstToken).Any()
                                           && !currentSpell.Abilities.Where(x => x.Power < 0).Any();

                    DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} {nameof(onlySintleToken)}={onlySintleToken}");
                    // Spells with onlySintleToken go to slot 0 when they are also onlySintleTarget
                    // and to slot 2 otherwise; every other spell goes to slot 1. Example: a spell
                    // whose only token is the school token, applied as a splash, has
                    // onlySintleToken true and onlySintleTarget false, so it goes to slot 2.
                    int iDest = onlySintleToken ? (onlySintleTarget ? 0 : 2) : 1;
                    DebugLog($"{nameof(UISpellTreeForm)}.{nameof(SortSpellsInEachLevelBasedOnInternalSpellStructure)} {nameof(iDest)}={iDest}");

                    // A spell whose slot is already taken is held back for the second pass.
                    if (sortedSpells[iDest] != null)
                    {
                        Debug.LogWarning($"{nameof(UISpellTreeForm)}: the slot for spell {currentSpell.EditorObjectName} is already occupied");
                        missedSpells.Add(currentSpell);
                        continue;
                    }
                    else
                    {
                        DebugLog($"{nameof(UISpellTreeForm)}: categorizing {currentSpell.EditorObjectName} as {iDest}");
                        sortedSpells[iDest] = currentSpell;
                    }
                }

                // In the second pass each held-back spell takes the first free slot from the left.
                // A level here has at most three spells for three slots, so a free slot remains
                // for each one.
                foreach (SpellType missedSpell in missedSpells)
                {
                    bool placed = false;
                    for (int iSortedSlot = 0; iSortedSlot < sortedSpells.Length; iSortedSlot++)
                    {
                        if (sortedSpells[iSortedSlot] == null)
                        {
                            sortedSpells[iSortedSlot] = missedSpell;
                            placed = true;
                            break;
                        }
                    }

                    if (!placed)
                    {
                        Debug.LogWarning($"{nameof(UISpellTreeForm)}: the slot for spell {missedSpell.EditorObjectName} can't be found during the second pass at all");
                    }
                }

                spellsByLevel[iLevel] = new List<SpellType>(sortedSpells);
            }
        }

        /// <summary>
        /// Returns the state name for the view's visual state controller. The checks run in
        /// priority order: SpecialStyle, then already known, then a prerequisite not yet known,
        /// then whether the character can unlock it now.
        /// </summary>
        private string GetSpellState(SpellType spell)
        {
            if (SpecialStyle != null)
            {
                return SpecialStyle;
            }

            SpellSystem spellSystem = Character.SpellSystem;
            if (spellSystem.KnownSpells.Contains(spell))
            {
                return "Unlocked";
            }

            if (spell.RequiredSpell != null && !spellSystem.KnownSpells.Contains(spell.RequiredSpell))
            {
                return "Not_Available";
            }

            if (spell.CanUnlockSpell(Character))
            {
                return "Locked_Available";
            }

            return "Locked_Unavailable";
        }

        /// <summary>
        /// Binds level i to view row i. Rows past the last level are hidden whole, and views past a
        /// level's spell count or on a null slot are hidden.
        /// </summary>
        private void AssignSpellsToViews(List<List<SpellType>> spellsByLevel)
        {
            for (int iLevel = 0; iLevel < Views.Count; iLevel++)
            {
                List<UISpellTypeView> row = Views[iLevel];

                if (iLevel >= spellsByLevel.Count)
                {
                    row.ForEach(view => view.SetVisible(false));
                    continue;
                }

                List<SpellType> levelSpells = spellsByLevel[iLevel];

                for (int iView = 0; iView < row.Count; iView++)
                {
                    UISpellTypeView view = row[iView];
                    UIVisualStateController stateController = view.GetComponent<UIVisualStateController>();

                    if (iView < levelSpells.Count && levelSpells[iView] != null)
                    {
                        var spell = levelSpells[iView];
                        view.SetVisible(true);
                        view.SetData(spell);
                        stateController?.SetState(GetSpellState(spell));

                        // Level 0 spells get no unlock button. On other levels any listener from
                        // an earlier rebuild is replaced, so a click acts only on the spell bound
                        // now.
                        if (iLevel != 0)
                        {
                            view.UnlockSpellButton?.onClick.RemoveAllListeners();
                            view.UnlockSpellButton?.onClick.AddListener(() => OnUnlockSpellClick(spell));
                        }
                        else
                        {
                            view.UnlockSpellButton?.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        view.SetVisible(false);
                    }
                }
            }
        }

        /// <summary>
        /// Working upward from the second-to-last level, this interleaves spells that some
        /// next-level spell requires with the other spells, leaving any extras at the end. Example:
        /// for level [A,B,C] where only C is required, ordered is [C] and rest is [A,B], giving C,
        /// then A, then B.
        /// </summary>
        private static void SortSpellsInEachLevelBasedOnIndexOfRequiredSpell(List<List<SpellType>> spellsByLevel)
        {
            for (int iLevel = spellsByLevel.Count - 2; iLevel >= 0; iLevel--)
            {
                List<SpellType> thisLevelSpells = spellsByLevel[iLevel];
                List<SpellType> nextLevelSpells = spellsByLevel[iLevel + 1];

                var orderedThisLevelSpells =
                    thisLevelSpells.Where(spell =>
                        nextLevelSpells.Any(nextspell => nextspell.RequiredSpell == spell))
                        .OrderBy(s => thisLevelSpells.IndexOf(s)).ToList();
                var restThisLevelSpells = thisLevelSpells.Except(orderedThisLevelSpells).ToList();

                var newOrderedThisLevelSpells = new List<SpellType>();
                foreach (SpellType thisLevelSpell in orderedThisLevelSpells)
                {
                    newOrderedThisLevelSpells.Add(thisLevelSpell);

                    if (restThisLevelSpells.Count == 0)
                    {
                        continue;
                    }

                    newOrderedThisLevelSpells.Add(restThisLevelSpells.First());
                    restThisLevelSpells.RemoveAt(0);
                }

                if (restThisLevelSpells.Count > 0)
                {
                    newOrderedThisLevelSpells.AddRange(restThisLevelSpells);
                }

                spellsByLevel[iLevel] = newOrderedThisLevelSpells;
            }
        }

        /// <summary>
        /// Level 0 holds the spells with no prerequisite. Each later level holds the spells whose
        /// prerequisite is in the level just built. Spells whose prerequisite never appears are
        /// never placed. The loop ends when every spell of the school is placed or when a level
        /// comes out empty.
        /// </summary>
        private List<List<SpellType>> PopulateTreeOfSpellsByLevels()
        {
            var spellsByLevel = new List<List<SpellType>>();
            // Only spells of the shown school take part.
            List<SpellType> allSpells = GameData.ElementSpells.Where(spell => spell.SpellClass == School).ToList();
            List<SpellType> lastLevelSpells = null;

            while (allSpells.Count != 0)
            {
                List<SpellType> currentLevelSpells = new List<SpellType>();
                List<SpellType> restSpells = new List<SpellType>();

                foreach (SpellType spell in allSpells)
                {
                    // A spell joins the first level if it has no prerequisite. It joins a later
                    // level if its prerequisite is in the level just built.
                    bool first = lastLevelSpells == null &&
                                 spell.RequiredSpell == null;
                    bool second = (lastLevelSpells != null &&
                                   spell.RequiredSpell != null &&
                                   lastLevelSpells.Contains(spell.RequiredSpell));

                    if (first || second)
                    {
                        currentLevelSpells.Add(spell);
                    }
                    else
                    {
                        restSpells.Add(spell);
                    }
                }

                // Stops when no remaining spell's prerequisite was in the last level; without this
                // a spell whose prerequisite never appears would loop forever.
                if (currentLevelSpells.Count == 0)
                {
                    break;
                }

                if (lastLevelSpells != null)
                {
                    // Children are ordered by their parent's position in the previous level, so
                    // spells under the same parent sit next to each other.
                    currentLevelSpells = currentLevelSpells.OrderBy(spell => lastLevelSpells.IndexOf(spell.RequiredSpell)).ToList();
                }

                // When the first level has no Basic-rarity spell, an empty level is put in front
                // of it. Its spells then sit at index 1 and get an unlock button. For example, a
                // school whose root is not Basic gives [[], [root], [children]].
                if (spellsByLevel.Count == 0)
                {
                    bool isBaseSpellExist = currentLevelSpells.Any(spelltype =>
                        spelltype.Rarity == Dictionary.Rarity_Obj.Basic);
                    if (!isBaseSpellExist)
                    {
                        spellsByLevel.Add(new List<SpellType>());
                    }
                }

                spellsByLevel.Add(currentLevelSpells);

                allSpells = restSpells;
                lastLevelSpells = currentLevelSpells;
            }

            return spellsByLevel;
        }

        /// <summary>
        /// Checks that the spell can be unlocked, then asks for confirmation. Only OK unlocks it,
        /// and the tree is rebuilt before the dialog closes.
        /// </summary>
        private void OnUnlockSpellClick(SpellType spellType)
        {
            if (!spellType.CanUnlockSpell(null))
            {
                return;
            }

            var confirmationForm = GM.UIManager.CreateForm<UISpellUnlockConfirmationForm>();

            confirmationForm.Show(new ModalDialogData()
            {
                OnOK = () =>
                {
                    Character.UnlockSpell(spellType);
                    UpdateSpells();
                    confirmationForm.Hide();
                },
                OnCancel = () =>
                {
                    confirmationForm.Hide();
                }
            });

            confirmationForm.SetSpellType(spellType);
        }

        /// <summary>
        /// After an essence change the tree is rebuilt, so the spell states are computed again.
        /// </summary>
        private void OnCommandExecute(ICommand command)
        {
            if (command is Cards.ChangeEssenceCommand)
            {
                UpdateSpells();
            }
        }

        /// <summary>
        /// Removes the handlers added in Awake so the static GameLogic event keeps no reference to
        /// this form.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            GameLogic.OnCommandExecute -= OnCommandExecute;
            if (UIPointMenController.instance)
            {
                UIPointMenController.instance.OnCharacterSelected -= OnCharacterSelected;
            }
        }
    }
}
