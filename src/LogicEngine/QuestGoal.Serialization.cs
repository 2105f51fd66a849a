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
    public partial class QuestGoal
    {
        ~QuestGoal ()
        {
        }

        //constructor and copy constructor
        public void CopyFrom(QuestGoal obj)
        {
            if (obj == null) return;
            this.Type = obj.Type;
            this.State = obj.State;
            this.CurrentValue = obj.CurrentValue;
            this.Stage = obj.Stage;
            this.Goals = obj.Goals;
            this.Reward = obj.Reward;
        }
        public QuestGoal(QuestGoal obj)
        {
            if (obj == null) return;

            if (obj.Type != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
                {
                    this.Type = obj.Type;
                }
                else
                {
                    this.Type = new GoalType(obj.Type);
                }
            }
            else
                this.Type = null;
            this.State = obj.State;
            this.CurrentValue = obj.CurrentValue;

            if (obj.Stage != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Stage.Static_ObjectID))
                {
                    this.Stage = obj.Stage;
                }
                else
                {
                    this.Stage = new QuestStage(obj.Stage);
                }
            }
            else
                this.Stage = null;
            if (obj.Goals != null)
            {
                this.Goals = new List<Goal>();
                for (int ii=0; ii<obj.Goals.Count; ii++)
                {
                    if (obj.Goals[ii] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Goals[ii].Static_ObjectID))
                        {
                            this.Goals.Add(obj.Goals[ii]);
                        }
                        else
                        {
                            this.Goals.Add(new Goal(obj.Goals[ii]));
                        }
                    }
                    else
                        this.Goals.Add(null);
                }
            }
            else
                this.Goals = null;

            if (obj.Reward != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Reward.Static_ObjectID))
                {
                    this.Reward = obj.Reward;
                }
                else
                {
                    this.Reward = new QuestReward(obj.Reward);
                }
            }
            else
                this.Reward = null;
        }

        public override void Clear()
        {
            if (Stage != null) Stage.Clear();
            if (Goals != null)
                Goals.Clear();
            if (Reward != null) Reward.Clear();
            base.Clear();
        }
        public QuestGoal Clone()
        {
            return new QuestGoal(this);
        }
        public object CloneObject()
        {
            return new QuestGoal(this);
        }
        public Goal CloneParent()
        {
            return new QuestGoal(this);
        }

        //pack/unpack
        public override List<Dictionary<string, object>> PackObject()
        {
            List<Dictionary<string, object>> packList = new List<Dictionary<string, object>> ();
            long packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }
        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            string packClass = this.GetType().Name;
            if ((this.Static_ObjectID != 0) && ClassCreator.StaticObjects.ContainsKey(this.Static_ObjectID))
                return packClass + '#' + this.Static_ObjectID;
            if (this.Pack_ID == packID)
                return packClass + '#' + this.Pack_Num;
            Dictionary<string, System.Object> packClassItem = new Dictionary<string, System.Object>();
            int curNum = Global.AddItem(packList, packClassItem);
            this.Pack_ID = packID;
            this.Pack_Num = curNum;
            packClassItem["Pack_Num"] = curNum;
            if (this.Type != null)
                packClassItem["Type"] = this.Type.Pack(packList, packID);

            if (this.State != eGoalState.Started)
                packClassItem["State"] = this.State;

            if (this.CurrentValue != 0)
                packClassItem["CurrentValue"] = this.CurrentValue;

            if (this.Stage != null)
                packClassItem["Stage"] = this.Stage.Pack(packList, packID);

            if (this.Goals != null)
            {
                List<object> packList_Goals = new List<object>();
                foreach (var a in this.Goals)
                {
                    packList_Goals.Add(a.Pack(packList, packID));
                }
                packClassItem["Goals"] = packList_Goals;
            }            

            if (this.Reward != null)
                packClassItem["Reward"] = this.Reward.Pack(packList, packID);
            return packClass + '#' + curNum;
        }
        public static QuestGoal UnPackObject(List<Dictionary<string, object>> packList)
        {
            if ((packList != null) && (packList.Count > 0) && (packList[0] != null))
            {
                Dictionary<int, System.Object> objList = new Dictionary<int, System.Object>();
                return (QuestGoal)UnPack(packList, 0, objList);
            }
            return null;
        }
        public static System.Object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, System.Object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                    return ClassCreator.StaticObjects[id];
                return null;
            }

            int num = (int)id;
            System.Object obj;
            if (objList.TryGetValue(num, out obj))
                return obj;
            if (num >= packList.Count) return null;

            //not exist, create new from pack
            Dictionary<string, System.Object> classItem = packList[num];
            QuestGoal tmp = new QuestGoal();

            objList[num] = tmp; //add before fill (recursion)

            //fill fields
            if (classItem.TryGetValue("Pack_Num", out obj))
                tmp.Pack_Num = Convert.ToInt32(obj);
            if (classItem.TryGetValue("Type", out obj))
                tmp.Type = (GoalType)ClassCreator.UnPack(obj, packList, objList);
            if (classItem.TryGetValue("State", out obj))
            {
                eGoalState val = eGoalState.Started;
                System.Enum.TryParse(Convert.ToString(obj), out val);
                tmp.State = val;
            }
            if (classItem.TryGetValue("CurrentValue", out obj))
                tmp.CurrentValue = Convert.ToInt32(obj);
            if (classItem.TryGetValue("Stage", out obj))
                tmp.Stage = (QuestStage)ClassCreator.UnPack(obj, packList, objList);
            if (classItem.TryGetValue("Goals", out obj))
            {
                List<object> Goals_list = (List<object>) obj;
                tmp.Goals = new List<Goal>(Goals_list.Count);
                foreach (object a in Goals_list)
                {
                    tmp.Goals.Add((Goal)ClassCreator.UnPack(a, packList, objList));
                }
            }            
            if (classItem.TryGetValue("Reward", out obj))
                tmp.Reward = (QuestReward)ClassCreator.UnPack(obj, packList, objList);

            return tmp;

        }

        public override void SerializeToBinFile(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBin ());
        }
        public override void SerializeToBinFileZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData (this.SerializeBin ()));
        }

        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return bw.ToArray();
            }
        }
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
        public override void SerializeBin(GBufferWriter bw)
        {
            bw.Write ("QuestGoal");
            if (this.Type == null)
                bw.Write ((int)-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Type.Static_ObjectID);
            }
            else
            {
                int sign_Type = this.Type.HashID;
                bw.Write ((int)sign_Type);
                if (!bw.ContainSavedObject (sign_Type)) {
                    bw.AddToSaveObject (sign_Type);
                    this.Type.SerializeBin (bw);
                }
            }
            bw.Write ((int)this.State);
            bw.Write ((int)this.CurrentValue);
            if (this.Stage == null)
                bw.Write ((int)-1);
            else if (this.Stage.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Stage.Static_ObjectID);
            }
            else
            {
                int sign_Stage = this.Stage.HashID;
                bw.Write ((int)sign_Stage);
                if (!bw.ContainSavedObject (sign_Stage)) {
                    bw.AddToSaveObject (sign_Stage);
                    this.Stage.SerializeBin (bw);
                }
            }
            if (this.Goals == null)
                bw.Write ((int)-1);
            else
            {
                bw.Write (this.Goals.Count);
                for (int ii = 0; ii < this.Goals.Count; ii++) {
                    if (this.Goals [ii] == null)
                        bw.Write ((int)-1);
                    else if (this.Goals [ii].Static_ObjectID != 0)
                    {
                        bw.Write ((int)-2);
                        bw.Write (this.Goals [ii].Static_ObjectID);
                    }
                    else
                    {
                        int sign_Goals = this.Goals [ii].HashID;
                        bw.Write ((int)sign_Goals);
                        if (!bw.ContainSavedObject (sign_Goals)) {
                            bw.AddToSaveObject (sign_Goals);
                            this.Goals [ii].SerializeBin (bw);
                        }
                    }
                }
            }
            if (this.Reward == null)
                bw.Write ((int)-1);
            else if (this.Reward.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Reward.Static_ObjectID);
            }
            else
            {
                int sign_Reward = this.Reward.HashID;
                bw.Write ((int)sign_Reward);
                if (!bw.ContainSavedObject (sign_Reward)) {
                    bw.AddToSaveObject (sign_Reward);
                    this.Reward.SerializeBin (bw);
                }
            }
        }
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, this.SerializeBinVersionSafe ());
        }
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            System.IO.File.WriteAllBytes(fileName, Utils.CompressData (this.SerializeBinVersionSafe ()));
        }

        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe (bw);
                return bw.ToArray ();
            }
        }
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                this.SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }
            
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            const int __quant = 6;
            bw.Write("QuestGoal");
            bw.Write((int)__quant);
            bw.Write (Utils.GetHash (6779637976549892282L, 9085480397218846712L));
            bw.Write(Utils.GetHash ("Type", "GoalType"));
            //field size
            int pos_GoalType = bw.Position;
            bw.Write ((int)pos_GoalType);
            if (this.Type == null)
                bw.Write((int)-1);
            else if (this.Type.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Type.Static_ObjectID);
            }
            else
            {
                int sign_GoalType = this.Type.HashID;
                bw.Write ((int)sign_GoalType);
                if (!bw.ContainSavedObject (sign_GoalType)) {
                    bw.AddToSaveObject (sign_GoalType);
                    this.Type.SerializeBinVersionSafe (bw);
                }
            }
            int size_GoalType = bw.Position;
            bw.Position = pos_GoalType;
            bw.Write ((int)size_GoalType);
            bw.Position = size_GoalType;
            bw.Write (Utils.GetHash (3977639655792590315L, 6211424945172789555L));
            bw.Write(Utils.GetHash ("State", "eGoalState"));
            //field size
            int pos_eGoalState = bw.Position;
            bw.Write ((int)pos_eGoalState);
            bw.Write ((int)this.State);
            int size_eGoalState = bw.Position;
            bw.Position = pos_eGoalState;
            bw.Write ((int)size_eGoalState);
            bw.Position = size_eGoalState;
            bw.Write (Utils.GetHash (3320871798127540075L, 1L));
            bw.Write(Utils.GetHash ("CurrentValue", "int"));
            //field size
            int pos_int = bw.Position;
            bw.Write ((int)pos_int);
            bw.Write ((int)this.CurrentValue);
            int size_int = bw.Position;
            bw.Position = pos_int;
            bw.Write ((int)size_int);
            bw.Position = size_int;
            bw.Write (Utils.GetHash (5077303940446589190L, 3329014639139878227L));
            bw.Write(Utils.GetHash ("Stage", "QuestStage"));
            //field size
            int pos_QuestStage = bw.Position;
            bw.Write ((int)pos_QuestStage);
            if (this.Stage == null)
                bw.Write((int)-1);
            else if (this.Stage.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Stage.Static_ObjectID);
            }
            else
            {
                int sign_QuestStage = this.Stage.HashID;
                bw.Write ((int)sign_QuestStage);
                if (!bw.ContainSavedObject (sign_QuestStage)) {
                    bw.AddToSaveObject (sign_QuestStage);
                    this.Stage.SerializeBinVersionSafe (bw);
                }
            }
            int size_QuestStage = bw.Position;
            bw.Position = pos_QuestStage;
            bw.Write ((int)size_QuestStage);
            bw.Position = size_QuestStage;
            bw.Write (Utils.GetHash (2240008663118976542L, 3744348021585179190L));
            bw.Write(Utils.GetHash ("Goals", "List<Goal>"));
            //field size
            int pos_List_Goal = bw.Position;
            bw.Write ((int)pos_List_Goal);
            if (this.Goals == null)
                bw.Write((int)-1);
            else
            {
                bw.Write(this.Goals.Count);
                for (int ii = 0; ii < this.Goals.Count; ii++) {
                    if (this.Goals [ii] == null)
                        bw.Write ((int)-1);
                    else if (this.Goals [ii].Static_ObjectID != 0)
                    {
                        bw.Write ((int)-2);
                        bw.Write (this.Goals [ii].Static_ObjectID);
                    }
                    else
                    {
                        int sign_Goal = this.Goals [ii].HashID;
                        bw.Write ((int)sign_Goal);
                        if (!bw.ContainSavedObject (sign_Goal)) {
                            bw.AddToSaveObject (sign_Goal);
                            this.Goals [ii].SerializeBinVersionSafe (bw);
                        }
                    }
                }
            }
            int size_List_Goal = bw.Position;
            bw.Position = pos_List_Goal;
            bw.Write ((int)size_List_Goal);
            bw.Position = size_List_Goal;
            bw.Write (Utils.GetHash (536972419441715432L, 1685055879545713394L));
            bw.Write(Utils.GetHash ("Reward", "QuestReward"));
            //field size
            int pos_QuestReward = bw.Position;
            bw.Write ((int)pos_QuestReward);
            if (this.Reward == null)
                bw.Write((int)-1);
            else if (this.Reward.Static_ObjectID != 0)
            {
                bw.Write ((int)-2);
                bw.Write (this.Reward.Static_ObjectID);
            }
            else
            {
                int sign_QuestReward = this.Reward.HashID;
                bw.Write ((int)sign_QuestReward);
                if (!bw.ContainSavedObject (sign_QuestReward)) {
                    bw.AddToSaveObject (sign_QuestReward);
                    this.Reward.SerializeBinVersionSafe (bw);
                }
            }
            int size_QuestReward = bw.Position;
            bw.Position = pos_QuestReward;
            bw.Write ((int)size_QuestReward);
            bw.Position = size_QuestReward;
        }
        
        public override void DeserializeFromBinFile(string fileName)
        {
            if (System.IO.File.Exists (fileName))
                this.DeserializeBin (System.IO.File.ReadAllBytes (fileName));
        }
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (System.IO.File.Exists (fileName))
                this.DeserializeBin (Utils.DecompressData (System.IO.File.ReadAllBytes (fileName)));
        }

        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }
        public override void DeserializeBin(GBufferReader br)
        {
            int sign_GoalType, hash_GoalType;
            int sign_QuestStage, hash_QuestStage;
            int Goals_count;
            int sign_Goal, hash_Goal;
            int sign_QuestReward, hash_QuestReward;
            sign_GoalType = br.ReadInt32 ();
            if (sign_GoalType == -1)
                this.Type = null;
            else if (sign_GoalType == -2)
            {
                // static
                long static_GoalType = br.ReadInt64 ();
                if (static_GoalType != 0 && ClassCreator.StaticObjects.ContainsKey (static_GoalType))
                    this.Type = (GoalType)(ClassCreator.StaticObjects [static_GoalType]);
                else
                    this.Type = null;
            }
            else
            {
                //non static
                hash_GoalType = sign_GoalType;
                if (br.ContainReadObject (hash_GoalType))
                    //load from objects
                    this.Type = (GoalType)br.GetReadObject (hash_GoalType);
                else
                {
                    // create objects
                    this.Type = ClassCreator.Create (br.ReadString ()) as GoalType;
                    if (this.Type != null) {
                        br.AddToReadObject (hash_GoalType, this.Type);
                        this.Type.DeserializeBin (br);
                    }
                }
            }
            this.State = (eGoalState)br.ReadInt32 ();
            this.CurrentValue = br.ReadInt32 ();
            sign_QuestStage = br.ReadInt32 ();
            if (sign_QuestStage == -1)
                this.Stage = null;
            else if (sign_QuestStage == -2)
            {
                // static
                long static_QuestStage = br.ReadInt64 ();
                if (static_QuestStage != 0 && ClassCreator.StaticObjects.ContainsKey (static_QuestStage))
                    this.Stage = (QuestStage)(ClassCreator.StaticObjects [static_QuestStage]);
                else
                    this.Stage = null;
            }
            else
            {
                //non static
                hash_QuestStage = sign_QuestStage;
                if (br.ContainReadObject (hash_QuestStage))
                    //load from objects
                    this.Stage = (QuestStage)br.GetReadObject (hash_QuestStage);
                else
                {
                    // create objects
                    this.Stage = ClassCreator.Create (br.ReadString ()) as QuestStage;
                    if (this.Stage != null) {
                        br.AddToReadObject (hash_QuestStage, this.Stage);
                        this.Stage.DeserializeBin (br);
                    }
                }
            }
            Goals_count = br.ReadInt32 ();
            if (Goals_count == -1)
                this.Goals = null;
            else
            {
                this.Goals = new List<Goal> ();
                for (int ii = 0; ii < Goals_count; ii++) {
                    sign_Goal = br.ReadInt32 ();
                    if (sign_Goal == -1)
                        this.Goals.Add (null);
                    else if (sign_Goal == -2)
                    {
                        // static
                        long static_Goal = br.ReadInt64 ();
                        if (static_Goal != 0 && ClassCreator.StaticObjects.ContainsKey (static_Goal))
                            this.Goals.Add ((Goal)(ClassCreator.StaticObjects [static_Goal]));
                        else
                            this.Goals.Add (null);
                    }
                    else
                    {
                        //non static
                        hash_Goal = sign_Goal;
                        if (br.ContainReadObject (hash_Goal))
                            //load from objects
                            this.Goals.Add ((Goal)br.GetReadObject (hash_Goal));
                        else
                        {
                            // create objects
                            Goal tmp = ClassCreator.Create (br.ReadString ()) as Goal;
                            if (tmp != null) {
                                br.AddToReadObject (hash_Goal, tmp);
                                tmp.DeserializeBin (br);
                            }
                            this.Goals.Add (tmp);
                        }
                    }
                }
            }
            sign_QuestReward = br.ReadInt32 ();
            if (sign_QuestReward == -1)
                this.Reward = null;
            else if (sign_QuestReward == -2)
            {
                // static
                long static_QuestReward = br.ReadInt64 ();
                if (static_QuestReward != 0 && ClassCreator.StaticObjects.ContainsKey (static_QuestReward))
                    this.Reward = (QuestReward)(ClassCreator.StaticObjects [static_QuestReward]);
                else
                    this.Reward = null;
            }
            else
            {
                //non static
                hash_QuestReward = sign_QuestReward;
                if (br.ContainReadObject (hash_QuestReward))
                    //load from objects
                    this.Reward = (QuestReward)br.GetReadObject (hash_QuestReward);
                else
                {
                    // create objects
                    this.Reward = ClassCreator.Create (br.ReadString ()) as QuestReward;
                    if (this.Reward != null) {
                        br.AddToReadObject (hash_QuestReward, this.Reward);
                        this.Reward.DeserializeBin (br);
                    }
                }
            }
        }

        public static QuestGoal DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static QuestGoal DeserializeObject(GBufferReader br)
        {
            QuestGoal obj = new QuestGoal();
            obj.DeserializeBin(br);
            return obj;
        }

        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int field_count = br.ReadInt32();
                for (int ii = 0; ii < field_count; ii++)
                    this.DeserializeFieldVersionSafe(br);
            }
            catch (System.Exception ex)
            {
                result = false;
                Error.AddError(ex.Message, "");
            }
            return result;
        }

        private delegate void DReadQuestGoalField(LogicEngine.GBufferReader br, LogicEngine.QuestGoal obj);
        private static Dictionary<string, DReadQuestGoalField> ReadField;

        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            string unic_name = br.ReadString ();
            string type_name = br.ReadString ();
            int size = br.ReadInt32 ();
            if (ReadField.ContainsKey(unic_name))
                ReadField[unic_name](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID QuestGoal." + type_name + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(type_name))
                    ReadField[type_name](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName QuestGoal." + type_name + " not found. Goto next field.", "");
                    br.Position = size;
                }
            }
            
        }

        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (System.IO.File.Exists (fileName))
                this.DeserializeBinVersionSafe(Utils.DecompressData (System.IO.File.ReadAllBytes (fileName)));
        }
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (System.IO.File.Exists (fileName))
                this.DeserializeBinVersionSafe (System.IO.File.ReadAllBytes (fileName));
        }

        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static QuestGoal DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        public static QuestGoal DeserializeObjectVersionSafe(GBufferReader br)
        {
            QuestGoal obj = new QuestGoal();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }

        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (this.Type != null) {
                if (this.Type.GoalType_ObjectID != 0)
                    pc.IncMax (1);
                else if (!pc.ObjSet.Contains (this.Type.GetHashCode ())) {
                    pc.ObjSet.Add (this.Type.GetHashCode ());
                    this.Type.CalcMaxSize (pc);
                } else
                    pc.IncMax (1);
            }
            if (this.State != eGoalState.Started)
                pc.IncMax(1);
            if (this.CurrentValue != 0)
                pc.IncMax(1);
            if (this.Stage != null) {
                if (this.Stage.QuestStage_ObjectID != 0)
                    pc.IncMax (1);
                else if (!pc.ObjSet.Contains (this.Stage.GetHashCode ())) {
                    pc.ObjSet.Add (this.Stage.GetHashCode ());
                    this.Stage.CalcMaxSize (pc);
                } else
                    pc.IncMax (1);
            }
            if (this.Goals != null)
            {
                pc.IncMax (1);
                pc.IncMax (1);
                for (int ii = 0; ii < this.Goals.Count; ii++) {
                    if (this.Goals [ii] != null) {
                        if (this.Goals [ii].Goal_ObjectID != 0)
                            pc.IncMax (1);
                        else if (!pc.ObjSet.Contains (this.Goals [ii].GetHashCode ())) {
                            pc.ObjSet.Add (this.Goals [ii].GetHashCode ());
                            this.Goals [ii].CalcMaxSize (pc);
                        } else
                            pc.IncMax (1);
                    } else
                        pc.IncMax (1);
                }
                pc.IncMax (1);
            }
            if (this.Reward != null) {
                if (this.Reward.QuestReward_ObjectID != 0)
                    pc.IncMax (1);
                else if (!pc.ObjSet.Contains (this.Reward.GetHashCode ())) {
                    pc.ObjSet.Add (this.Reward.GetHashCode ());
                    this.Reward.CalcMaxSize (pc);
                } else
                    pc.IncMax (1);
            }
            pc.MaxValue++;
        }

        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using(var fs = new FileStringSaver(prg))
            {
                Save(fs, "QuestGoal", "2E161BFC1A011453", ((uint)this.GetHashCode()).ToString(), "");
                var text = fs.ToArray();
                System.IO.File.WriteAllBytes(fileName, text);
            }
        }
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
                this.CalcMaxSize(prg);
            using(var fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "QuestGoal", "2E161BFC1A011453", ((uint)this.GetHashCode()).ToString(), "");
            }
        }
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            if (objID != "")
                fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "2E161BFC1A011453", FieldID = objID, KeyValue = key, Hash = objHash});
            else
                fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});
            if (this.Type != null) {
                if (this.Type.GoalType_ObjectID != 0)
                    fs.Write(new FSItem('P') {Name = "Type", ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA", StaticID = this.Type.GoalType_ObjectID.ToString()});
                else if (!fs.ObjSet.Contains(this.Type.GetHashCode())) {
                    fs.ObjSet.Add(this.Type.GetHashCode());
                    this.Type.Save(fs, "Type", "5E161CD1D20120BA", ((uint)this.Type.GetHashCode()).ToString(), "");
                } else
                    fs.Write(new FSItem('P') {Name = "Type", Hash = ((uint)this.Type.GetHashCode()).ToString(), ClassID = "7E161C48CA0117F8", FieldType = "Class", FieldID = "5E161CD1D20120BA"});
            }
            if (this.State != eGoalState.Started)
                fs.Write(new FSItem('P') {Name = "State", FieldID = "37336A3148063DEB", FieldType = "Enum", ClassID = "56336A13FE063933", Value = this.State.ToString()});
            if (this.CurrentValue != 0)
                fs.Write(new FSItem('P') {Name = "CurrentValue", FieldType = "Int", FieldID = "2E161B4E4001376B", Value = this.CurrentValue.ToString()});
            if (this.Stage != null) {
                if (this.Stage.QuestStage_ObjectID != 0)
                    fs.Write(new FSItem('P') {Name = "Stage", ClassID = "2E33092D2A01F553", FieldType = "Class", FieldID = "467635087B029106", StaticID = this.Stage.QuestStage_ObjectID.ToString()});
                else if (!fs.ObjSet.Contains(this.Stage.GetHashCode())) {
                    fs.ObjSet.Add(this.Stage.GetHashCode());
                    this.Stage.Save(fs, "Stage", "467635087B029106", ((uint)this.Stage.GetHashCode()).ToString(), "");
                } else
                    fs.Write(new FSItem('P') {Name = "Stage", Hash = ((uint)this.Stage.GetHashCode()).ToString(), ClassID = "2E33092D2A01F553", FieldType = "Class", FieldID = "467635087B029106"});
            }
            if (this.Goals != null)
            {
                fs.Write(new FSItem('O') {Name = "Goals", FieldID = "1F161C02D301161E", ListType = "List", FieldType = "Class", ClassID = "33F698AFEE057236", Hash = ((uint)this.Goals.GetHashCode()).ToString()});
                fs.Write(new FSItem('P') {Name = "Count", FieldType = "Int", Value = this.Goals.Count.ToString()});
                for (int iGoal = 0; iGoal < this.Goals.Count; iGoal++)
                {
                    if (this.Goals[iGoal] != null)
                    {
                        if (this.Goals[iGoal].Goal_ObjectID != 0)
                            fs.Write(new FSItem('P') {Name = "Goals[" + iGoal + "]", StaticID = this.Goals[iGoal].Goal_ObjectID.ToString()});
                        else if (!fs.ObjSet.Contains(this.Goals[iGoal].GetHashCode()))
                        {
                            fs.ObjSet.Add(this.Goals[iGoal].GetHashCode());
                            this.Goals[iGoal].Save(fs, "Goals[" + iGoal + "]", "", ((uint)this.Goals[iGoal].GetHashCode()).ToString(), "");
                        }
                        else fs.Write(new FSItem('P') {Name = "Goals[" + iGoal + "]", Hash = ((uint)this.Goals[iGoal].GetHashCode()).ToString()});
                    }
                    else
                        fs.Write(new FSItem('P') {Name = "Goals[" + iGoal + "]", Value = "null"});
                }
                fs.Write(new FSItem('E') {Name = "Goals", FieldID = "1F161C02D301161E"});
            }
            if (this.Reward != null) {
                if (this.Reward.QuestReward_ObjectID != 0)
                    fs.Write(new FSItem('P') {Name = "Reward", ClassID = "17628565070172F2", FieldType = "Class", FieldID = "0773B5920B0168E8", StaticID = this.Reward.QuestReward_ObjectID.ToString()});
                else if (!fs.ObjSet.Contains(this.Reward.GetHashCode())) {
                    fs.ObjSet.Add(this.Reward.GetHashCode());
                    this.Reward.Save(fs, "Reward", "0773B5920B0168E8", ((uint)this.Reward.GetHashCode()).ToString(), "");
                } else
                    fs.Write(new FSItem('P') {Name = "Reward", Hash = ((uint)this.Reward.GetHashCode()).ToString(), ClassID = "17628565070172F2", FieldType = "Class", FieldID = "0773B5920B0168E8"});
            }
            fs.Write(new FSItem('E') {Name = objName, FieldID = objID});
        }
        
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using(var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)) Load(fs);
            }
        }
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using(var fs = new FileStringLoader(fileName, prg)) Load(fs);
            }
        }
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
				var item_0 = sr.Read();
                if (item_0.Mode == 'E') return;
                string EID_0;
                EID_0 = item_0.FieldID;
                switch (EID_0)
                {
                    case "5E161CD1D20120BA":
                        {
                            FSItem item_1 = item_0;
                            if (item_0.FieldType == "Class" && item_0.ClassID == "7E161C48CA0117F8")
                            {
                                if (((item_1.Mode == 'E') && (item_1.FieldID == "5E161CD1D20120BA")))
                                {
                                    continue;
                                }
                                long sign_GoalType = 0;
                                uint hash_GoalType = 0u;
                                GoalType read_GoalType = null;
                                if (!string.IsNullOrEmpty(item_1.StaticID) && item_1.StaticID != "0")
                                    long.TryParse(item_1.StaticID, out sign_GoalType);
                                if (sign_GoalType != 0 && ClassCreator.StaticObjects.ContainsKey(sign_GoalType))
                                    read_GoalType = (GoalType)(ClassCreator.StaticObjects[sign_GoalType]);
                                else
                                {
                                    if (!string.IsNullOrEmpty(item_1.Hash) && item_1.Hash != "0")
                                        uint.TryParse(item_1.Hash, out hash_GoalType);
                                    if (hash_GoalType != 0u && sr.Exists(hash_GoalType))
                                        read_GoalType = (GoalType)sr.Objects[hash_GoalType];
                                    else if (item_1.Mode != 'P')
                                    {
                                        read_GoalType = new GoalType ();
                                        if (hash_GoalType != 0u)
                                            sr.Objects[hash_GoalType] = read_GoalType;
                                        read_GoalType.Load (sr);
                                    }
                                }
                                this.Type = read_GoalType;
                            }
                            else if (((item_1.Mode != 'E') || ((item_1.Mode == 'E') && (item_1.FieldID != "5E161CD1D20120BA"))))
                            {
                                //skip to end
                                do
                                {
                                    item_1 = sr.Read();
                                    if (((item_1.Mode == 'E') && (item_1.FieldID == "5E161CD1D20120BA")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                    case "37336A3148063DEB":
                        {
                            FSItem item_9 = item_0;
                            if (item_0.FieldType == "Enum" && item_0.ClassID == "56336A13FE063933")
                            {
                                if (((item_9.Mode == 'E') && (item_9.FieldID == "37336A3148063DEB")))
                                {
                                    continue;
                                }
                                eGoalState val;
                                if (!string.IsNullOrEmpty(item_9.Value))
                                    System.Enum.TryParse(item_9.Value, out val);
                                else
                                    val = eGoalState.Started;
                                this.State = val;
                            }
                            else if (((item_9.Mode != 'E') || ((item_9.Mode == 'E') && (item_9.FieldID != "37336A3148063DEB"))))
                            {
                                //skip to end
                                do
                                {
                                    item_9 = sr.Read();
                                    if (((item_9.Mode == 'E') && (item_9.FieldID == "37336A3148063DEB")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                    case "2E161B4E4001376B":
                        {
                            FSItem item_2 = item_0;
                            if (item_0.FieldType == "Int")
                            {
                                if (((item_2.Mode == 'E') && (item_2.FieldID == "2E161B4E4001376B")))
                                {
                                    continue;
                                }
                                this.CurrentValue = item_2.AsInt();
                            }
                            else if (((item_2.Mode != 'E') || ((item_2.Mode == 'E') && (item_2.FieldID != "2E161B4E4001376B"))))
                            {
                                //skip to end
                                do
                                {
                                    item_2 = sr.Read();
                                    if (((item_2.Mode == 'E') && (item_2.FieldID == "2E161B4E4001376B")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                    case "467635087B029106":
                        {
                            FSItem item_3 = item_0;
                            if (item_0.FieldType == "Class" && item_0.ClassID == "2E33092D2A01F553")
                            {
                                if (((item_3.Mode == 'E') && (item_3.FieldID == "467635087B029106")))
                                {
                                    continue;
                                }
                                long sign_QuestStage = 0;
                                uint hash_QuestStage = 0u;
                                QuestStage read_QuestStage = null;
                                if (!string.IsNullOrEmpty(item_3.StaticID) && item_3.StaticID != "0")
                                    long.TryParse(item_3.StaticID, out sign_QuestStage);
                                if (sign_QuestStage != 0 && ClassCreator.StaticObjects.ContainsKey(sign_QuestStage))
                                    read_QuestStage = (QuestStage)(ClassCreator.StaticObjects[sign_QuestStage]);
                                else
                                {
                                    if (!string.IsNullOrEmpty(item_3.Hash) && item_3.Hash != "0")
                                        uint.TryParse(item_3.Hash, out hash_QuestStage);
                                    if (hash_QuestStage != 0u && sr.Exists(hash_QuestStage))
                                        read_QuestStage = (QuestStage)sr.Objects[hash_QuestStage];
                                    else if (item_3.Mode != 'P')
                                    {
                                        read_QuestStage = new QuestStage ();
                                        if (hash_QuestStage != 0u)
                                            sr.Objects[hash_QuestStage] = read_QuestStage;
                                        read_QuestStage.Load (sr);
                                    }
                                }
                                this.Stage = read_QuestStage;
                            }
                            else if (((item_3.Mode != 'E') || ((item_3.Mode == 'E') && (item_3.FieldID != "467635087B029106"))))
                            {
                                //skip to end
                                do
                                {
                                    item_3 = sr.Read();
                                    if (((item_3.Mode == 'E') && (item_3.FieldID == "467635087B029106")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                    case "1F161C02D301161E":
                        {
                            FSItem item_6 = item_0;
                            if (item_0.ListType == "List" && item_0.FieldType == "Class" && item_0.ClassID == "33F698AFEE057236")
                            {
                                item_6 = sr.Read();
                                int Goals_count;
                                int.TryParse(item_6.Value, out Goals_count);
                                this.Goals = new List<Goal>(new Goal[Goals_count]);
                                for (int iGoal = 0; iGoal < Goals_count; iGoal++)
                                {
                                    //read field Goals.[]
                                    item_6 = sr.Read();
                                    if (item_6.Mode == 'E' && item_6.FieldID == "1F161C02D301161E")
                                        break;
                                    {
                                        long sign_Goal = 0;
                                        uint hash_Goal = 0u;
                                        Goal read_Goal = null;
                                        if (!string.IsNullOrEmpty(item_6.StaticID) && item_6.StaticID != "0")
                                            long.TryParse(item_6.StaticID, out sign_Goal);
                                        if (sign_Goal != 0 && ClassCreator.StaticObjects.ContainsKey(sign_Goal))
                                            read_Goal = (Goal)(ClassCreator.StaticObjects[sign_Goal]);
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(item_6.Hash) && item_6.Hash != "0")
                                                uint.TryParse(item_6.Hash, out hash_Goal);
                                            if (hash_Goal != 0u && sr.Exists(hash_Goal))
                                                read_Goal = (Goal)sr.Objects[hash_Goal];
                                            else if (item_6.Mode != 'P')
                                            {
                                                read_Goal = new Goal ();
                                                if (hash_Goal != 0u)
                                                    sr.Objects[hash_Goal] = read_Goal;
                                                read_Goal.Load (sr);
                                            }
                                        }
                                        this.Goals[iGoal] = read_Goal;
                                    }
                                }
                            }
                            if (((item_6.Mode != 'E') || ((item_6.Mode == 'E') && (item_6.FieldID != "1F161C02D301161E"))))
                            {
                                //skip to end
                                do
                                {
                                    item_6 = sr.Read();
                                    if (((item_6.Mode == 'E') && (item_6.FieldID == "1F161C02D301161E")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                    case "0773B5920B0168E8":
                        {
                            FSItem item_8 = item_0;
                            if (item_0.FieldType == "Class" && item_0.ClassID == "17628565070172F2")
                            {
                                if (((item_8.Mode == 'E') && (item_8.FieldID == "0773B5920B0168E8")))
                                {
                                    continue;
                                }
                                long sign_QuestReward = 0;
                                uint hash_QuestReward = 0u;
                                QuestReward read_QuestReward = null;
                                if (!string.IsNullOrEmpty(item_8.StaticID) && item_8.StaticID != "0")
                                    long.TryParse(item_8.StaticID, out sign_QuestReward);
                                if (sign_QuestReward != 0 && ClassCreator.StaticObjects.ContainsKey(sign_QuestReward))
                                    read_QuestReward = (QuestReward)(ClassCreator.StaticObjects[sign_QuestReward]);
                                else
                                {
                                    if (!string.IsNullOrEmpty(item_8.Hash) && item_8.Hash != "0")
                                        uint.TryParse(item_8.Hash, out hash_QuestReward);
                                    if (hash_QuestReward != 0u && sr.Exists(hash_QuestReward))
                                        read_QuestReward = (QuestReward)sr.Objects[hash_QuestReward];
                                    else if (item_8.Mode != 'P')
                                    {
                                        read_QuestReward = new QuestReward ();
                                        if (hash_QuestReward != 0u)
                                            sr.Objects[hash_QuestReward] = read_QuestReward;
                                        read_QuestReward.Load (sr);
                                    }
                                }
                                this.Reward = read_QuestReward;
                            }
                            else if (((item_8.Mode != 'E') || ((item_8.Mode == 'E') && (item_8.FieldID != "0773B5920B0168E8"))))
                            {
                                //skip to end
                                do
                                {
                                    item_8 = sr.Read();
                                    if (((item_8.Mode == 'E') && (item_8.FieldID == "0773B5920B0168E8")))
                                        break;
                                }
                                while (!sr.EndFile);
                            }
                        }
                        continue;

                }
            }
        }

        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader (data)) {
                if (sr.RootObject != null) {
                    ReadItem r = sr.RootObject.ReadObject ("QuestGoal");
                    try {
                        if ((r != null) && (r.Fields != null) && (r.Fields.Count > 0))
                            this.LoadMod (r);
                    } catch (System.Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free ();
                    }
                }
            }
        }
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            long sign;
            ReadItem el;
            ReadItem field_list;
            string str_QuestGoal;
            if (sr.Exists ("Type")) {
                el = sr.ReadObject ("Type");
                if (el != null) {
                    if (el.Exists ("ValueID")) {
                        sign = el.ReadInt64 ("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey (sign))
                            this.Type = (GoalType)(ClassCreator.AllStaticObjects [sign]);
                    } else
                        if (this.Type != null) this.Type.LoadMod (el);
                }
            }
            if (sr.Exists ("State")) {
                eGoalState val;
                str_QuestGoal = sr.ReadString ("State");
                if (!string.IsNullOrEmpty(str_QuestGoal))
                    System.Enum.TryParse(str_QuestGoal, out val);
                else
                    val = eGoalState.Started;
                this.State = val;
            }
            if (sr.Exists ("CurrentValue"))
                this.CurrentValue = sr.ReadInt32 ("CurrentValue");
            if (sr.Exists ("Stage")) {
                el = sr.ReadObject ("Stage");
                if (el != null) {
                    if (el.Exists ("ValueID")) {
                        sign = el.ReadInt64 ("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey (sign))
                            this.Stage = (QuestStage)(ClassCreator.AllStaticObjects [sign]);
                    } else
                        if (this.Stage != null) this.Stage.LoadMod (el);
                }
            }
            field_list = sr.ReadObject("Goals");
            if (field_list != null)
            {
                foreach (var el2 in field_list.Fields)
                {
                    long id = 0;
                    if (el2.Value.Exists("StaticObjectID"))
                    {
                        id = el2.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        Goal goal_el = null;
                        foreach (Goal x in this.Goals)
                            if (x.Static_ObjectID == id)
                            {
                                goal_el = x;
                                break;
                            }
                        if (goal_el != null)
                            goal_el.LoadMod(el2.Value);
                        else
                        {
                            if (sr.Exists("Goals"))
                            {
                                goal_el = new Goal();
                                goal_el.LoadMod(el2.Value);
                                this.Goals.Add(goal_el);
                                if (el2.Value.Exists("StaticObjectID"))
                                {
                                    goal_el.Goal_ObjectID = el2.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[goal_el.Goal_ObjectID] = goal_el;
                                    ClassCreator.AllStaticObjects[goal_el.Goal_ObjectID] = goal_el;
                                }
                            }
                        }
                    }
                }
            }
            if (sr.Exists("Reward"))
            {
                el = sr.ReadObject("Reward");
                if (el != null)
                {
                    if (el.Exists("ValueID"))
                    {
                        sign = el.ReadInt64("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey(sign))
                            this.Reward = (QuestReward)(ClassCreator.AllStaticObjects[sign]);
                    }
                    else
                        if (this.Reward != null) this.Reward.LoadMod(el);
                }
            }
        }
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader (data)) {
                if (sr.RootObject != null) {
                    ReadItem r = sr.RootObject.ReadObject ("QuestGoal");
                    try {
                        if ((r != null) && (r.Fields != null) && (r.Fields.Count > 0))
                            this.InitMod (r);
                    } catch (System.Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free ();
                    }
                }
            }
        }
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            long sign;
            ReadItem el;
            ReadItem field_list;
            if (sr.Exists ("Type")) {
                el = sr.ReadObject ("Type");
                if (el != null) {
                    if (el.Exists ("ValueID")) {
                        sign = el.ReadInt64 ("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey (sign))
                            this.Type = (GoalType)(ClassCreator.AllStaticObjects [sign]);
                    }
                }
            }
            if (sr.Exists ("Stage")) {
                el = sr.ReadObject ("Stage");
                if (el != null) {
                    if (el.Exists ("ValueID")) {
                        sign = el.ReadInt64 ("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey (sign))
                            this.Stage = (QuestStage)(ClassCreator.AllStaticObjects [sign]);
                    }
                }
            }
            field_list = sr.ReadObject("Goals");
            if (field_list != null)
            {
                foreach (var el2 in field_list.Fields)
                {
                    long id = 0;
                    if (el2.Value.Exists("StaticObjectID"))
                    {
                        id = el2.Value.ReadInt64("StaticObjectID");
                    }
                    if (id != 0)
                    {
                        Goal goal_el = null;
                        foreach (Goal x in this.Goals)
                            if (x.Static_ObjectID == id)
                            {
                                goal_el = x;
                                break;
                            }
                        if (goal_el != null)
                            goal_el.InitMod(el2.Value);
                    }
                }
            }
            if (sr.Exists("Reward"))
            {
                el = sr.ReadObject("Reward");
                if (el != null)
                {
                    if (el.Exists("ValueID"))
                    {
                        sign = el.ReadInt64("ValueID");
                        if (sign != 0 && ClassCreator.AllStaticObjects.ContainsKey(sign))
                            this.Reward = (QuestReward)(ClassCreator.AllStaticObjects[sign]);
                    }
                }
            }
        }
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
                tag_name = "QuestGoal";
            using (GStringWriter sw = new GStringWriter ()) {
                this.Serialize (sw, tag_name);
                return sw.ToString ();
            }
        }
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
                tag_name = "QuestGoal";
            if (sw == null)
                sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 3320872544814306387L);
            if (this.Type != null) {
                if (this.Type.GoalType_ObjectID != 0)
                    sw.WriteField ("Type.ObjectID", this.Type.GoalType_ObjectID);
                else {
                    sw.WriteField ("Type.Hash", this.Type.GetHashCode ());
                    if (!sw.ObjSet.Contains (this.Type.GetHashCode ())) {
                        this.Type.Serialize (sw, "Type");
                        sw.ObjSet.Add (this.Type.GetHashCode ());
                    }
                }
            }
            if(this.State != eGoalState.Started)
                sw.WriteField("State", this.State.ToString());
            sw.WriteField("CurrentValue", this.CurrentValue);
            if (this.Stage != null) {
                if (this.Stage.QuestStage_ObjectID != 0)
                    sw.WriteField ("Stage.ObjectID", this.Stage.QuestStage_ObjectID);
                else {
                    sw.WriteField ("Stage.Hash", this.Stage.GetHashCode ());
                    if (!sw.ObjSet.Contains (this.Stage.GetHashCode ())) {
                        this.Stage.Serialize (sw, "Stage");
                        sw.ObjSet.Add (this.Stage.GetHashCode ());
                    }
                }
            }
            if (this.Goals != null)
            {
                sw.WriteObject("Goals");
                sw.WriteField("Count", this.Goals.Count);
                for (int iGoal = 0; iGoal < this.Goals.Count; iGoal++)
                {
                    if (this.Goals[iGoal] != null)
                    {
                        if (this.Goals[iGoal].Goal_ObjectID != 0)
                            sw.WriteField("Goals[" + iGoal + "].ObjectID", this.Goals[iGoal].Goal_ObjectID);
                        else
                        {
                            sw.WriteField("Goals[" + iGoal + "].Hash", this.Goals[iGoal].GetHashCode());
                            if (!sw.ObjSet.Contains(this.Goals[iGoal].GetHashCode()))
                            {
                                this.Goals[iGoal].Serialize(sw, "Goals[" + iGoal + "]");
                                sw.ObjSet.Add(this.Goals[iGoal].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("Goals");
            }
            if (this.Reward != null)
            {
                if (this.Reward.QuestReward_ObjectID != 0)
                    sw.WriteField("Reward.ObjectID", this.Reward.QuestReward_ObjectID);
                else
                {
                    sw.WriteField("Reward.Hash", this.Reward.GetHashCode());
                    if (!sw.ObjSet.Contains(this.Reward.GetHashCode()))
                    {
                        this.Reward.Serialize(sw, "Reward");
                        sw.ObjSet.Add(this.Reward.GetHashCode());
                    }
                }
            }
            sw.WriteEndObject(tag_name);
        }
        public static QuestGoal Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
                tag_name = "QuestGoal";
            using (GStringReader sr = new GStringReader (data)) {
                if (sr.RootObject != null) {
                    ReadItem r = sr.RootObject.ReadObject (tag_name);
                    try {
                        if ((r != null) && (r.Fields != null) && (r.Fields.Count > 0)) {
                            QuestGoal obj = new QuestGoal ();
                            if (r.ReadInt64 ("ClassID") == 3320872544814306387L)
                                obj.Deserialize (r, isStatic);
                            return obj;
                        }
                    } catch (System.Exception ex) {
                        throw ex;
                    } finally {
                        sr.RootObject.Free ();
                    }
                }
            }
            return null;
        }
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            Type = null;
            Stage = null;
            Goals = new List<Goal>();
            Reward = null;
            if (sr == null) return;
            int hash;
            long static_id;
            string str_QuestGoal;
            ReadItem field_list;
            int Goals_count;
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                this.QuestGoal_ObjectID = sr.ReadInt64("StaticObjectID");
                if (this.QuestGoal_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.QuestGoal_ObjectID))
                    ClassCreator.AllStaticObjects[this.QuestGoal_ObjectID] = this;
            }
            if (sr.Exists("Type.ObjectID"))
            {
                static_id = sr.ReadInt64("Type.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    this.Type = (GoalType)(ClassCreator.StaticObjects[static_id]);
            }
            else if (sr.Exists("Type") || sr.Exists("Type.Hash"))
            {
                hash = sr.ReadInt32("Type.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                    this.Type = (GoalType)sr.StringReader.Objects[hash];
                else
                {
                    this.Type = new GoalType ();
                    ReadItem n_el = sr.ReadObject("Type");
                    this.Type.Deserialize(n_el, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = this.Type;
                }
            }
            str_QuestGoal = sr.ReadString("State");
            eGoalState val;
            if (!string.IsNullOrEmpty(str_QuestGoal)) System.Enum.TryParse(str_QuestGoal, out val); //standard
            else val = eGoalState.Started;
            this.State = val;
            this.CurrentValue = sr.ReadInt32("CurrentValue");
            if (sr.Exists("Stage.ObjectID"))
            {
                static_id = sr.ReadInt64("Stage.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    this.Stage = (QuestStage)(ClassCreator.StaticObjects[static_id]);
            }
            else if (sr.Exists("Stage") || sr.Exists("Stage.Hash"))
            {
                hash = sr.ReadInt32("Stage.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                    this.Stage = (QuestStage)sr.StringReader.Objects[hash];
                else
                {
                    this.Stage = new QuestStage ();
                    ReadItem n_el = sr.ReadObject("Stage");
                    this.Stage.Deserialize(n_el, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = this.Stage;
                }
            }
            field_list = sr.ReadObject("Goals");
            if (field_list != null)
            {
                Goals_count = field_list.ReadInt32("Count");
                this.Goals = new List<Goal>(new Goal[Goals_count]);
                for (int iGoal = 0; iGoal < Goals_count; iGoal++)
                {
                    if (field_list.Exists("Goals[" + iGoal + "].ObjectID"))
                    {
                        static_id = field_list.ReadInt64("Goals[" + iGoal + "].ObjectID");
                        if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                            this.Goals[iGoal] = (Goal)(ClassCreator.StaticObjects[static_id]);
                    }
                    else if (field_list.Exists("Goals[" + iGoal + "]") || field_list.Exists("Goals[" + iGoal + "].Hash"))
                    {
                        hash = field_list.ReadInt32("Goals[" + iGoal + "].Hash");
                        if (hash != 0 && field_list.StringReader.Exists(hash))
                            this.Goals[iGoal] = (Goal)field_list.StringReader.Objects[hash];
                        else
                        {
                            this.Goals[iGoal] = new Goal();
                            ReadItem n_el = field_list.ReadObject("Goals[" + iGoal + "]");
                            this.Goals[iGoal].Deserialize(n_el, isStatic);
                            if (hash != 0)
                                field_list.StringReader.Objects[hash] = this.Goals[iGoal];
                        }
                    }
                }
            }
            if (sr.Exists("Reward.ObjectID"))
            {
                static_id = sr.ReadInt64("Reward.ObjectID");
                if (static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
                    this.Reward = (QuestReward)(ClassCreator.StaticObjects[static_id]);
            }
            else if (sr.Exists("Reward") || sr.Exists("Reward.Hash"))
            {
                hash = sr.ReadInt32("Reward.Hash");
                if (hash != 0 && sr.StringReader.Exists(hash))
                    this.Reward = (QuestReward)sr.StringReader.Objects[hash];
                else
                {
                    this.Reward = new QuestReward ();
                    ReadItem n_el = sr.ReadObject("Reward");
                    this.Reward.Deserialize(n_el, isStatic);
                    if (hash != 0)
                        sr.StringReader.Objects[hash] = this.Reward;
                }
            }
        }

    }
}
