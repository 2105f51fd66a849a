/*
 * Works out which battle entities a spell or effect reaches, using the Friends and Enemies of the
 * current CardBattleState and, for neighbours, the view order held by BattleController. GetTargets
 * takes the spell's eTarget shape and chosen target, builds the list through its overload, and
 * stores it back on PlaySpellData.Targets. The string-keyed filters in GetTargetsDict then narrow
 * or expand an existing Targets list by its relation to the spell's owner. GetTauntTargets returns
 * the members of a target's side that hold the Taunt condition token.
 */
using LogicEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cards
{
    public static class TargetManager
    {
        /// <summary>
        /// Reads the singleton on every access, so the filters always see the battle that is
        /// running at the moment of the call.
        /// </summary>
        private static CardBattleState battleState => CardBattleState.instance;

        static List<BaseEntity> GET_TARGET_FRIEND_NOT_SELF(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (battleState.AreFriends(PlaySpellData.Owner, target) && target != PlaySpellData.Owner)
                {
                    res.Add(target);
                }
            }

            return res;
        }
        static List<BaseEntity> GET_TARGET_FRIEND(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (battleState.AreFriends(PlaySpellData.Owner, target))
                {
                    res.Add(target);
                }
            }

            return res;
        }
        static List<BaseEntity> GET_TARGET_ENEMY(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (battleState.AreEnemies(PlaySpellData.Owner, target))
                {
                    res.Add(target);
                }
            }

            return res;
        }
        static List<BaseEntity> GET_TARGET_SELF(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (PlaySpellData.Owner == target)
                {
                    res.Add(target);
                }
            }

            return res;
        }
        /// <summary>
        /// Adds the whole friend list once per friendly entry in Targets: with two friendly targets
        /// and three friends the result has six entries, and with no friendly targets it is empty.
        /// </summary>
        static List<BaseEntity> GET_TARGET_ALL_FRIENDS(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (battleState.AreFriends(PlaySpellData.Owner, target))
                {
                    res.AddRange(battleState.GetFriendsList(PlaySpellData.Owner));
                }
            }

            return res;
        }
        /// <summary>
        /// Same per-target expansion as the friends version, using the owner's enemy list.
        /// </summary>
        static List<BaseEntity> GET_TARGET_ALL_ENEMIES(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();
            foreach (var target in PlaySpellData.Targets)
            {
                if (battleState.AreEnemies(PlaySpellData.Owner, target))
                {
                    res.AddRange(battleState.GetEnemiesList(PlaySpellData.Owner));
                }
            }

            return res;
        }
        /// <summary>
        /// Ignores its argument and lists enemies before friends, the reverse of the order GetAll
        /// uses.
        /// </summary>
        static List<BaseEntity> GET_TARGET_ALL(PlaySpellData PlaySpellData)
        {
            var res = new List<BaseEntity>();

            res.AddRange(battleState.Enemies);
            res.AddRange(battleState.Friends);

            return res;
        }

        /// <summary>
        /// Maps target keyword strings to the filter functions above; each function reads the
        /// Targets already set on the PlaySpellData.
        /// </summary>
        static Dictionary<string, Func<PlaySpellData, List<BaseEntity>>> GetTargetsDict = new Dictionary<string, Func<PlaySpellData, List<BaseEntity>>>()
        {
            ["TARGET_ALL"] = GET_TARGET_ALL,
            ["TARGET_ALL_ENEMIES"] = GET_TARGET_ALL_ENEMIES,
            ["TARGET_ALL_FRIENDS"] = GET_TARGET_ALL_FRIENDS,
            ["TARGET_SELF"] = GET_TARGET_SELF,
            ["TARGET_ENEMY"] = GET_TARGET_ENEMY,
            ["TARGET_FRIEND"] = GET_TARGET_FRIEND,
            ["TARGET_FRIEND_NOT_SELF"] = GET_TARGET_FRIEND_NOT_SELF,
        };

        /// <summary>
        /// Returns an empty list when the target is on neither side.
        /// </summary>
        public static List<BaseEntity> GetTauntTargets(BaseEntity target)
        {
            var side = GetSide(target);
            var res = new List<BaseEntity>();
            foreach (var entity in side)
            {
                if (entity.GetTokenSystem.FindToken(GameData.ConditionTokens_Obj.Taunt) != null)
                {
                    res.Add(entity);
                }
            }

            return res;
        }

        public static List<BaseEntity> GetTargets(PlaySpellData playSpellData)
        {
            eTarget eTarget = playSpellData.Spell.SpellTarget;
            var target = playSpellData.Target;

            // Overwrites Targets on the passed data, so later readers of playSpellData.Targets see
            // this result.
            playSpellData.Targets = GetTargets(target, eTarget);
            return playSpellData.Targets;
        }

        public static List<BaseEntity> GetTargets(BaseEntity target, eTarget eTarget)
        {
            var res = new List<BaseEntity>();

            // Random and any unlisted shape fall through to the empty list.
            switch (eTarget)
            {
                // Single returns the target as given, even when it is not part of the battle.
                case eTarget.Single: res = new List<BaseEntity> { target }; break;
                // Pair adds the next neighbour; Triple also adds the previous one.
                case eTarget.Pair: res = GetNeighbours(target, 1); break;
                case eTarget.Triple: res = GetNeighbours(target, 2); break;
                case eTarget.Side: res = GetSide(target); break;
                case eTarget.All: res = GetAll(); break;
                case eTarget.Random: break;
            }

            return res;
        }

        private static List<BaseEntity> GetAll()
        {
            var res = new List<BaseEntity>();

            res.AddRange(CardBattleState.instance.Friends.ToList());
            res.AddRange(CardBattleState.instance.Enemies.ToList());

            return res;
        }

        private static List<BaseEntity> GetSide(BaseEntity target)
        {
            var res = new List<BaseEntity>();

            // Enemies are checked first, so an entity found in both collections resolves to the
            // enemy side.
            if (CardBattleState.instance.Enemies.Contains(target))
            {
                res = CardBattleState.instance.Enemies.ToList();
            }
            else if (CardBattleState.instance.Friends.Contains(target))
            {
                res = CardBattleState.instance.Friends.ToList();
            }

            return res;
        }

        /// <summary>
        /// Side membership comes from CardBattleState, but the order comes from BattleController's
        /// Enemies or Mages views. With enemies [A, B, C] and target B, a count of 2 gives [B, C,
        /// A]; with target C and a count of 1 it gives just [C], because there is no next slot.
        /// Null slots are skipped.
        /// </summary>
        private static List<BaseEntity> GetNeighbours(BaseEntity target, int neighbourCount)
        {

            List<BaseEntity> filteredEntities = new List<BaseEntity>();
            List<BaseEntity> BaseEntities = new List<BaseEntity>();

            filteredEntities.Add(target);

            if (CardBattleState.instance.Enemies.Contains(target))
            {
                foreach (var enemy in BattleController.instance.Enemies)
                {
                    BaseEntities.Add(enemy.Data);
                }
            }
            else if (CardBattleState.instance.Friends.Contains(target))
            {
                foreach (var mageView in BattleController.instance.Mages)
                {
                    BaseEntities.Add(mageView.Data);
                }
            }

            int indexOfTarget = BaseEntities.IndexOf(target);

            if (neighbourCount > 0)
            {
                if (indexOfTarget + 1 >= 0 && BaseEntities.Count > indexOfTarget + 1 && BaseEntities[indexOfTarget + 1] != null)
                {
                    filteredEntities.Add(BaseEntities[indexOfTarget + 1]);
                }
            }
            if (neighbourCount > 1)
            {
                if (indexOfTarget - 1 >= 0 && BaseEntities.Count > indexOfTarget - 1 && BaseEntities[indexOfTarget - 1] != null)
                {
                    filteredEntities.Add(BaseEntities[indexOfTarget - 1]);
                }
            }

            return filteredEntities;
        }

    }
}
