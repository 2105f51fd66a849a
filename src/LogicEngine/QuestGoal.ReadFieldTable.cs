namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using UnityEngine.UI;
#if UNITY_EDITOR
    using UnityEditor;
#endif
    public partial class QuestGoal : Goal, IPackable, IClonable
    {
        public static System.Action<QuestGoal> OnObjectCreated;
        public int Pack_Num;
        public long Pack_ID;
        public long QuestGoal_ObjectID;

        public override string EditorObjectName { get; set; }

        public override long Static_ObjectID
        {
            get { return QuestGoal_ObjectID; }
        }

        static QuestGoal()
        {
            ReadField = new Dictionary<string, DReadQuestGoalField>();
            ReadField[Utils.GetHash("Type", "GoalType")] = ReadField[Utils.GetHash(6779637976549892282L, 9085480397218846712L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                int sign_GoalType, hash_GoalType;
                sign_GoalType = br.ReadInt32();
                if (sign_GoalType == -1)
                    obj.Type = null;
                else if (sign_GoalType == -2)
                {
                    // static
                    long static_GoalType = br.ReadInt64();
                    if (static_GoalType != 0 && ClassCreator.StaticObjects.ContainsKey(static_GoalType))
                        obj.Type = (GoalType)(ClassCreator.StaticObjects[static_GoalType]);
                    else
                        obj.Type = null;
                }
                else
                {
                    //non static
                    hash_GoalType = sign_GoalType;
                    if (br.ContainReadObject(hash_GoalType))
                        //load from objects
                        obj.Type = (GoalType)br.GetReadObject(hash_GoalType);
                    else
                    {
                        // create objects
                        obj.Type = ClassCreator.Create(br.ReadString()) as GoalType;
                        if (obj.Type != null)
                        {
                            br.AddToReadObject(hash_GoalType, obj.Type);
                            obj.Type.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("State", "eGoalState")] = ReadField[Utils.GetHash(3977639655792590315L, 6211424945172789555L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                obj.State = (eGoalState)br.ReadInt32();
            };
            ReadField[Utils.GetHash("CurrentValue", "int")] = ReadField[Utils.GetHash(3320871798127540075L, 1L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                obj.CurrentValue = br.ReadInt32();
            };
            ReadField[Utils.GetHash("Stage", "QuestStage")] = ReadField[Utils.GetHash(5077303940446589190L, 3329014639139878227L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                int sign_QuestStage, hash_QuestStage;
                sign_QuestStage = br.ReadInt32();
                if (sign_QuestStage == -1)
                    obj.Stage = null;
                else if (sign_QuestStage == -2)
                {
                    // static
                    long static_QuestStage = br.ReadInt64();
                    if (static_QuestStage != 0 && ClassCreator.StaticObjects.ContainsKey(static_QuestStage))
                        obj.Stage = (QuestStage)(ClassCreator.StaticObjects[static_QuestStage]);
                    else
                        obj.Stage = null;
                }
                else
                {
                    //non static
                    hash_QuestStage = sign_QuestStage;
                    if (br.ContainReadObject(hash_QuestStage))
                        //load from objects
                        obj.Stage = (QuestStage)br.GetReadObject(hash_QuestStage);
                    else
                    {
                        // create objects
                        obj.Stage = ClassCreator.Create(br.ReadString()) as QuestStage;
                        if (obj.Stage != null)
                        {
                            br.AddToReadObject(hash_QuestStage, obj.Stage);
                            obj.Stage.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("Goals", "List<Goal>")] = ReadField[Utils.GetHash(2240008663118976542L, 3744348021585179190L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                int sign_Goal, hash_Goal;
                int Goals_count;
                Goals_count = br.ReadInt32();
                if (Goals_count == -1)
                    obj.Goals = null;
                else
                {
                    obj.Goals = new List<Goal>();
                    for (int ii = 0; ii < Goals_count; ii++)
                    {
                        sign_Goal = br.ReadInt32();
                        if (sign_Goal == -1)
                            obj.Goals.Add(null);
                        else if (sign_Goal == -2)
                        {
                            // static
                            long static_Goal = br.ReadInt64();
                            if (static_Goal != 0 && ClassCreator.StaticObjects.ContainsKey(static_Goal))
                                obj.Goals.Add((Goal)(ClassCreator.StaticObjects[static_Goal]));
                            else
                                obj.Goals.Add(null);
                        }
                        else
                        {
                            //non static
                            hash_Goal = sign_Goal;
                            if (br.ContainReadObject(hash_Goal))
                                //load from objects
                                obj.Goals.Add((Goal)br.GetReadObject(hash_Goal));
                            else
                            {
                                // create objects
                                Goal tmp = ClassCreator.Create(br.ReadString()) as Goal;
                                if (tmp != null)
                                {
                                    br.AddToReadObject(hash_Goal, tmp);
                                    tmp.DeserializeBinVersionSafe(br);
                                }
                                obj.Goals.Add(tmp);
                            }
                        }
                    }
                }
            };
            ReadField[Utils.GetHash("Reward", "QuestReward")] = ReadField[Utils.GetHash(536972419441715432L, 1685055879545713394L)] = delegate(GBufferReader br, QuestGoal obj)
            {
                int sign_QuestReward, hash_QuestReward;
                sign_QuestReward = br.ReadInt32();
                if (sign_QuestReward == -1)
                    obj.Reward = null;
                else if (sign_QuestReward == -2)
                {
                    // static
                    long static_QuestReward = br.ReadInt64();
                    if (static_QuestReward != 0 && ClassCreator.StaticObjects.ContainsKey(static_QuestReward))
                        obj.Reward = (QuestReward)(ClassCreator.StaticObjects[static_QuestReward]);
                    else
                        obj.Reward = null;
                }
                else
                {
                    //non static
                    hash_QuestReward = sign_QuestReward;
                    if (br.ContainReadObject(hash_QuestReward))
                        //load from objects
                        obj.Reward = (QuestReward)br.GetReadObject(hash_QuestReward);
                    else
                    {
                        // create objects
                        obj.Reward = ClassCreator.Create(br.ReadString()) as QuestReward;
                        if (obj.Reward != null)
                        {
                            br.AddToReadObject(hash_QuestReward, obj.Reward);
                            obj.Reward.DeserializeBinVersionSafe(br);
                        }
                    }
                }
            };
        }

        public QuestGoal()
        {
            if (OnObjectCreated != null)
                OnObjectCreated(this);
        }

    }
}
