/*
 * Holds one ability: a reference to an AbilityBase type, three integers (Power, MaxPower, Chance)
 * and a target Asset. It converts these to and from several forms: packed dictionaries, a
 * fixed-order binary layout, a version-safe binary layout with per-field headers, a text item
 * stream, a tagged string format, and mod overlays that change only the keys they contain. Every
 * form writes a Type or Object reference in one of three ways: a static object ID, a hash that
 * lets a shared object be written once and reused on read, or its absence (null). GetCommands
 * passes the ability to AbilityLogic, using battle state during an encounter. CorrectedPower and
 * CorrectedObject use a lazily built, shared table to turn negative power on a stat token into
 * positive power on the matching stat.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine {
	///<summary>
	///Способность
	///</summary>

	public class Ability : IPackable, IClonable {
		/// <summary>
		/// Raised only by the parameterless constructor, so instances made by the copy constructor,
		/// Clone or CloneObject do not trigger it.
		/// </summary>
		public static Action<Ability> OnObjectCreated = null;
		/// <summary>
		/// Pack_ID and Pack_Num record the last Pack pass that wrote this object and its index in
		/// that pass's list. Pack compares Pack_ID with the current pass ID to emit a
		/// back-reference instead of a second copy.
		/// </summary>
		public int Pack_Num = 0;
		public long Pack_ID = 0;
		public Ability PrototypeObject;
		/// <summary>
		/// Set by Deserialize when isStatic is true and a StaticObjectID key exists.
		/// Static_ObjectID returns it, and Pack and SerializeBin treat a nonzero value as a static
		/// reference.
		/// </summary>
		public long Ability_ObjectID;
		/// <summary>
		/// Тип способности(<look cref="AbilityBase"></look>)
		/// </summary>
		public AbilityBase Type = null;
		/// <summary>
		/// Сила способности (с учетом масштаба)
		/// </summary>
		public int Power = 0;
		/// <summary>
		/// Максимальная сила способности (с учетом масштаба)
		/// </summary>
		public int MaxPower = 0;
		/// <summary>
		/// Шанс срабатывания (с учетом масштаба)
		/// </summary>
		public int Chance = 0;
		/// <summary>
		/// Объект воздействия
		/// </summary>
		public Asset Object = null;
		/// <summary>
		/// Zero means not yet assigned. The parameterless constructor sets it; instances from the
		/// copy constructor keep 0 until HashID is first read.
		/// </summary>
		private int hashID = 0;

		public string EditorObjectName { get; set; }
		/// <summary>
		/// Возвращает ID объекта шаблона только если это шаблон(для скриптов поиска компонентов)
		/// </summary>
		/// <returns>ID объекта, 0 - если объект не шаблонный</returns>
		public long Static_ObjectID => Ability_ObjectID;

		/// <summary>
		/// Binary serializers use this value as the identity key for writing shared objects once.
		/// When the field is still 0, a new value from ClassCreator.NewHash is stored through
		/// Interlocked.Exchange and then returned.
		/// </summary>
		public int HashID {
            get {
				if (hashID == 0) {
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				}
				return hashID;
			}
		}

		/// <summary>
		/// Reader used by the version-safe format to fill one field of the given Ability from the
		/// reader's current position.
		/// </summary>
		private delegate void DReadAbilityField(GBufferReader br, Ability obj);
		/// <summary>
		/// Each field is registered under two keys: a hash from two numbers and a hash from the
		/// field's name and type. DeserializeFieldVersionSafe tries the first and falls back to the
		/// second, so a field can still be read when only one of the keys matches.
		/// </summary>
		private static Dictionary<string, DReadAbilityField> ReadField = new Dictionary<string, DReadAbilityField>();

		static Ability() {
			// Reads a reference. -1 means null. -2 means an Int64 static ID follows; Type is set
			// from StaticObjects, or null when the ID is 0 or unknown. Any other value is a hash:
			// an instance already read under it in this reader is reused. Otherwise a class name
			// string follows, an object is created by that name, registered under the hash before
			// its body is read so nested back-references find it, and then read version-safe. If
			// creation gives null or the wrong type, Type stays null.
			ReadField[Utils.GetHash("Type", "AbilityBase")] = ReadField[Utils.GetHash(8034640755225468781, 1693572034217840867)] = (br, obj) => {
				Int32 hash;
				hash = br.ReadInt32();
				if (hash == -1) {
					obj.Type = null;
					return;
				} else if (hash == -2) {
					Int64 id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
						obj.Type = (AbilityBase)ClassCreator.StaticObjects[id];
					} else {
						obj.Type = null;
					}
					return;
				} else {
					if (br.ContainReadObject(hash)) {
						obj.Type = (AbilityBase)br.GetReadObject(hash);
						return;
					} else {
						string className;
						className = br.ReadString();
						obj.Type = ClassCreator.Create(className) as AbilityBase;
						if (obj.Type != null) {
							br.AddToReadObject(hash, obj.Type);
							obj.Type.DeserializeBinVersionSafe(br);
						}
						return;
					}
				}
			};
			// Integer fields are stored as a plain Int32 with no reference marker.
			ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(1117111759712756645, 1)] = (br, obj) => {
				obj.Power = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxPower", "int")] = ReadField[Utils.GetHash(9111753479189234837, 1)] = (br, obj) => {
				obj.MaxPower = br.ReadInt32();
			};
			ReadField[Utils.GetHash("Chance", "int")] = ReadField[Utils.GetHash(4433234445348599662, 1)] = (br, obj) => {
				obj.Chance = br.ReadInt32();
			};
			// Same three-way reference encoding as Type, applied to Object and cast to Asset.
			ReadField[Utils.GetHash("Object", "Asset")] = ReadField[Utils.GetHash(7314064859876238795, 7313750817654571989)] = (br, obj) => {
				Int32 hash;
				hash = br.ReadInt32();
				if (hash == -1) {
					obj.Object = null;
					return;
				} else if (hash == -2) {
					Int64 id = br.ReadInt64();
					if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
						obj.Object = (Asset)ClassCreator.StaticObjects[id];
					} else {
						obj.Object = null;
					}
					return;
				} else {
					if (br.ContainReadObject(hash)) {
						obj.Object = (Asset)br.GetReadObject(hash);
						return;
					} else {
						string className;
						className = br.ReadString();
						obj.Object = ClassCreator.Create(className) as Asset;
						if (obj.Object != null) {
							br.AddToReadObject(hash, obj.Object);
							obj.Object.DeserializeBinVersionSafe(br);
						}
						return;
					}
				}
			};
		}

		/// <summary>
		/// Used by UnPack and every deserializer to build the empty instance they then fill.
		/// </summary>
		public Ability() {
			hashID = ClassCreator.NewHash;

			if (OnObjectCreated != null) {
				OnObjectCreated(this);
			}


		}
        /// <summary>
        /// Empty virtual hooks that add nothing to the list in this class.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false) { }
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) { }
        ~Ability() { }

		/// <summary>
		/// Shallow copy: Type and Object end up shared with the source, not cloned. IDs, pack
		/// markers, hashID and EditorObjectName are not copied. A null source leaves this object
		/// unchanged.
		/// </summary>
		public void CopyFrom(Ability obj) {
			if (obj == null) { return; }
            Type = obj.Type;
			Power = obj.Power;
			MaxPower = obj.MaxPower;
			Chance = obj.Chance;
			Object = obj.Object;
		}

		/// <summary>
		/// Same shallow copy as CopyFrom, but it assigns no hashID and does not raise
		/// OnObjectCreated. A null source yields an all-default instance.
		/// </summary>
		public Ability(Ability obj) {
			if (obj == null) { return; }
            Type = obj.Type;

			Power = obj.Power;
			MaxPower = obj.MaxPower;
			Chance = obj.Chance;
			Object = obj.Object;
		}

		// Сброс данных
		public void Clear() {
            // Detaches the referenced Type and Object rather than clearing them in place, so any
            // other Ability sharing them is not affected.
            Type = null;

			Power = 0;
			MaxPower = 0;
			Chance = 0;
            Object = null;
        }
		#region Cloning
		/// <summary>
		/// Clone and CloneObject both go through the copy constructor, so the clone shares Type and
		/// Object with this instance.
		/// </summary>
		public Ability Clone() {
			return new Ability(this);
		}
		
		public object CloneObject() {
			return new Ability(this);
		}
		#endregion

		#region Packing
		/// <summary>
		/// DateTime.Now.Ticks serves as a fresh pass ID, so objects whose Pack_ID comes from an
		/// earlier pass with a different ID are written again rather than referenced. UnPackObject
		/// later starts from index 0, where the root's dictionary is expected.
		/// </summary>
		public List<Dictionary<string, object>> PackObject() {
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;

			Pack(packList, packID);

			return packList;
		}

		/// <summary>
		/// Функция сериализации в массив словарей. Под PackList имеется ввиду "сжатый" список, без дубликатов
		/// </summary>
		/// <param name="packList">PackList - список объектов</param>
		/// <param name="packID">PackID - ID объекта</param>
		/// <returns>Возвращает массив словарей</returns>
		public object Pack(List<Dictionary<string, object>>  packList, long packID) {
			// Returns a string reference of the form Name#N. A registered static object gives
			// Name#StaticID. An object already packed in this pass gives Name#Pack_Num. Otherwise
			// a new dictionary is added to packList and filled. Zero ints and null references are
			// omitted, so UnPack leaves the defaults. For example, Power 5 with Chance 0 gives
			// Pack_Num and Power=5 but no Chance key.
			string name = this.GetType().Name;
			if ( (Static_ObjectID != 0) && (ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))) {
				return name + "#" + Static_ObjectID;
			} else {
				if (Pack_ID == packID) {
					return name + '#' + Pack_Num;
				} else {
					Dictionary<string, object> d = new Dictionary<string, object>();

					int packNum = Global.AddItem<Dictionary<string, object>>(packList, d);

					// The markers are stored before Type and Object are packed, so a child that
					// points back to this ability gets a Name#N reference instead of recursing
					// again.
					Pack_ID = packID;
					Pack_Num = packNum;
					d["Pack_Num"] = packNum;

					if (Type != null)
						d["Type"] = Type.Pack(packList, packID);

					if (Power != 0)
						d["Power"] = Power;

					if (MaxPower != 0)
						d["MaxPower"] = MaxPower;

					if (Chance != 0)
						d["Chance"] = Chance;

					if (Object != null)
						d["Object"] = Object.Pack(packList, packID);

					return name + '#' + packNum;
				}
			}
		}

		///<summary>
		///Функция распаковки из массива словарей
		///</summary>
		///<returns>
		///Созданный объект
		///</returns>
		public static Ability UnPackObject(List<Dictionary<string, object>> packList) {
			// Returns null for a null list, an empty list or a null first entry. objList is new
			// for each call and maps pack indices to the objects built from them.
			if (packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (Ability)UnPack(packList, 0, objList);
			}
			return null;
		}

		///<summary>
		///Функция распаковки из массива словарей
		///</summary>
		///<returns>
		///Созданный объект
		///</returns>

		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			// Если это статический объект(ObjectID) загружаем по ObjectID
			if ((id >> 32) != 0) {
				// An ID with any bit above the low 32 set (including any negative value) is
				// treated as a static object ID. Smaller values are pack indices; for example, 3
				// means packList[3]. An unknown static ID returns null.
				if (ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			} else {
				// An index already built in this call returns the same instance. An index past the
				// end of packList returns null.
				int num = (int)id;
				if (objList.TryGetValue(num, out object cObj)) {
					return cObj;
				} else {
					if (num < packList.Count) {
						Dictionary<string, object> dObj = packList[num];
						Ability obj = new Ability();
						// The object is registered before its fields are read, so a Type or Object
						// entry that refers back to this index resolves to this instance.
						objList[num] = obj;
					
						if (dObj.TryGetValue("Pack_Num", out cObj))
							obj.Pack_Num = Convert.ToInt32(cObj);

						if (dObj.TryGetValue("Type", out cObj))
							obj.Type = (AbilityBase)ClassCreator.UnPack(cObj, packList, objList);

						if (dObj.TryGetValue("Power", out cObj))
							obj.Power = Convert.ToInt32(cObj);

						if (dObj.TryGetValue("MaxPower", out cObj))
							obj.MaxPower = Convert.ToInt32(cObj);

						if (dObj.TryGetValue("Chance", out cObj))
							obj.Chance = Convert.ToInt32(cObj);

						if (dObj.TryGetValue("Object", out cObj))
							obj.Object = (Asset)ClassCreator.UnPack(cObj, packList, objList);

						return obj;
					}
				}
			}
			return null;
		}

		#endregion

		#region Serialization
		/// <summary>
		/// Overwrites the file with the raw bytes from SerializeBin. The Zip variant compresses
		/// them with Utils.CompressData first.
		/// </summary>
		public void SerializeToBinFile(string fileName) {
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// This returns raw data, and SerializeBinZip returns compressed data.
		/// DeserializeBin expects raw bytes, so pair each writer with the matching reader.
		/// </summary>
		public byte[] SerializeBin() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Fixed-order layout with no field headers: class name, Type reference, Power, MaxPower,
		/// Chance, Object reference. Readers must follow exactly this order. A nonzero
		/// Static_ObjectID is written as -2 plus the ID, without checking StaticObjects, unlike
		/// Pack.
		/// </summary>
		public void SerializeBin(GBufferWriter bw) {
			bw.Write("Ability");
			int hash;
			if (Type == null) {
				bw.Write((Int32)(-1));
			} else if (Type.Static_ObjectID != 0) {
				bw.Write((Int32)(-2));
				bw.Write((Int64)Type.Static_ObjectID);
			} else {
				hash = Type.HashID;
				bw.Write(hash);
				// The hash is marked as saved before the nested body is written, so a later or
				// nested reference to the same object writes only its hash.
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Type.SerializeBinVersionSafe(bw);
				}
			}
			bw.Write(Power);
			bw.Write(MaxPower);
			bw.Write(Chance);
			if (Object == null) {
				bw.Write((Int32)(-1));
			} else if (Object.Static_ObjectID != 0) {
				bw.Write((Int32)(-2));
				bw.Write((Int64)Object.Static_ObjectID);
			} else {
				hash = Object.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Object.SerializeBinVersionSafe(bw);
				}
			}
		}

		public void SerializeToBinFileVersionSafe(string fileName) {
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName) {
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip() {
			using (GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Layout: class name, field count, then for each field an ID hash string, a name hash
		/// string, an Int32 end-position slot and the value. The count written must equal the
		/// number of field blocks that follow. Because every field carries its end position, a
		/// reader that does not know a field can jump past it.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw) {
			bw.Write("Ability");
			bw.Write(5); //FieldCount
			int seekPos, tPos;

			bw.Write(Utils.GetHash(8034640755225468781, 1693572034217840867));
			bw.Write(Utils.GetHash("Type", "AbilityBase"));
			// A placeholder is written into the slot now. It is overwritten once the value's
			// length is known.
			seekPos = bw.Position;
			bw.Write(seekPos);

			int hash;
			if (Type == null) {
				bw.Write((Int32)(-1));
			} else if (Type.Static_ObjectID != 0) {
				bw.Write((Int32)(-2));
				bw.Write((Int64)Type.Static_ObjectID);
			} else {
				hash = Type.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Type.SerializeBinVersionSafe(bw);
				}
			}

			// Back-patch step. Jump to the slot, write the position just after the value, then
			// return to the end. For example, a slot at 40 and a value ending at 44 store 44 at
			// 40.
			tPos = bw.Position;
			bw.Position = seekPos;
			bw.Write(tPos);
			bw.Position = tPos;

			bw.Write(Utils.GetHash(1117111759712756645, 1));
			bw.Write(Utils.GetHash("Power", "int"));
			seekPos = bw.Position;
			bw.Write(seekPos);

			bw.Write(Power);

			tPos = bw.Position;
			bw.Position = seekPos;
			bw.Write(tPos);
			bw.Position = tPos;

			bw.Write(Utils.GetHash(9111753479189234837, 1));
			bw.Write(Utils.GetHash("MaxPower", "int"));
			seekPos = bw.Position;
			bw.Write(seekPos);

			bw.Write(MaxPower);

			tPos = bw.Position;
			bw.Position = seekPos;
			bw.Write(tPos);
			bw.Position = tPos;

			bw.Write(Utils.GetHash(4433234445348599662, 1));
			bw.Write(Utils.GetHash("Chance", "int"));
			seekPos = bw.Position;
			bw.Write(seekPos);

			bw.Write(Chance);

			tPos = bw.Position;
			bw.Position = seekPos;
			bw.Write(tPos);
			bw.Position = tPos;

			bw.Write(Utils.GetHash(7314064859876238795, 7313750817654571989));
			bw.Write(Utils.GetHash("Object", "Asset"));
			seekPos = bw.Position;
			bw.Write(seekPos);

			if (Object == null) {
				bw.Write((Int32)(-1));
			} else if (Object.Static_ObjectID != 0) {
				bw.Write((Int32)(-2));
				bw.Write((Int64)Object.Static_ObjectID);
			} else {
				hash = Object.HashID;
				bw.Write(hash);
				if (!bw.ContainSavedObject(hash)) {
					bw.AddToSaveObject(hash);
					Object.SerializeBinVersionSafe(bw);
				}
			}

			tPos = bw.Position;
			bw.Position = seekPos;
			bw.Write(tPos);
			bw.Position = tPos;
		}

		#endregion

		#region Deserialization

		/// <summary>
		/// A missing file does nothing and leaves current values unchanged. The same holds for the
		/// other file readers below.
		/// </summary>
		public void DeserializeFromBinFile(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeBin(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the fields in the order SerializeBin writes them after its class name: Type
		/// reference, three ints, Object reference. A hash reference is resolved the same way the
		/// ReadField reader for Type does it.
		/// </summary>
		public void DeserializeBin(GBufferReader br) {
			Int32 hash = 0;
			hash = br.ReadInt32();
			if (hash == -1) {
				Type = null;
			} else if (hash == -2) {
				Int64 id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
					Type = (AbilityBase)ClassCreator.StaticObjects[id];
				} else {
					Type = null;
				}
			} else {
				// An instance already read under this hash in the same reader is reused, so shared
				// objects stay shared after loading.
				if (br.ContainReadObject(hash)) {
					Type = (AbilityBase)br.GetReadObject(hash);
				} else {
					string className;
					className = br.ReadString();
					Type = ClassCreator.Create(className) as AbilityBase;
					if (Type != null) {
						br.AddToReadObject(hash, Type);
						// Nested objects are read with the version-safe reader, as SerializeBin
						// writes them.
						Type.DeserializeBinVersionSafe(br);
					}
				}
			}
			Power = br.ReadInt32();
			MaxPower = br.ReadInt32();
			Chance = br.ReadInt32();
			hash = br.ReadInt32();
			if (hash == -1) {
				Object = null;
			} else if (hash == -2) {
				Int64 id = br.ReadInt64();
				if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id)) {
					Object = (Asset)ClassCreator.StaticObjects[id];
				} else {
					Object = null;
				}
			} else {
				if (br.ContainReadObject(hash)) {
					Object = (Asset)br.GetReadObject(hash);
				} else {
					string className;
					className = br.ReadString();
					Object = ClassCreator.Create(className) as Asset;
					if (Object != null) {
						br.AddToReadObject(hash, Object);
						Object.DeserializeBinVersionSafe(br);
					}
				}
			}
		}

		/// <summary>
		/// Builds a new Ability and fills it with DeserializeBin. Static IDs that are not found
		/// leave the reference null.
		/// </summary>
		public static Ability DeserializeObject(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				return DeserializeObject(br);
			}
		}

		public static Ability DeserializeObject(GBufferReader br) {
			Ability obj = new Ability();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads a field count, then that many fields. Fields can come in any order because each is
		/// looked up by hash. Any exception stops reading, is logged through Error.AddError and
		/// makes the method return false. Fields read before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br) {
			bool ret = true;
			try {
				int fields = br.ReadInt32();
				for (int i = 0; i < fields; i++) {
					DeserializeFieldVersionSafe(br);
				}
			} catch (Exception e) {
				ret = false;
				Error.AddError(e.Message, "");
			}
			return ret;
		}

		/// <summary>
		/// Each field is matched first by its ID hash, then by its name hash. If neither matches,
		/// the reader jumps to the stored end position. Each miss is logged. A known field must
		/// consume exactly its own bytes, because seekPos is used only when skipping.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int seekPos = br.ReadInt32();

			if (ReadField.ContainsKey(hashID)) {
				ReadField[hashID](br, this);
			} else {
				Error.AddError("DeserializeBinVersionSafe: HashID Ability." + hashName + " not found. Try load by hashName...", "");

				if (ReadField.ContainsKey(hashName)) {
					ReadField[hashName](br, this);
				} else {
					Error.AddError("DeserializeBinVersionSafe: HashName Ability." + hashName + " not found. Goto next field.", "");
					br.Position = seekPos;
				}
			}
		}

		/// <summary>
		/// Decompresses the whole file with Utils.DecompressData before version-safe reading.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		public void DeserializeFromBinFileVersionSafe(string fileName) {
			if (File.Exists(fileName)) {
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeBinVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data) {
			using (GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Always returns a new object, even when reading fails partway. In that case the errors
		/// are logged and only the fields read before the failure are set.
		/// </summary>
		public static Ability DeserializeObjectVersionSafe(byte[] data) {
			using (GBufferReader br = new GBufferReader(data, 0)) {
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static Ability DeserializeObjectVersionSafe(GBufferReader br) {
			Ability obj = new Ability();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		#endregion

		#region ProgressCalc

		/// <summary>
		/// Sizes the progress bar for Save by mirroring its conditions, so both must change
		/// together. MaxValue grows at the start and end, and IncMax is called once per field item
		/// written. Each non-static nested object is counted in full only once per GetHashCode,
		/// through pc.ObjSet. For example, Power 3 and MaxPower 5 with everything else zero or null
		/// gives two MaxValue increments and two IncMax calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;

			if (Type != null) {
				if (Type.AbilityBase_ObjectID != 0) {
					pc.IncMax();
				} else {
					if (!pc.ObjSet.Contains(Type.GetHashCode())) {
						pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
					} else {
						//Заголовок
						pc.IncMax();
					}
				}
			}

			if (Power != 0) {
				pc.IncMax();
			}

			if (MaxPower != 0) {
				pc.IncMax();
			}

			if (Chance != 0) {
				pc.IncMax();
			}

			if (Object != null) {
				if (Object.Asset_ObjectID != 0) {
					pc.IncMax();
				} else {
					if (!pc.ObjSet.Contains(Object.GetHashCode())) {
						pc.ObjSet.Add(Object.GetHashCode());
						Object.CalcMaxSize(pc);
					} else {
						//Заголовок
						pc.IncMax();
					}
				}
			}

			pc.MaxValue++;
		}

		#endregion

		#region TextSerialization

		/// <summary>
		/// Builds the whole text stream in memory, then writes the file in one go. SaveStr instead
		/// hands the file name to FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null) {
			if (prg != null)
				CalcMaxSize(prg);

			byte[] data = null;
			using (FileStringSaver sw = new FileStringSaver(prg)) {
				Save(sw, "Ability", "1580C6FF8F171529", ((uint)this.GetHashCode()).ToString(), "");
				data = sw.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null) {
			if (prg != null)
				CalcMaxSize(prg);

			using (FileStringSaver sw = new FileStringSaver(fileName, prg)) {
				Save(sw, "Ability", "1580C6FF8F171529", ((uint)this.GetHashCode()).ToString(), "");
			} ;
		}

		/// <summary>
		/// Writes an opening item, then one item per set field, then a closing item carrying objID.
		/// Class and ID data go on the opening item only when objID is not empty. A static Type or
		/// Object writes only its StaticID. The first occurrence of a non-static one is saved
		/// inline. Later occurrences write only its hash. Zero ints are omitted, so Load leaves
		/// those fields as they were.
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			if (objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1580C6FF8F171529", FieldID = objID, KeyValue = key, Hash = objHash });
			} else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			}
			if (Type != null) {
				if (Type.AbilityBase_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Type", ClassID = "1780C6CACD1710E3", FieldType = "Class", FieldID = "6F80C73291171F6D", StaticID = Type.AbilityBase_ObjectID.ToString() });
				} else {
					if (!fs.ObjSet.Contains(Type.GetHashCode())) {
						// The hash is added before the nested Save, so any reference back to this
						// object inside it is written as a hash-only item.
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "6F80C73291171F6D", ((uint)Type.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "1780C6CACD1710E3", FieldType = "Class", FieldID = "6F80C73291171F6D" });
					}
				}
			}
			if (Power != 0) {
				fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = "0F80C73A0C1723A5", Value = Power.ToString() });
			}
			if (MaxPower != 0) {
				fs.Write(new FSItem('P') { Name = "MaxPower", FieldType = "Int", FieldID = "7E73738360010495", Value = MaxPower.ToString() });
			}
			if (Chance != 0) {
				fs.Write(new FSItem('P') { Name = "Chance", FieldType = "Int", FieldID = "3D86033D6107776E", Value = Chance.ToString() });
			}
			if (Object != null) {
				if (Object.Asset_ObjectID != 0) {
					fs.Write(new FSItem('P') { Name = "Object", ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "6580C73D0D1725CB", StaticID = Object.Asset_ObjectID.ToString() });
				} else {
					if (!fs.ObjSet.Contains(Object.GetHashCode())) {
						fs.ObjSet.Add(Object.GetHashCode());
						Object.Save(fs, "Object", "6580C73D0D1725CB", ((uint)Object.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P') { Name = "Object", Hash = ((uint)Object.GetHashCode()).ToString(), ClassID = "657FA99E660603D5", FieldType = "Class", FieldID = "6580C73D0D1725CB" });
					}
				}
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });

		}

		/// <summary>
		/// Reads the whole file into memory. LoadStr instead lets FileStringLoader open the file by
		/// name.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(sr);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null) {
			if (File.Exists(fileName)) {
				using (FileStringLoader sr = new FileStringLoader(fileName, prg)) {
					Load(sr);
				}
			}
		}

		/// <summary>
		/// Reads items until a closing item or the end of the file, and dispatches on FieldID.
		/// Unrecognised FieldIDs, including the root's own opening item, match no case and are
		/// passed over.
		/// </summary>
		public void Load(FileStringLoader sr) {
			while (!sr.EndFile) {
				FSItem item = sr.Read();
				if (item.Mode == 'E') break;
				switch (item.FieldID) {
					case "6F80C73291171F6D"://Type
					{
							FSItem fsi = item;

							// Item with the expected class. The value is taken from StaticObjects
							// by static ID, otherwise from sr.Objects by hash. Otherwise, for an
							// opening item, a new AbilityBase is created, registered under its
							// hash before its items are read so back-references resolve, and
							// loaded. A 'P' item whose hash is unknown leaves Type null.
							if ((item.FieldType == "Class") && (item.ClassID == "1780C6CACD1710E3")) {
								if ((fsi.Mode == 'E') && (fsi.FieldID == "6F80C73291171F6D"))
									break;
								long statID = 0;
								uint objHash = 0;
								AbilityBase oCObj = null;

								if (!String.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) {
									Int64.TryParse(fsi.StaticID, out statID);
								}

								if ((statID != 0) && (ClassCreator.StaticObjects.ContainsKey(statID))) {
									oCObj = (AbilityBase)ClassCreator.StaticObjects[statID];
								} else {
									if (!String.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0")) {
										UInt32.TryParse(fsi.Hash, out objHash);
									}

									if ((objHash != 0) && (sr.Exists(objHash))) {
										oCObj = (AbilityBase)sr.Objects[objHash];
									} else {
										if (fsi.Mode != 'P') {
											oCObj = new AbilityBase();
											if (objHash != 0) {
												sr.Objects[objHash] = oCObj;
											}
											oCObj.Load(sr);
										}
									}
								}
								Type = oCObj;
							} else {
								// Wrong field type or class: items are consumed up to the closing
								// item with this FieldID, so the nested block is not mistaken for
								// this object's fields.
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "6F80C73291171F6D"))) {
									do {
										fsi = sr.Read();
										if ((fsi.Mode == 'E') && (fsi.FieldID == "6F80C73291171F6D"))
											break;
									} while (!sr.EndFile);
								}
							}
						}
						break;
					case "0F80C73A0C1723A5"://Power
					{
							FSItem fsi = item;

							// Only an Int item sets Power. Any other type skips to the matching
							// closing item, as the Type case does.
							if (item.FieldType == "Int") {
								if ((fsi.Mode == 'E') && (fsi.FieldID == "0F80C73A0C1723A5"))
									break;
								Power = fsi.AsInt();
							} else {
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "0F80C73A0C1723A5"))) {
									do {
										fsi = sr.Read();
										if ((fsi.Mode == 'E') && (fsi.FieldID == "0F80C73A0C1723A5"))
											break;
									} while (!sr.EndFile);
								}
							}
						}
						break;
					case "7E73738360010495"://MaxPower
					{
							FSItem fsi = item;

							if (item.FieldType == "Int") {
								if ((fsi.Mode == 'E') && (fsi.FieldID == "7E73738360010495"))
									break;
								MaxPower = fsi.AsInt();
							} else {
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "7E73738360010495"))) {
									do {
										fsi = sr.Read();
										if ((fsi.Mode == 'E') && (fsi.FieldID == "7E73738360010495"))
											break;
									} while (!sr.EndFile);
								}
							}
						}
						break;
					case "3D86033D6107776E"://Chance
					{
							FSItem fsi = item;

							if (item.FieldType == "Int") {
								if ((fsi.Mode == 'E') && (fsi.FieldID == "3D86033D6107776E"))
									break;
								Chance = fsi.AsInt();
							} else {
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "3D86033D6107776E"))) {
									do {
										fsi = sr.Read();
										if ((fsi.Mode == 'E') && (fsi.FieldID == "3D86033D6107776E"))
											break;
									} while (!sr.EndFile);
								}
							}
						}
						break;
					case "6580C73D0D1725CB"://Object
					{
							FSItem fsi = item;

							// Same resolution as the Type case, producing an Asset from the static
							// ID, the hash cache or a newly loaded block.
							if ((item.FieldType == "Class") && (item.ClassID == "657FA99E660603D5")) {
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "6580C73D0D1725CB"))) {
									long statID = 0;
									uint objHash = 0;
									Asset oCObj = null;
									if (!String.IsNullOrEmpty(fsi.StaticID) && (fsi.StaticID != "0")) {
										Int64.TryParse(fsi.StaticID, out statID);
									}

									if ((statID != 0) && (ClassCreator.StaticObjects.ContainsKey(statID))) {
										oCObj = (Asset)ClassCreator.StaticObjects[statID];
									} else {
										if (!String.IsNullOrEmpty(fsi.Hash) && (fsi.Hash != "0")) {
											UInt32.TryParse(fsi.Hash, out objHash);
										}

										if ((objHash != 0) && (sr.Exists(objHash))) {
											oCObj = (Asset)sr.Objects[objHash];
										} else {
											if (fsi.Mode != 'P') {
												oCObj = new Asset();
												if (objHash != 0) {
													sr.Objects[objHash] = oCObj;
												}
												oCObj.Load(sr);
											}
										}
									}
									Object = oCObj;
								}
							} else {
								if ((fsi.Mode != 'E') || ((fsi.Mode == 'E') && (fsi.FieldID != "6580C73D0D1725CB"))) {
									do {
										fsi = sr.Read();
										if ((fsi.Mode == 'E') && (fsi.FieldID == "6580C73D0D1725CB"))
											break;
									} while (!sr.EndFile);
								}
							}
						}
						break;
				}
			}

		}

		#endregion

		#region LoadMod

		/// <summary>
		/// Parses the text, takes the root Ability block and applies it only if it has fields. The
		/// finally block frees the root whether or not applying throws.
		/// </summary>
		public void LoadMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem items = sr.RootObject.ReadObject(nameof(Ability));
					try {
						if ((items != null) && (items.Fields != null) && (items.Fields.Count > 0)) {
							LoadMod(items);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Overlay: only keys present in the mod change fields. A reference with a ValueID is
		/// replaced by a match from AllStaticObjects. A zero or unknown ValueID leaves the field
		/// unchanged.
		/// </summary>
		public void LoadMod(ReadItem sr) {
			if (sr == null) return;
			long items_ValueID = 0;
			ReadItem item = null;

			//Пропускаем StaticObjectID так как в моде не должно быть статических объектов

			if (sr.Exists("Type")) {
				item = sr.ReadObject("Type");
				if (item != null) {
					if (item.Exists("ValueID")) {
						items_ValueID = item.ReadInt64("ValueID");
						if ((items_ValueID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(items_ValueID))) {
							Type = (AbilityBase)ClassCreator.AllStaticObjects[items_ValueID];
						}
					} else {
						// When no ValueID is given, this edits the existing Type in place with its
						// own item. A null Type is left as it is.
						Type?.LoadMod(item);
					}
				}
			}
			if (sr.Exists("Power")) {
				Power = sr.ReadInt32("Power");
			}
			if (sr.Exists("MaxPower")) {
				MaxPower = sr.ReadInt32("MaxPower");
			}
			if (sr.Exists("Chance")) {
				Chance = sr.ReadInt32("Chance");
			}
			if (sr.Exists("Object")) {
				item = sr.ReadObject("Object");
				if (item != null) {
					if (item.Exists("ValueID")) {
						items_ValueID = item.ReadInt64("ValueID");
						if ((items_ValueID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(items_ValueID))) {
							Object = (Asset)ClassCreator.AllStaticObjects[items_ValueID];
						}
					} else {
						Object?.LoadMod(item);
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod, but it calls the narrower InitMod(ReadItem).
		/// </summary>
		public void InitMod(string data) {
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem items = sr.RootObject.ReadObject("Ability");
					try {
						if ((items != null) && (items.Fields != null) && (items.Fields.Count > 0)) {
							InitMod(items);
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Only replaces Type or Object through a ValueID found in AllStaticObjects. It does not
		/// touch ints and does not edit nested objects in place.
		/// </summary>
		public void InitMod(ReadItem sr) {
			if (sr == null) return;
			long items_ValueID = 0;
			ReadItem item = null;

			//Пропускаем StaticObjectID так как в моде не должно быть статических объектов

			if (sr.Exists("Type")) {
				item = sr.ReadObject("Type");
				if (item != null) {
					if (item.Exists("ValueID")) {
						items_ValueID = item.ReadInt64("ValueID");
						if ((items_ValueID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(items_ValueID))) {
							Type = (AbilityBase)ClassCreator.AllStaticObjects[items_ValueID];
						}
					}
				}
			}
			if (sr.Exists("Object")) {
				item = sr.ReadObject("Object");
				if (item != null) {
					if (item.Exists("ValueID")) {
						items_ValueID = item.ReadInt64("ValueID");
						if ((items_ValueID != 0) && (ClassCreator.AllStaticObjects.ContainsKey(items_ValueID))) {
							Object = (Asset)ClassCreator.AllStaticObjects[items_ValueID];
						}
					}
				}
			}
		}

		#endregion

		#region Serialize

		/// <summary>
		/// An empty tag_name falls back to the class name. The result is the writer's full text.
		/// </summary>
		public string Serialize(string tag_name) {
			if (tag_name == "") tag_name = nameof(Ability);
			using (GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes an object block that starts with ClassID 0. A static reference is written as its
		/// ObjectID. Otherwise the reference writes its GetHashCode, and the first time that hash
		/// appears in sw.ObjSet it is followed by the nested block. All three ints are written even
		/// when zero, unlike Save and Pack.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = nameof(Ability);
			if (sw == null) {
				sw = new GStringWriter();
			}

			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0);

			//Type
			if (Type != null) {
				if (Type.AbilityBase_ObjectID != 0) {
					sw.WriteField("Type.ObjectID", Type.AbilityBase_ObjectID);
				} else {
					sw.WriteField("Type.Hash", Type.GetHashCode());

					if (!sw.ObjSet.Contains(Type.GetHashCode())) {
						Type.Serialize(sw, nameof(Type));
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}
			//Power
			sw.WriteField("Power", Power);
			//MaxPower
			sw.WriteField("MaxPower", MaxPower);
			//Chance
			sw.WriteField("Chance", Chance);
			//Object
			if (Object != null) {
				if (Object.Asset_ObjectID != 0) {
					sw.WriteField("Object.ObjectID", Object.Asset_ObjectID);
				} else {
					sw.WriteField("Object.Hash", Object.GetHashCode());

					if (!sw.ObjSet.Contains(Object.GetHashCode())) {
						Object.Serialize(sw, nameof(Object));
						sw.ObjSet.Add(Object.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);

		}

		/// <summary>
		/// Returns null when there is no root or the tag block is missing or empty. Fields are
		/// filled only when ClassID reads 0; otherwise a default Ability is returned. The root is
		/// freed in finally.
		/// </summary>
		public static Ability Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = nameof(Ability);
			using (GStringReader sr = new GStringReader(data)) {
				if (sr.RootObject != null) {
					ReadItem items = sr.RootObject.ReadObject(tag_name);
					try {
						if ((items != null) && (items.Fields != null) && (items.Fields.Count > 0)) {
							Ability obj = new Ability();
							if (items.ReadInt64("ClassID") == 0) {
								obj.Deserialize(items, isStatic);
							}
							return obj;
						}
					} catch (Exception e) {
						throw e;
					} finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Type and Object are cleared first, so a key missing from the block leaves them null.
		/// This differs from LoadMod, which keeps current values. A null item returns right after
		/// clearing. StaticObjectID is registered in AllStaticObjects only when isStatic is true
		/// and the ID is not already taken.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false) {
			Type = null;
			Object = null;
			if (sr == null) return;
			int hash = 0;
			long objID = 0;

			//StaticObjectID
			if (sr.Exists("StaticObjectID") && isStatic) {
				Ability_ObjectID = sr.ReadInt64("StaticObjectID");
				if ((Ability_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(Ability_ObjectID))) {
					ClassCreator.AllStaticObjects[Ability_ObjectID] = this;
				}
			}

			//Type
			if (sr.Exists("Type.ObjectID")) {
				// Looks up the ObjectID in StaticObjects, not AllStaticObjects. An unknown or zero
				// ID leaves Type null.
				objID = sr.ReadInt64("Type.ObjectID");
				if ((objID != 0) && (ClassCreator.StaticObjects.ContainsKey(objID))) {
					Type = (AbilityBase)ClassCreator.StaticObjects[objID];
				}
			} else if (sr.Exists("Type") || sr.Exists("Type.Hash")) {
				// A nonzero hash already read in this reader is reused. Otherwise a new
				// AbilityBase is read from the nested block and cached under its hash so later
				// references share it.
				hash = sr.ReadInt32("Type.Hash");
				if ((hash != 0) && (sr.StringReader.Exists(hash))) {
					Type = (AbilityBase)sr.StringReader.Objects[hash];
				} else {
					Type = new AbilityBase();
					ReadItem item = sr.ReadObject("Type");
					Type.Deserialize(item, isStatic);
					if (hash != 0) {
						sr.StringReader.Objects[hash] = Type;
					}
				}
			}
			//Power
			Power = sr.ReadInt32("Power");
			//MaxPower
			MaxPower = sr.ReadInt32("MaxPower");
			//Chance
			Chance = sr.ReadInt32("Chance");
			//Object
			if (sr.Exists("Object.ObjectID")) {
				objID = sr.ReadInt64("Object.ObjectID");
				if ((objID != 0) && (ClassCreator.StaticObjects.ContainsKey(objID))) {
					Object = (Asset)ClassCreator.StaticObjects[objID];
				}
			} else if (sr.Exists("Object") || sr.Exists("Object.Hash")) {
				hash = sr.ReadInt32("Object.Hash");
				if ((hash != 0) && (sr.StringReader.Exists(hash))) {
					Object = (Asset)sr.StringReader.Objects[hash];
				} else {
					Object = new Asset();
					ReadItem item = sr.ReadObject("Object");
					Object.Deserialize(item, isStatic);
					if (hash != 0) {
						sr.StringReader.Objects[hash] = Object;
					}
				}
			}

		}

		#endregion

		/// <summary>
		/// String interpolation turns a null Type or Object into an empty string, so an empty
		/// ability gives a single space.
		/// </summary>
		public override string ToString() {
			return $"{Type} {Object}";
		}

		//Создает команду для ability и поставщика данных для этой команды
		public List<ICommand> GetCommands(object source, IHasTokenSystem target = null, Location location = null, Danger danger = null) {
			// During an encounter, the parties and location come from CardBattleState.instance,
			// and the location argument is ignored. Otherwise the map party comes from
			// SM.Game.PlayerParty, together with the given location.
			if (SM.GameLogic.IsEncounter())
				return AbilityLogic.GetAbilityCommands(new AbilityData() {
					Ability = this,
					Target = target,
					MageParty = Cards.CardBattleState.instance.Friends,
					EnemyParty = Cards.CardBattleState.instance.Enemies,
					Location = Cards.CardBattleState.instance.Location,
					Danger = danger,
					Source = source
				});

			return AbilityLogic.GetAbilityCommands(new AbilityData() {
				Ability = this,
				Target = target,
				Location = location,
				Danger = danger,
				MapParty = SM.Game.PlayerParty,
				Source = source
			});
		}

		/// <summary>
		/// Maps each stat's TokenType asset to its StatType. It is static, so all abilities share
		/// it. It stays null until a build finds stats, and once set it is never rebuilt.
		/// </summary>
		public static Dictionary<Asset, Asset> Correspondence;

		/// <summary>
		/// Returns false and leaves Correspondence null when there are no stats, so the next check
		/// tries again. A duplicate TokenType is logged, and the later stat overwrites the earlier
		/// entry.
		/// </summary>
		static bool PrepareCorrespondence() {
			if (GameData.Stats == null || GameData.Stats.Count == 0) return false;
			Correspondence = new Dictionary<Asset, Asset>();
			foreach(StatType st in GameData.Stats) {
				if (st.TokenType != null) {
					if (Correspondence.ContainsKey(st.TokenType)) { UnityEngine.Debug.LogError("Duplicate abilities correspondence!!!"); }
					Correspondence[st.TokenType] = st;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the table on first use only. Later calls return true without rebuilding.
		/// </summary>
		static bool CheckCorrespondence() {
			return Correspondence != null || PrepareCorrespondence();
		}

		/// <summary>
		/// Flips the sign only when Power is negative and Object is a stat token in Correspondence.
		/// For example, Power -4 on a token asset gives 4, while Power 3 or 0 is returned
		/// unchanged. The cheap checks run first, so the table is built only for negative power
		/// with a set Object.
		/// </summary>
		public int CorrectedPower {
			get {
				if (Object == null || Power >= 0 || !CheckCorrespondence() || !Correspondence.ContainsKey(Object)) return Power;
				return -Power;
			}
		}

		/// <summary>
		/// Pairs with CorrectedPower under the same conditions, returning the StatType matched to
		/// the token, so flipped power and the replaced target always go together.
		/// </summary>
		public Asset CorrectedObject {
			get {
				if (Object == null || Power >= 0 || !CheckCorrespondence() || !Correspondence.ContainsKey(Object)) return Object;
				return Correspondence[Object];
			}
		}
	}


}
