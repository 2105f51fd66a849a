/*
 * Holds a reference to an environmental effect plus two integers, Count and Power, and converts
 * them to and from several persistence forms: packed dictionaries (Pack/UnPack), plain binary,
 * tagged version-tolerant binary, a line-item text format (Save/Load) and a string object format
 * (Serialize/Deserialize), with LoadMod and InitMod applying overlays to an existing instance.
 * Each writer stores the EnviromentalEffect field in one of three forms: a static-object ID, a
 * back-reference to an object already written in the same pass, or a full nested body. The
 * matching reader resolves these forms in the same order, so an effect shared by several triggers
 * comes back as one instance. Each reader must consume fields in exactly the order its writer
 * emits them. Static objects come from the ClassCreator registries.
 */
namespace LogicEngine
{
	public class EnviromentalEffectTrigger : BaseObject, IPackable, IClonable
	{
		/// <summary>
		/// Raised only by the parameterless constructor, so instances from UnPack,
		/// DeserializeObject and Deserialize raise it, while clones made through the copy
		/// constructor do not.
		/// </summary>
		public static System.Action<EnviromentalEffectTrigger> OnObjectCreated;
		/// <summary>
		/// Pack_Num is the entry index this object received in the last packing pass, and Pack_ID
		/// is that pass's stamp; together they let a second visit in the same pass return a
		/// reference instead of packing again.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		/// <summary>
		/// Returned through Static_ObjectID. It is set only by Deserialize when isStatic is true,
		/// and a nonzero value registered in ClassCreator.StaticObjects makes Pack emit a static
		/// reference.
		/// </summary>
		public long EnviromentalEffectTrigger_ObjectID;
		private delegate void DReadEnviromentalEffectTriggerField(GBufferReader br, EnviromentalEffectTrigger obj);
		/// <summary>
		/// Maps a field tag string to the reader for that field. Each field is registered under
		/// both its hash-form tag and its name/type-form tag, so a stream written with either form
		/// can be matched.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, DReadEnviromentalEffectTriggerField> ReadField;

		public EnviromentalEffectType EnviromentalEffect;
		public int Count;
		public int Power;
		public override string EditorObjectName { get; set; }



		public override long Static_ObjectID
		{
			get { return EnviromentalEffectTrigger_ObjectID; }
		}

		/// <summary>
		/// Runs once before first use and fills ReadField. The version-tolerant reader depends on
		/// it, and any field added to the version-safe writer needs a matching entry here.
		/// </summary>
		static EnviromentalEffectTrigger()
		{
			ReadField = new System.Collections.Generic.Dictionary<string, DReadEnviromentalEffectTriggerField>();
			// Chained assignment stores the same delegate under both keys.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = (GBufferReader br, EnviromentalEffectTrigger obj) => {
				obj.ID = br.ReadInt64();
			};
			// Decodes the marker written by SerializeBinVersionSafe: -1 means null, -2 is followed
			// by a long static ID, and any other value is the object's hash. A hash already seen
			// by this reader reuses the earlier instance; otherwise a type name string and a full
			// body follow.
			ReadField[Utils.GetHash("EnviromentalEffect", "EnviromentalEffectType")] = ReadField[Utils.GetHash(8636788161189608508, 4433242063748169440)] = (GBufferReader br, EnviromentalEffectTrigger obj) => {
			    int id = 0;
			    id = br.ReadInt32();
			    if(id == -1)
			    {
			    	obj.EnviromentalEffect = null;
			    }
			    else if(id == -2)
			    {
			    	var staticID = br.ReadInt64();
			    	// A zero or unregistered static ID yields null rather than an error.
			    	if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
			    		obj.EnviromentalEffect = (EnviromentalEffectType)ClassCreator.StaticObjects[staticID];
			    	else
			    		obj.EnviromentalEffect = null;
			    }
			    else if(br.ContainReadObject(id))
			    {
			    	obj.EnviromentalEffect = (EnviromentalEffectType)br.GetReadObject(id);
			    }
			    else
			    {
			    	// An unknown type name gives null and nothing more is read for this field; the
			    	// caller then moves to the end offset stored for the field.
			    	obj.EnviromentalEffect = ClassCreator.Create(br.ReadString()) as EnviromentalEffectType;
			    	if(obj.EnviromentalEffect != null)
			    	{
				     	// Registering the id before reading the body lets any nested reference
				     	// back to the same hash resolve to this instance.
				     	br.AddToReadObject(id, obj.EnviromentalEffect);
				    	// The type name was already consumed above, so the body read starts at the
				    	// nested field count.
				    	obj.EnviromentalEffect.DeserializeBinVersionSafe(br);
				    }
			    }
			};
			ReadField[Utils.GetHash("Count", "int")] = ReadField[Utils.GetHash(8564730684239871725L, 1)] = (GBufferReader br, EnviromentalEffectTrigger obj) => {
				obj.Count = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(8046056902582591742L, 1)] = (GBufferReader br, EnviromentalEffectTrigger obj) => {
				obj.Power = br.ReadInt32();
			};
		}

		/// <summary>
		/// Plain constructor; every field stays at its default until a reader or CopyFrom fills it.
		/// </summary>
		public EnviromentalEffectTrigger()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Adds no fields of its own; the list contents come entirely from the base implementation.
		/// </summary>
		public override void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list);
		}

		public override void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}

		~EnviromentalEffectTrigger()
		{

		}

        /// <summary>
        /// Shallow copy that keeps the source's ID. The effect reference is shared with the source,
        /// not duplicated, and a null source leaves this object unchanged.
        /// </summary>
        public void CopyFrom(EnviromentalEffectTrigger obj)
        {
			if(obj == null) return;
						this.ID = obj.ID;
						this.EnviromentalEffect = obj.EnviromentalEffect;
						this.Count = obj.Count;
						this.Power = obj.Power;
		}

		/// <summary>
		/// Gives the copy a fresh ID from Uin.NewUIN while sharing the source's effect instance.
		/// Pack_ID, Pack_Num and the static object ID are not copied, so the clone packs as a new
		/// object.
		/// </summary>
		public EnviromentalEffectTrigger(EnviromentalEffectTrigger obj)
		{
			if(obj == null) return;
				this.ID = Uin.NewUIN;
						if(obj.EnviromentalEffect != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.EnviromentalEffect.Static_ObjectID))
					this.EnviromentalEffect = obj.EnviromentalEffect;
				else
					this.EnviromentalEffect = obj.EnviromentalEffect;
			}
		else
			this.EnviromentalEffect = null;
						this.Count = obj.Count;
						this.Power = obj.Power;
		}

		/// <summary>
		/// Resets the referenced effect object itself, not just this field. Any other trigger
		/// holding the same instance sees it cleared, and this trigger's reference stays set.
		/// </summary>
		public override void Clear()
		{			if(this.EnviromentalEffect != null)
				this.EnviromentalEffect.Clear();
						this.Count = 0;
						this.Power = 0;
			base.Clear();
		}

		/// <summary>
		/// All three clone entry points go through the copy constructor, so each gets a new ID and
		/// a shared effect reference.
		/// </summary>
		public EnviromentalEffectTrigger Clone()
		{
			return new EnviromentalEffectTrigger(this);
		}
		public object CloneObject()
		{
			return new EnviromentalEffectTrigger(this);
		}
		public BaseObject CloneParent()
		{
			return new EnviromentalEffectTrigger(this);
		}

		public override System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> PackObject()
		{
			var res = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
			// ClassCreator.NewPackID gives each call a new pass stamp: objects already packed in
			// this pass have a matching Pack_ID and are written as a reference, not packed again.
			long packID = ClassCreator.NewPackID();
			Pack(res, packID);
			return res;
		}

		/// <summary>
		/// Returns a token of the form "TypeName#n". A registered static object yields its static
		/// ID; an object already packed under this packID yields its earlier Pack_Num; otherwise a
		/// new dictionary is appended to the list. For example, if AddItem returns 3, the result is
		/// "EnviromentalEffectTrigger#3", and a later visit in the same pass returns that same
		/// string without adding a second entry.
		/// </summary>
		public override object Pack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long packID)
		{
			string obj_type = this.GetType().Name;
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
			{
				return obj_type + "#" + Static_ObjectID;
			}
			if(Pack_ID == packID)
				return obj_type + "#" + Pack_Num;

			var res = new System.Collections.Generic.Dictionary<string, object>();
			int pack_num = Global.AddItem(packList,res);
			// The stamp is set before the child effect is packed, so a cycle leading back here
			// gets a reference instead of recursing forever.
			Pack_ID = packID;
			Pack_Num = pack_num;
			res["Pack_Num"] = pack_num;

			// Zero-valued fields are omitted and UnPack leaves them at their defaults. The ID is
			// stored as a string and read back with Convert.ToInt64.
			if(ID != 0)
				res["ID"] = ID.ToString();
			if(this.EnviromentalEffect != null)
				res["EnviromentalEffect"] = this.EnviromentalEffect.Pack(packList, packID);
			if(Count != 0)
				res["Count"] = Count;
			if(Power != 0)
				res["Power"] = Power;

			return obj_type + "#" + pack_num;
		}

		/// <summary>
		/// The root object is always entry 0. objList maps entry indexes to the objects already
		/// built, so repeated references share one instance.
		/// </summary>
		public static EnviromentalEffectTrigger UnPackObject(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				var objList = new System.Collections.Generic.Dictionary<int, object>();
				return (EnviromentalEffectTrigger)UnPack(packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// An id whose upper 32 bits are nonzero is looked up as a static object. Otherwise it is
		/// an index into packList: id 5 gives 5 &gt;&gt; 32 = 0 and reads entry 5. A negative id
		/// also shifts to nonzero and takes the static branch. Out-of-range indexes and unknown
		/// static IDs return null.
		/// </summary>
		public static object UnPack(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> packList, long id, System.Collections.Generic.Dictionary<int, object> objList)
		{
		    if(id >> 32 != 0)
		    {
		    	if(ClassCreator.StaticObjects.ContainsKey(id))
		    		return ClassCreator.StaticObjects[id];
		    }
		    else
		    {
		    	int obj_num = (int)id;
		    	object readObj;
				if(objList.TryGetValue(obj_num, out readObj))
					return readObj;
				if(obj_num < packList.Count)
				{
					var values = packList[obj_num];

					var res = new EnviromentalEffectTrigger();
					// The object is registered before its fields are read, so an entry that refers
					// back to obj_num gets this instance.
					objList[obj_num] = res;

					if(values.TryGetValue("Pack_Num", out readObj))
						res.Pack_Num = System.Convert.ToInt32(readObj);

					if(values.TryGetValue("ID", out readObj))
						res.ID = System.Convert.ToInt64(readObj);

					if(values.TryGetValue("EnviromentalEffect", out readObj))
						res.EnviromentalEffect = (EnviromentalEffectType)ClassCreator.UnPack(readObj, packList, objList);

					if(values.TryGetValue("Count", out readObj))
						res.Count = System.Convert.ToInt32(readObj);

					if(values.TryGetValue("Power", out readObj))
						res.Power = System.Convert.ToInt32(readObj);

					return res;
				}
			}
			return null;
		}


		public override void SerializeToBinFile(string fileName)
		{
            System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The writer is disposed only after ToArray has copied its contents.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Writes a fixed layout with no field tags: type name, ID, effect marker, Count, Power.
		/// DeserializeBin reads the same sequence starting at ID, because a containing reader (like
		/// the one for EnviromentalEffect here) consumes the type name through ClassCreator.Create
		/// first.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("EnviromentalEffectTrigger");
						bw.Write(this.ID); // field: ID, type:long
						if(this.EnviromentalEffect == null)
			{
				bw.Write((int)-1);
			}
			else if(this.EnviromentalEffect.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(this.EnviromentalEffect.Static_ObjectID);
			}
			else
			{
				// HashID serves as the back-reference key. ContainSavedObject is tracked per
				// writer, so a shared effect is written in full once per buffer and as its hash
				// alone after that.
				var hash = this.EnviromentalEffect.HashID;
				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					// The body is written with SerializeBin and read back with DeserializeBin.
					this.EnviromentalEffect.SerializeBin(bw);
				}    // field: EnviromentalEffect, type:EnviromentalEffectType
			}
						bw.Write(this.Count); // field: Count, type:int
						bw.Write(this.Power); // field: Power, type:int
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
            System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (var bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Layout: type name, field count, then for each field a hash tag, a name/type tag, an int
		/// end position, and the value. This lets a reader skip fields it does not recognise.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("EnviromentalEffectTrigger");

						// This count must equal the number of field blocks below, because
						// DeserializeBinVersionSafe reads exactly this many fields.
						bw.Write(4);

						bw.Write(Utils.GetHash(3567536618255688389, 8));
						bw.Write(Utils.GetHash("ID", "long"));
						// The start position is only a placeholder. Once the value is written, the
						// writer seeks back, overwrites it with the end position, and returns. For
						// example, if the placeholder sits at 100 and the value ends at 112, then
						// 112 is written at 100 and writing resumes at 112.
						int posID_sizeBegin = bw.Position;
						bw.Write(posID_sizeBegin);
						bw.Write(this.ID); // field: ID, type:long

						int posID_sizeEnd = bw.Position;
						bw.Position = posID_sizeBegin;
						bw.Write(posID_sizeEnd);
						bw.Position = posID_sizeEnd;

						bw.Write(Utils.GetHash(8636788161189608508, 4433242063748169440));
						bw.Write(Utils.GetHash("EnviromentalEffect", "EnviromentalEffectType"));
						posID_sizeBegin = bw.Position;
						bw.Write(posID_sizeBegin);

						if(this.EnviromentalEffect == null)
			{
				bw.Write((int)-1);
			}
			else if(this.EnviromentalEffect.Static_ObjectID != 0)
			{
				bw.Write((int)-2);
				bw.Write(this.EnviromentalEffect.Static_ObjectID);
			}
			else
			{
				var hash = this.EnviromentalEffect.HashID;
				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					this.EnviromentalEffect.SerializeBinVersionSafe(bw);
				}    // field: EnviromentalEffect, type:EnviromentalEffectType
			}
						// When the effect is written in full, this end position covers its whole
						// nested body, so a reader that skips the field also skips the body.
						posID_sizeEnd = bw.Position;
						bw.Position = posID_sizeBegin;
						bw.Write(posID_sizeEnd);
						bw.Position = posID_sizeEnd;

						bw.Write(Utils.GetHash(8564730684239871725, 1));
						bw.Write(Utils.GetHash("Count", "int"));
						posID_sizeBegin = bw.Position;
						bw.Write(posID_sizeBegin);
						bw.Write(this.Count); // field: Count, type:int

						posID_sizeEnd = bw.Position;
						bw.Position = posID_sizeBegin;
						bw.Write(posID_sizeEnd);
						bw.Position = posID_sizeEnd;

						bw.Write(Utils.GetHash(8046056902582591742, 1));
						bw.Write(Utils.GetHash("Power", "int"));
						posID_sizeBegin = bw.Position;
						bw.Write(posID_sizeBegin);
						bw.Write(this.Power); // field: Power, type:int

						posID_sizeEnd = bw.Position;
						bw.Position = posID_sizeBegin;
						bw.Write(posID_sizeEnd);
						bw.Position = posID_sizeEnd;
					}

		public override void DeserializeFromBinFile(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
	            DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads in SerializeBin order, starting at ID and using the same -1, -2 and hash markers
		/// for the effect.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int id = 0;
						this.ID = br.ReadInt64();
						id = br.ReadInt32();
			if(id == -1)
			{
				this.EnviromentalEffect = null;
			}
			else if(id == -2)
			{
				var staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
					this.EnviromentalEffect = (EnviromentalEffectType)ClassCreator.StaticObjects[staticID];
				else
					this.EnviromentalEffect = null;
			}
			else if(br.ContainReadObject(id))
			{
				this.EnviromentalEffect = (EnviromentalEffectType)br.GetReadObject(id);
			}
			else
			{
				this.EnviromentalEffect = ClassCreator.Create(br.ReadString()) as EnviromentalEffectType;
				if(this.EnviromentalEffect != null)
				{
					// Registered before the body is read so that nested back-references resolve to
					// this instance.
					br.AddToReadObject(id, this.EnviromentalEffect);
					this.EnviromentalEffect.DeserializeBin(br);
				}
			}
						this.Count = br.ReadInt32();
						this.Power = br.ReadInt32();
					}
		public static EnviromentalEffectTrigger DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Builds a new instance, which raises OnObjectCreated, and then fills it from the reader.
		/// </summary>
		public static EnviromentalEffectTrigger DeserializeObject(GBufferReader br)
		{
			var res = new EnviromentalEffectTrigger();
			res.DeserializeBin(br);
			return res;
		}
		/// <summary>
		/// Any exception stops the loop, is logged through Error.AddError, and makes the method
		/// return false. Fields read before the failure keep their new values. Because the count
		/// comes from the data, a stream with extra or unknown fields still loads.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}catch(System.Exception ex)
			{
				result = false;
				Error.AddError(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Tries the hash tag first, then the name/type tag, and otherwise skips the field. It
		/// always finishes by seeking to the stored end position, so a reader that consumed fewer
		/// bytes, such as an unknown effect type returning null, still lands on the next field. A
		/// hash miss is logged even when the name tag then succeeds.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			var hash = br.ReadString(); // hash
			var hashName = br.ReadString();
			// The writer stores an absolute end position here, not a length.
			var position = br.ReadInt32(); // size
			if(ReadField.ContainsKey(hash))
			{
				ReadField[hash](br, this);
				br.Position = position;
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID EnviromentalEffectTrigger." + hashName + " not found. Try load by hashName...");
			if(ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
				br.Position = position;
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName EnviromentalEffectTrigger." + hashName + " not found. Goto next field.");
			br.Position = position;
			// not found field
			return;
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
	            DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
	            DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (var br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static EnviromentalEffectTrigger DeserializeObjectVersionSafe(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static EnviromentalEffectTrigger DeserializeObjectVersionSafe(GBufferReader br)
		{
			var res = new EnviromentalEffectTrigger();
			res.DeserializeBinVersionSafe(br);
			return res;
		}

		/// <summary>
		/// Counts progress steps: one to begin, one to end, one for each nonzero scalar, and for
		/// the effect either one step (static, or already counted) or the nested object's own
		/// total. pc.ObjSet ensures a shared effect is expanded only once, as Save does with
		/// fs.ObjSet. For example, ID 5, Count 0, Power 2 and a static effect give 1+1+1+1+1 = 5.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;         // begin object
	        

			if(ID != 0)
				pc.IncMax(1); // 

						if(this.EnviromentalEffect != null) { //class class
				if(this.EnviromentalEffect.EnviromentalEffectType_ObjectID != 0)
					pc.IncMax(1);
				else
				if(!pc.ObjSet.Contains(this.EnviromentalEffect.GetHashCode()))
				{
					pc.ObjSet.Add(this.EnviromentalEffect.GetHashCode());
					this.EnviromentalEffect.CalcMaxSize(pc);
				} else {
					pc.IncMax(1);
				}
			} // class
			if(Count != 0)
				pc.IncMax(1); // 
			if(Power != 0)
				pc.IncMax(1); // 


			pc.MaxValue++;         // end object
        }

		/// <summary>
		/// When a progress tracker is given, its maximum is computed before writing so progress can
		/// be reported against it. The text is built in memory and written to the file in one call,
		/// whereas SaveStr hands the file name to the saver itself.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg!=null)
                CalcMaxSize(prg);

			byte[] data = null;

			using (var fs = new FileStringSaver(prg))
			{
                Save(fs, "EnviromentalEffectTrigger", "7CDC090684017A21", ((uint)this.GetHashCode()).ToString());

				data = fs.ToArray();
            }
			System.IO.File.WriteAllBytes(fileName, data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg!=null)
                CalcMaxSize(prg);
			
			using (var fs = new FileStringSaver(fileName, prg))
			{
                Save(fs, "EnviromentalEffectTrigger", "7CDC090684017A21", ((uint)this.GetHashCode()).ToString());
            }
		}

		/// <summary>
		/// Emits an 'O' item, then a 'P' item per nonzero field, then an 'E' item carrying objID;
		/// Load stops at that 'E'. An empty objID drops ClassID, FieldType and FieldID from the
		/// opening item. The effect is written as a StaticID property, as a nested object the first
		/// time it appears, or as a Hash-only property on later appearances.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "7CDC090684017A21", FieldID = objID, KeyValue = key, Hash = objHash});
						else
			fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			
								if(ID != 0)
				{
					fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
				}
				if(this.EnviromentalEffect != null)    // class class
				{
					if(this.EnviromentalEffect.EnviromentalEffectType_ObjectID != 0)
					{
						fs.Write(new FSItem('P'){Name = "EnviromentalEffect", ClassID = "3D860A2B2D077EE0", FieldType = "Class", FieldID = "77DC0912AC017C3C", StaticID = this.EnviromentalEffect.EnviromentalEffectType_ObjectID.ToString()});
					} 
					else
					if(!fs.ObjSet.Contains(this.EnviromentalEffect.GetHashCode()))
					{
						fs.ObjSet.Add(this.EnviromentalEffect.GetHashCode());
						this.EnviromentalEffect.Save(fs, "EnviromentalEffect", "77DC0912AC017C3C", ((uint)this.EnviromentalEffect.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P'){Name = "EnviromentalEffect", Hash = ((uint)this.EnviromentalEffect.GetHashCode()).ToString(), ClassID = "3D860A2B2D077EE0", FieldType = "Class", FieldID = "77DC0912AC017C3C"});
					}
				}
				if(Count != 0)
				{
					fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", FieldID = "76DC092DEF017EED", Value = Count.ToString()});
				}
				if(Power != 0)
				{
					fs.Write(new FSItem('P'){Name = "Power", FieldType = "Int", FieldID = "6FA9561F8103E0FE", Value = Power.ToString()});
				}
							
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
        {
        	if(System.IO.File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(fs);
				}
	        }
        }

		public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
        	if(System.IO.File.Exists(fileName))
			{
				using (var fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
	        }
        }

		/// <summary>
		/// Dispatches items by FieldID until an 'E' item, which closes this object; unknown
		/// FieldIDs fall through and are ignored. A nested effect's Load consumes items up to its
		/// own 'E', so this loop resumes after it. An item of the wrong type makes the loop skip
		/// ahead to the 'E' item with the same FieldID.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem it = sr.Read();
				if(it.Mode == 'E')   return;
				switch(it.FieldID)
				{
					case "31826FA7165422C5":
					{
						if(it.FieldType == "Long")
						{
							if(it.Mode == 'E' && it.FieldID == "31826FA7165422C5")
								continue;
							this.ID = it.AsLong();
						}
						else
						{
							if(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "31826FA7165422C5"))
								continue;
							do
							{
								it = sr.Read();
								if(it.Mode == 'E' && it.FieldID == "31826FA7165422C5")
									break;
							}
							while(!sr.EndFile);
						}
					}
				    break;
					case "77DC0912AC017C3C":
					{
						if(it.FieldType == "Class" && it.ClassID == "3D860A2B2D077EE0")
						{
							if(it.Mode == 'E' && it.FieldID == "77DC0912AC017C3C")
								continue;
							EnviromentalEffectType value0 = null;
							long classStaticID0 = 0;
							uint classHash0 = 0;
							// Resolution order: a registered static ID first, then a hash already
							// loaded by this reader, and only then a new nested object. A 'P' item
							// with an unknown hash leaves value0 null, so the effect is set to
							// null.
							if(!string.IsNullOrEmpty(it.StaticID) && it.StaticID != "0")
								long.TryParse(it.StaticID, out classStaticID0);
							if(classStaticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(classStaticID0))
							{
								value0 = (EnviromentalEffectType)ClassCreator.StaticObjects[classStaticID0];
							}
							else
							{
								if(!string.IsNullOrEmpty(it.Hash) && it.Hash != "0")
								uint.TryParse(it.Hash, out classHash0);

								if(classHash0 != 0 && sr.Exists(classHash0))
								{
									value0 = (EnviromentalEffectType)sr.Objects[classHash0];
								}
								else
								if(it.Mode != 'P')
								{
									value0 = new EnviromentalEffectType();
									// Registered before Load so that later Hash-only items for the
									// same object resolve to this instance.
									if(classHash0 != 0)
										sr.Objects[classHash0] = value0;

									value0.Load(sr);
								}
							}
							this.EnviromentalEffect = value0;
						}
						else
						{
							if(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "77DC0912AC017C3C"))
								continue;
							do
							{
								it = sr.Read();
								if(it.Mode == 'E' && it.FieldID == "77DC0912AC017C3C")
									break;
							}
							while(!sr.EndFile);
						}
					}
				    break;
					case "76DC092DEF017EED":
					{
						if(it.FieldType == "Int")
						{
							if(it.Mode == 'E' && it.FieldID == "76DC092DEF017EED")
								continue;
							this.Count = it.AsInt();
						}
						else
						{
							if(it.Mode == 'E' && (it.Mode != 'E' || it.FieldID == "76DC092DEF017EED"))
								continue;
							do
							{
								it = sr.Read();
								if(it.Mode == 'E' && it.FieldID == "76DC092DEF017EED")
									break;
							}
							while(!sr.EndFile);
						}
					}
				    break;
					case "6FA9561F8103E0FE":
					{
						if(it.FieldType == "Int")
						{
							if(it.Mode == 'E' && it.FieldID == "6FA9561F8103E0FE")
								continue;
							this.Power = it.AsInt();
						}
						else
						{
							if(it.Mode != 'E' || (it.Mode == 'E' && it.FieldID != "6FA9561F8103E0FE"))
							do
							{
								it = sr.Read();
								if(it.Mode == 'E' && it.FieldID == "6FA9561F8103E0FE")
									break;
							}
							while(!sr.EndFile);
						}
					}
				    break;
				}
			}
		}

		/// <summary>
		/// Applies the overlay only when the EnviromentalEffectTrigger child exists and has fields.
		/// RootObject is freed in the finally block even if LoadMod throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var bro = sr.RootObject.ReadObject("EnviromentalEffectTrigger");
					try
					{
						if(bro != null && bro.Fields != null && bro.Fields.Count > 0)
							LoadMod(bro);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Only keys present in the item change this object; absent keys leave their fields
		/// untouched. A ValueID that is zero or not in ClassCreator.AllStaticObjects leaves the
		/// effect unchanged.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null)
				return;

			long value_id = 0;
			ReadItem readItem = null;

		if(sr.Exists("ID"))
		{
	        	this.ID = sr.ReadInt64("ID");
		}

		if(sr.Exists("EnviromentalEffect"))
		{
			readItem = sr.ReadObject("EnviromentalEffect");
			if(readItem != null)
			{
				if(readItem.Exists("ValueID"))
				{
					value_id = readItem.ReadInt64("ValueID");
					if(value_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(value_id))
					{
						this.EnviromentalEffect = ((EnviromentalEffectType)ClassCreator.AllStaticObjects[value_id]);
					}
				}
				else
				{
					// With no ValueID an existing effect is edited in place; a null effect is
					// left null.
					if(this.EnviromentalEffect != null)
						this.EnviromentalEffect.LoadMod(readItem);
				}
			}
		}

		if(sr.Exists("Count"))
		{
	        	this.Count = sr.ReadInt32("Count");
		}

		if(sr.Exists("Power"))
		{
	        	this.Power = sr.ReadInt32("Power");
		}

		}

		public override void InitMod(string data)
		{
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var bro = sr.RootObject.ReadObject("EnviromentalEffectTrigger");
					try
					{
						if(bro != null && bro.Fields != null && bro.Fields.Count > 0)
							InitMod(bro);
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Unlike LoadMod, this only replaces the effect through ValueID. ID, Count and Power are
		/// not read, and an existing effect is not edited in place.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null)
				return;

			long value_id = 0;
			ReadItem readItem = null;

		if(sr.Exists("EnviromentalEffect"))
		{
			readItem = sr.ReadObject("EnviromentalEffect");
			if(readItem != null)
			{
				if(readItem.Exists("ValueID"))
				{
					value_id = readItem.ReadInt64("ValueID");
					if(value_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(value_id))
					{
						this.EnviromentalEffect = ((EnviromentalEffectType)ClassCreator.AllStaticObjects[value_id]);
					}
				}
			}
		}
		}

		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "EnviromentalEffectTrigger";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes a fixed ClassID that Deserialize checks before reading any fields. Count and
		/// Power are written even when zero, unlike in Save. The effect is written either as an
		/// ObjectID or as a Hash plus, the first time only, a nested object.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "EnviromentalEffectTrigger";
			if(sw == null)
				sw = new GStringWriter();

			sw.WriteObject(tag_name);
						sw.WriteField("ClassID", 8997076079168551457);
							sw.WriteField("ID", this.ID);
								if(this.EnviromentalEffect != null) // class class
				{
					if(this.EnviromentalEffect.EnviromentalEffectType_ObjectID != 0)
					{
						sw.WriteField("EnviromentalEffect.ObjectID", this.EnviromentalEffect.EnviromentalEffectType_ObjectID);
					}
					else
					{
						// The hash is written on every occurrence, so later occurrences carry only
						// this key and Deserialize looks them up in sr.StringReader.Objects.
						sw.WriteField("EnviromentalEffect.Hash", this.EnviromentalEffect.GetHashCode());
						if(!sw.ObjSet.Contains(this.EnviromentalEffect.GetHashCode()))
						{
							this.EnviromentalEffect.Serialize(sw, "EnviromentalEffect");
							sw.ObjSet.Add(this.EnviromentalEffect.GetHashCode());
						}
					}
				} // class
				sw.WriteField("Count", this.Count);
				sw.WriteField("Power", this.Power);
				sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the tag is missing or empty. When the ClassID does
		/// not match, it still returns a new instance, but with every field left at its default.
		/// </summary>
		public static EnviromentalEffectTrigger Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "EnviromentalEffectTrigger";
			using(var sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var bro = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(bro != null && bro.Fields != null && bro.Fields.Count > 0)
						{
							var res = new EnviromentalEffectTrigger();
							if(bro.ReadInt64("ClassID") == 8997076079168551457)
								res.Deserialize(bro, isStatic);
							return res;
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The effect is reset to null first, so data with neither effect key leaves it null. A
		/// StaticObjectID is honoured only when isStatic is true, and it registers this instance in
		/// AllStaticObjects only if that ID is not already taken, so the first registration wins.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.EnviromentalEffect = null; // class null
			if(sr == null)
				return;

			int hashID = 0;
			long refID = 0;

		if(sr.Exists("StaticObjectID") & isStatic)
		{
			this.EnviromentalEffectTrigger_ObjectID = sr.ReadInt64("StaticObjectID");
			if(this.EnviromentalEffectTrigger_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.EnviromentalEffectTrigger_ObjectID))
				ClassCreator.AllStaticObjects[this.EnviromentalEffectTrigger_ObjectID] = this;
		}

		this.ID = sr.ReadInt64("ID");

		if(sr.Exists("EnviromentalEffect.ObjectID")) // class class
		{
			refID = sr.ReadInt64("EnviromentalEffect.ObjectID");
			if(refID != 0 && ClassCreator.StaticObjects.ContainsKey(refID))
			{
				this.EnviromentalEffect = (EnviromentalEffectType)ClassCreator.StaticObjects[refID];
			}
		}
		else
		if(sr.Exists("EnviromentalEffect") || sr.Exists("EnviromentalEffect.Hash"))
		{
			// A zero or unknown hash builds a new effect from the nested item. It is registered
			// under its hash only after its own Deserialize has run.
			hashID = sr.ReadInt32("EnviromentalEffect.Hash");
			if(hashID != 0 && sr.StringReader.Exists(hashID))
			{
				this.EnviromentalEffect = (EnviromentalEffectType)sr.StringReader.Objects[hashID];
			}
			else
			{
				this.EnviromentalEffect = new EnviromentalEffectType();
				
				var bro = sr.ReadObject("EnviromentalEffect");
				this.EnviromentalEffect.Deserialize(bro, isStatic);
				if(hashID != 0)
				{
					sr.StringReader.Objects[hashID] = this.EnviromentalEffect;
				}
			}
		} // class

		this.Count = sr.ReadInt32("Count");

		this.Power = sr.ReadInt32("Power");

		} // Deserialize
	}
}
