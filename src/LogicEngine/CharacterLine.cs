/*
 * Ties a story line's text to one member of the player party and saves and restores that line in
 * several formats. GetCharacter filters the party by ExcludeCharacters and picks a member by
 * CharacterPosition modulo the member count. GetLineID then chooses the plain or female
 * description tag for that member's gender. Most writers encode the Markers and ExcludeCharacters
 * lists the same way: a null entry, a static-object reference looked up in
 * ClassCreator.StaticObjects, a back-reference to an object already written in the same pass, or
 * the full object the first time it is met. Binary output comes in a fixed-order form read by
 * DeserializeBin and a version-safe form of tagged records with end offsets, read through the
 * ReadField table. The Pack/UnPack, Save/Load, Serialize/Deserialize and LoadMod/InitMod pairs
 * cover dictionary, record-text and tagged-text forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
namespace LogicEngine{
	/// <summary>
	/// Adds a party-member choice and a gender-specific description to BaseStoryLine; Markers, ID,
	/// Name_TagID and Description_TagID are inherited members that the persistence methods here
	/// also read and write.
	/// </summary>
	public class CharacterLine : BaseStoryLine, IPackable, IClonable{

		/// <summary>
		/// Static hook called with each instance built by the parameterless constructor; the copy
		/// constructor does not chain to that constructor, so clones are not reported.
		/// </summary>
		public static new Action<CharacterLine> OnObjectCreated;
		/// <summary>
		/// Index of this object's dictionary in the list built by the most recent Pack pass; it is
		/// meaningful only while Pack_ID matches that pass.
		/// </summary>
		public int Pack_Num;
		/// <summary>
		/// Identifier of the last Pack pass that visited this object; Pack compares it with the
		/// current packID and emits a back-reference instead of packing the object twice.
		/// </summary>
		public long Pack_ID;
		/// <summary>
		/// Static-object key exposed through Static_ObjectID; 0 means the line is not a registered
		/// static object, so Pack writes its full body.
		/// </summary>
		public long CharacterLine_ObjectID = 0;
		/// <summary>
		/// Field readers for version-safe binary input, keyed by the name/type hash strings that
		/// SerializeBinVersionSafe writes; the static constructor adds a second key for each
		/// reader. Each list reader decodes a count, with -1 meaning a null list. For each item it
		/// reads -1 for null, -2 followed by a static ID, or an object hash that is reused if
		/// already read or else followed by a type name and the object body.
		/// </summary>
		private static Dictionary<string, DReadCharacterLineField> ReadField = new Dictionary<string, DReadCharacterLineField>() {
	{Utils.GetHash("Markers", "List<StoryMarker>"), (br, obj) =>{ int item;
int count;
count= br.ReadInt32();
if (count == -1) {
    obj.Markers = null;
    return;
}
obj.Markers = new List<StoryMarker>();
for (int i=0; i<count; i++) {
    item = br.ReadInt32();
    if (item == -1) {
        obj.Markers.Add(null);
    }
    else if (item == -2) {
        long staticID;
        staticID = br.ReadInt64();
        // A static ID of 0, or one not present in StaticObjects, yields a null entry rather than
        // an error.
        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
            obj.Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticID]);
        }
        else {
            obj.Markers.Add(null);
        }
    }
    else { 
        if (br.ContainReadObject(item)) obj.Markers.Add((StoryMarker)br.GetReadObject(item));
        else {
            // The type name read here selects the concrete class; if ClassCreator does not produce
            // a StoryMarker, null is added and no body is read.
            StoryMarker value = ClassCreator.Create(br.ReadString()) as StoryMarker;
            if (value != null){
				// Registering the object under its hash before reading its body lets a reference
				// to the same hash inside that body resolve to this instance.
				br.AddToReadObject(item, value);
				value.DeserializeBinVersionSafe(br);
			}
			obj.Markers.Add(value);
		}
	}
}


		
}},
	{Utils.GetHash("ID", "long"), (br, obj) =>{ obj.ID = br.ReadInt64();

 
}},
	{Utils.GetHash("Name", "long"), (br, obj) =>{ obj.Name_TagID = br.ReadInt64();

 
}},
	{Utils.GetHash("Description", "long"), (br, obj) =>{ obj.Description_TagID = br.ReadInt64();

 
}},
	{Utils.GetHash("CharacterPosition", "int"), (br, obj) =>{ obj.CharacterPosition = br.ReadInt32();

 
}},
	{Utils.GetHash("FemaleDescription", "long"), (br, obj) =>{ obj.FemaleDescription_TagID = br.ReadInt64();

 
}},
	{Utils.GetHash("ExcludeCharacters", "List<CharacterID>"), (br, obj) =>{ int item;
// Same encoding and lookup order as the Markers reader above, applied to CharacterID items.
int count;
count= br.ReadInt32();
if (count == -1) {
    obj.ExcludeCharacters = null;
    return;
}
obj.ExcludeCharacters = new List<CharacterID>();
for (int i=0; i<count; i++) {
    item = br.ReadInt32();
    if (item == -1) {
        obj.ExcludeCharacters.Add(null);
    }
    else if (item == -2) {
        long staticID;
        staticID = br.ReadInt64();
        if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
            obj.ExcludeCharacters.Add((CharacterID)ClassCreator.StaticObjects[staticID]);
        }
        else {
            obj.ExcludeCharacters.Add(null);
        }
    }
    else { 
        if (br.ContainReadObject(item)) obj.ExcludeCharacters.Add((CharacterID)br.GetReadObject(item));
        else {
            CharacterID value = ClassCreator.Create(br.ReadString()) as CharacterID;
            if (value != null){
				br.AddToReadObject(item, value);
				value.DeserializeBinVersionSafe(br);
			}
			obj.ExcludeCharacters.Add(value);
		}
	}
}


		
}},
};
		/// <summary>
		/// Zero-based slot into the eligible party list; GetCharacter applies a modulo, so values
		/// past the member count wrap around.
		/// </summary>
		public int CharacterPosition;

		/// <summary>
		/// Maps the numeric-pair hash of each field, which SerializeBinVersionSafe writes first in
		/// each field record, to the same reader as its name/type hash, so either key finds the
		/// reader.
		/// </summary>
		static CharacterLine() {
			ReadField[Utils.GetHash(2245054295118694655,655611949744305671)] = ReadField[Utils.GetHash("Markers", "List<StoryMarker>")];
			ReadField[Utils.GetHash(3854986338613201393,8)] = ReadField[Utils.GetHash("ID", "long")];
			ReadField[Utils.GetHash(8034326776488789977,8)] = ReadField[Utils.GetHash("Name", "long")];
			ReadField[Utils.GetHash(1699941084605888104,8)] = ReadField[Utils.GetHash("Description", "long")];
			ReadField[Utils.GetHash(5339362397280982711,1)] = ReadField[Utils.GetHash("CharacterPosition", "int")];
			ReadField[Utils.GetHash(3193673921576747539,8)] = ReadField[Utils.GetHash("FemaleDescription", "long")];
			ReadField[Utils.GetHash(6439248806419834444,2908426232523857212)] = ReadField[Utils.GetHash("ExcludeCharacters", "List<CharacterID>")];
		}

		/// <summary>
		/// Falls back to the plain description tag when no party member can be chosen, for example
		/// when the party is empty.
		/// </summary>
		public override long GetLineID() {
			Character character = GetCharacter();
			if (character == null) return Description_TagID;
			return GetLineID(character.Gender);
		}
		public long GetLineID(clGender gender) {
			// Example: when FemaleDescription_TagID is 0, every gender gets Description_TagID;
			// when it is non-zero, any gender object other than the shared Male instance gets the
			// female tag. The reference comparison means only that exact Male object counts as
			// male.
			if (object.ReferenceEquals(gender, Dictionary.Gender_Obj.Male) || FemaleDescription_TagID == 0) return Description_TagID;
			return FemaleDescription_TagID;
		}
		/// <summary>
		/// Returns null for an empty party or when the exclusions remove every member.
		/// </summary>
		public Character GetCharacter() {
			if (SM.Game.PlayerParty.Members.Count == 0) return null;
			List<IPartyMember> members = null;
			// With exclusions, a new list is built that keeps only members that are Character
			// instances whose ID is not excluded. Without exclusions, the party list itself is
			// used, and a non-Character member at the chosen slot gives null through the as cast.
			if (ExcludeCharacters.Count > 0) {
				IEnumerable<long> excludedIDs = ExcludeCharacters.Select(x => x.ID);
				members = SM.Game.PlayerParty.Members.Where(x => {
					Character character = x as Character;
					return character != null && !excludedIDs.Contains(character.ID);
				}).ToList();
			}
			else members = SM.Game.PlayerParty.Members;
			if (members.Count == 0) return null;
			// Example: 3 eligible members and CharacterPosition 4 give index 4 % 3 = 1, the second
			// member; a position of 0 picks the first member.
			int index = CharacterPosition % members.Count;
			return members[index] as Character;
		}
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Key the persistence methods use to decide whether to write a static reference instead of
		/// the full object.
		/// </summary>
		public override long Static_ObjectID {
			get {
				return CharacterLine_ObjectID;
			}
		}

		/// <summary>
		/// Resolves the female description text from its tag ID; when OnGetTag_FemaleDescription is
		/// set, the looked-up text is passed through it and its return value is used.
		/// </summary>
		public string FemaleDescription {
			get {
				if (OnGetTag_FemaleDescription == null) return TagValues.GetValue(FemaleDescription_TagID);
				return OnGetTag_FemaleDescription (this, TagValues.GetValue(FemaleDescription_TagID));
			}
		}
		/// <summary>
		/// Starts as an empty list rather than null, so GetCharacter's Count check works on a fresh
		/// instance; Clear empties it in place.
		/// </summary>
		public List<CharacterID> ExcludeCharacters = new List<CharacterID>();
		public CharacterLine() {
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		// -----------------------------------------------
		public override void GetFieldList(List<object> list, bool goInDeep=false){
				base.GetFieldList(list);
		}
        // -----------------------------------------------
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }
        

		~CharacterLine(){ 
		}

		// -----------------------------------------------
		public void CopyFrom(CharacterLine obj) {
			// Takes only Markers, ID, CharacterPosition and ExcludeCharacters, and assigns the
			// same list instances, so later edits to either object's lists show up in both. The
			// tag IDs are left as they were, and a null source changes nothing.
			if (obj == null) return;
			Markers = obj.Markers;
			ID = obj.ID;
			CharacterPosition = obj.CharacterPosition;
			ExcludeCharacters = obj.ExcludeCharacters;
		}
		// -----------------------------------------------
		public CharacterLine(CharacterLine obj) {
			if (obj == null) return;
			if (obj.Markers != null) {
				Markers = new List<StoryMarker>();
				for (int i=0; i<obj.Markers.Count; i++) {
					if (obj.Markers[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.Markers[i].Static_ObjectID)) 
							Markers.Add(obj.Markers[i]);
						else Markers.Add(obj.Markers[i]);
					}
					else Markers.Add(null);
				}
			}
			else Markers = null;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			CharacterPosition = obj.CharacterPosition;
			FemaleDescription_TagID = obj.FemaleDescription_TagID;
			if (obj.ExcludeCharacters != null) {
				ExcludeCharacters = new List<CharacterID>();
				for (int i=0; i<obj.ExcludeCharacters.Count; i++) {
					if (obj.ExcludeCharacters[i] != null) {
						if (ClassCreator.StaticObjects.ContainsKey(obj.ExcludeCharacters[i].Static_ObjectID)) 
							ExcludeCharacters.Add(obj.ExcludeCharacters[i]);
						else ExcludeCharacters.Add(obj.ExcludeCharacters[i]);
					}
					else ExcludeCharacters.Add(null);
				}
			}
			else ExcludeCharacters = null;
		}
		// -----------------------------------------------
		public override void Clear() {
			// Resets this class's own fields before delegating to the base; the exclusion list
			// object is kept and emptied, so any holder of a reference to it sees the change.
			CharacterPosition = default(int);
			if (ExcludeCharacters!=null) ExcludeCharacters.Clear();
			base.Clear();
		}

		/// <summary>
		/// Each of the three clone methods goes through the copy constructor, so every clone gets a
		/// new ID and shares list items with the original.
		/// </summary>
		public CharacterLine Clone(){ 
			return new CharacterLine(this);
		}
		public object CloneObject(){ 
			return new CharacterLine(this);
		}
		public BaseStoryLine CloneParent(){ 
			return new CharacterLine(this);
		}

		// PackUnpack
		public override List<Dictionary<string, object>> PackObject(){
			// A fresh pack ID taken from the current tick count marks this pass; an object whose
			// Pack_ID already equals it is emitted as a back-reference.
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			long packID = DateTime.Now.Ticks;
			this.Pack(packList, packID);
			return packList;
		}
		/// <summary>
		/// Returns a reference string of the form TypeName#n. For a registered static object n is
		/// its static ID; for an object already packed in this pass it is its Pack_Num; otherwise
		/// the object is appended to packList and n is its new index.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID){
			string className = this.GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return className +"#" + Static_ObjectID;
			}
			if (this.Pack_ID == packID) return className + "#" + this.Pack_Num;

			Dictionary<string, object> classDic = new Dictionary<string, object>();
			// Pack_ID and Pack_Num are set before the lists are packed, so a child that leads back
			// to this object receives a back-reference instead of recursing again.
			int packNum = Global.AddItem(packList, classDic);
			this.Pack_ID = packID;
			this.Pack_Num = packNum;
			classDic["Pack_Num"] = packNum;
			if (this.Markers != null){
				List<object> Markers_data = new List<object>();
				foreach (var item in this.Markers) {
					Markers_data.Add(item.Pack(packList, packID));
				}
				classDic["Markers"] = Markers_data;
			}
			// ID is stored as a string; UnPack converts it back with Convert.ToInt64.
			classDic["ID"] = this.ID.ToString();
			// The three tag IDs are written only when their text properties resolve to non-null;
			// UnPack leaves a missing key at the field's current value.
			if (this.Name != null) {
				classDic["Name"] = this.Name_TagID.ToString();
			}
			if (this.Description != null) {
				classDic["Description"] = this.Description_TagID.ToString();
			}
			// A zero position is omitted, and UnPack reproduces it by leaving the field at its
			// default of 0.
			if (this.CharacterPosition != 0) {
				classDic["CharacterPosition"] = this.CharacterPosition;
			}
			if (this.FemaleDescription != null) {
				classDic["FemaleDescription"] = this.FemaleDescription_TagID.ToString();
			}
			if (this.ExcludeCharacters != null){
				List<object> ExcludeCharacters_data = new List<object>();
				foreach (var item in this.ExcludeCharacters) {
					ExcludeCharacters_data.Add(item.Pack(packList, packID));
				}
				classDic["ExcludeCharacters"] = ExcludeCharacters_data;
			}
			return className +"#"+ packNum;
		}

		/// <summary>
		/// Treats entry 0 as the root, which is the first dictionary added by the root's own Pack
		/// call in PackObject; a null or empty list, or a null first entry, yields null.
		/// </summary>
		public static CharacterLine UnPackObject(List<Dictionary<string, object>> packList){
			if (packList!=null&&packList.Count>0 && packList[0]!=null){
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (CharacterLine)UnPack(packList, 0, objList);
			}
			else 
				return null;
		}
		
		/// <summary>
		/// An id with any of its upper 32 bits set is taken as a static-object key and resolved
		/// through StaticObjects; any other id is an index into packList. objList maps indexes to
		/// objects already built, so shared and cyclic references come back as the same instance.
		/// An unknown static key or an out-of-range index returns null.
		/// </summary>
		public static object UnPack (List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			if ((id >> 32) != 0){
				if (ClassCreator.StaticObjects.ContainsKey(id)){
					return ClassCreator.StaticObjects[id];
				}
			}
			else{
				int realID = (int)id;

				object lastObj;
				if (objList.TryGetValue(realID, out lastObj)){
					return lastObj;
				}

				if (realID < packList.Count){
					Dictionary<string, object> classDic = packList[realID];
					var obj = new CharacterLine();
					// Caching the new object before its fields are read lets nested entries that
					// point back to this index resolve to it.
					objList[realID] = obj;
					if (classDic.TryGetValue ("Pack_Num", out lastObj)){
						obj.Pack_Num = System.Convert.ToInt32(lastObj);
					}
					if (classDic.TryGetValue("Markers", out lastObj)){
						List<object> itemListObj = (List<object>)lastObj;
						obj.Markers = new List<StoryMarker>(itemListObj.Count);
						foreach (var item in itemListObj) {
							// Each element is a reference string produced by Pack, which
							// ClassCreator.UnPack resolves against packList and objList.
							obj.Markers.Add((StoryMarker)ClassCreator.UnPack(item, packList, objList));
						}
					}
					if (classDic.TryGetValue("ID", out lastObj)){
						obj.ID = System.Convert.ToInt64(lastObj);
					}
					if (classDic.TryGetValue("Name", out lastObj)){
						obj.Name_TagID = System.Convert.ToInt64(lastObj);
					}
					if (classDic.TryGetValue("Description", out lastObj)){
						obj.Description_TagID = System.Convert.ToInt64(lastObj);
					}
					if (classDic.TryGetValue("CharacterPosition", out lastObj)){
						obj.CharacterPosition = System.Convert.ToInt32(lastObj);
					}
					if (classDic.TryGetValue("FemaleDescription", out lastObj)){
						obj.FemaleDescription_TagID = System.Convert.ToInt64(lastObj);
					}
					if (classDic.TryGetValue("ExcludeCharacters", out lastObj)){
						List<object> itemListObj = (List<object>)lastObj;
						obj.ExcludeCharacters = new List<CharacterID>(itemListObj.Count);
						foreach (var item in itemListObj) {
							obj.ExcludeCharacters.Add((CharacterID)ClassCreator.UnPack(item, packList, objList));
						}
					}
					return obj;
				}
			}
			return null;
		}
		// PackUnpack

		// Serialize
		public override void SerializeToBinFile(string fileName){
			// Writes the fixed-order binary form, which begins with the type name.
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName){
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// Both byte-array forms build the data in a GBufferWriter; the Zip form passes it through
		/// Utils.CompressData, which DeserializeBinZip reverses with DecompressData.
		/// </summary>
		public override byte[] SerializeBin(){
			using (var bw = new GBufferWriter()){
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip(){
			using (var bw = new GBufferWriter()){
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Field order here must match DeserializeBin exactly, because that reader has no field
		/// tags. A list is written as -1 when null, or as its count followed by one entry per item:
		/// -1 for null, -2 plus the static ID for a static object, or the item's HashID followed by
		/// its full body the first time that hash is met in this writer.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) {
			bw.Write("CharacterLine");
			if (Markers == null) bw.Write(-1);
			else {
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; i++) {
					if (Markers[i] == null) bw.Write(-1);
					else if (Markers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Markers[i].Static_ObjectID);
					}
					else{
						int id_hash = Markers[i].HashID;
						bw.Write(id_hash);
						// The writer's saved-object set makes a later occurrence of the same
						// HashID write only the hash, which the reader resolves through its
						// read-object table.
						if (!bw.ContainSavedObject(id_hash)){
							bw.AddToSaveObject(id_hash);
							Markers[i].SerializeBin(bw);
						}
					}
				}
			} 
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			bw.Write(CharacterPosition);
			bw.Write(FemaleDescription_TagID);
			if (ExcludeCharacters == null) bw.Write(-1);
			else {
				bw.Write(ExcludeCharacters.Count);
				for (int i = 0; i < ExcludeCharacters.Count; i++) {
					if (ExcludeCharacters[i] == null) bw.Write(-1);
					else if (ExcludeCharacters[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(ExcludeCharacters[i].Static_ObjectID);
					}
					else{
						int id_hash = ExcludeCharacters[i].HashID;
						bw.Write(id_hash);
						if (!bw.ContainSavedObject(id_hash)){
							bw.AddToSaveObject(id_hash);
							ExcludeCharacters[i].SerializeBin(bw);
						}
					}
				}
			} 
		}
		// Version Safe
		public override void SerializeToBinFileVersionSafe(string fileName){
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName){
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe(){
			using (var bw = new GBufferWriter()){
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip(){
			using (var bw = new GBufferWriter()){
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		// This class version: 7 
		public override void SerializeBinVersionSafe(GBufferWriter bw) {
			// The type name comes first, then the number of field records;
			// DeserializeBinVersionSafe reads that number as its loop count, and seven records are
			// written below. When this object is nested, ClassCreator.Create consumes the type
			// name before the count is read.
			bw.Write("CharacterLine");
			bw.Write(7);
			// Each field record holds the numeric-pair hash key, the name/type hash key, an int
			// slot for the record's end position, and then the value. The value uses the same
			// encoding as SerializeBin, except that nested objects are written in version-safe
			// form.
			bw.Write(Utils.GetHash(2245054295118694655,655611949744305671));
			bw.Write(Utils.GetHash("Markers", "List<StoryMarker>"));
			// The current position is written as a placeholder. After the value is written, the
			// writer seeks back, overwrites the slot with the end position and returns to the end,
			// so a reader that does not know the field can jump straight past it.
			int pos = bw.Position;
			bw.Write(pos);
			int posSave;
			if (Markers == null) bw.Write(-1);
			else {
				bw.Write(Markers.Count);
				for (int i = 0; i < Markers.Count; i++) {
					if (Markers[i] == null) bw.Write(-1);
					else if (Markers[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(Markers[i].Static_ObjectID);
					}
					else{
						int id_hash = Markers[i].HashID;
						bw.Write(id_hash);
						if (!bw.ContainSavedObject(id_hash)){
							bw.AddToSaveObject(id_hash);
							Markers[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			} 
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			// The scalar records below follow the same pattern, each holding a single value.
			bw.Write(Utils.GetHash(3854986338613201393,8));
			bw.Write(Utils.GetHash("ID", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			bw.Write(Utils.GetHash(8034326776488789977,8));
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			bw.Write(Utils.GetHash(1699941084605888104,8));
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Description_TagID);
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			bw.Write(Utils.GetHash(5339362397280982711,1));
			bw.Write(Utils.GetHash("CharacterPosition", "int"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(CharacterPosition);
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			bw.Write(Utils.GetHash(3193673921576747539,8));
			bw.Write(Utils.GetHash("FemaleDescription", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(FemaleDescription_TagID);
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
			bw.Write(Utils.GetHash(6439248806419834444,2908426232523857212));
			bw.Write(Utils.GetHash("ExcludeCharacters", "List<CharacterID>"));
			pos = bw.Position;
			bw.Write(pos);
			if (ExcludeCharacters == null) bw.Write(-1);
			else {
				bw.Write(ExcludeCharacters.Count);
				for (int i = 0; i < ExcludeCharacters.Count; i++) {
					if (ExcludeCharacters[i] == null) bw.Write(-1);
					else if (ExcludeCharacters[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(ExcludeCharacters[i].Static_ObjectID);
					}
					else{
						int id_hash = ExcludeCharacters[i].HashID;
						bw.Write(id_hash);
						if (!bw.ContainSavedObject(id_hash)){
							bw.AddToSaveObject(id_hash);
							ExcludeCharacters[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			} 
			posSave = bw.Position;
			bw.Position = pos;
			bw.Write(posSave);
			bw.Position = posSave;
		}



		// Optimized
		public override void DeserializeFromBinFile(string fileName){
			// A missing file leaves the object unchanged and throws nothing.
			if (System.IO.File.Exists(fileName)){
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName){
			if (System.IO.File.Exists(fileName)){
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Skips the type name that SerializeBin writes first, since DeserializeBin(GBufferReader)
		/// starts at the Markers count.
		/// </summary>
		public override void DeserializeBin(byte[] data) {
			using (var br = new GBufferReader(data)){
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data) {
			using (var br = new GBufferReader(Utils.DecompressData(data))){
				br.ReadString();
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in the fixed order written by SerializeBin(GBufferWriter).
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			int item = 0;
			int count = 0;
			// Per-list decoding mirrors the ReadField readers, except that nested objects are read
			// with their fixed-order DeserializeBin.
			count = br.ReadInt32();
			if (count == -1) {
				Markers = null;
			}
			else {
				Markers = new List<StoryMarker>();
				for (int i=0; i<count; i++) {
					item = br.ReadInt32();
					if (item == -1) {
						Markers.Add(null);
					}
					else if (item == -2) {
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
							Markers.Add((StoryMarker)ClassCreator.StaticObjects[staticID]);
						}
						else {
							Markers.Add(null);
						}
					}
					else { 
						// A hash already in the reader's table repeats an object read earlier in
						// this stream, so the same instance is reused.
						if (br.ContainReadObject(item)) Markers.Add((StoryMarker)br.GetReadObject(item));
						else {
							StoryMarker value = ClassCreator.Create(br.ReadString()) as StoryMarker;
							if (value != null){
								// Registered before its body is read, so references back to it
								// from inside that body find it.
								br.AddToReadObject(item, value);
								value.DeserializeBin(br);
							}
							Markers.Add(value);
						}
					}
				}
			}
			// Read in the same order SerializeBin writes them: ID, name tag, description tag,
			// position, then female tag.
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			CharacterPosition = br.ReadInt32();
			FemaleDescription_TagID = br.ReadInt64();
			count = br.ReadInt32();
			if (count == -1) {
				ExcludeCharacters = null;
			}
			else {
				ExcludeCharacters = new List<CharacterID>();
				for (int i=0; i<count; i++) {
					item = br.ReadInt32();
					if (item == -1) {
						ExcludeCharacters.Add(null);
					}
					else if (item == -2) {
						long staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
							ExcludeCharacters.Add((CharacterID)ClassCreator.StaticObjects[staticID]);
						}
						else {
							ExcludeCharacters.Add(null);
						}
					}
					else { 
						if (br.ContainReadObject(item)) ExcludeCharacters.Add((CharacterID)br.GetReadObject(item));
						else {
							CharacterID value = ClassCreator.Create(br.ReadString()) as CharacterID;
							if (value != null){
								br.AddToReadObject(item, value);
								value.DeserializeBin(br);
							}
							ExcludeCharacters.Add(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects the type name at the start of data, as SerializeBin writes it.
		/// </summary>
		public static CharacterLine DeserializeObject(byte[] data) {
			using (var br = new GBufferReader(data)){
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Starts at the first field, with the type name already consumed by the caller.
		/// </summary>
		public static CharacterLine DeserializeObject(GBufferReader br) {
			CharacterLine result = new CharacterLine();
			result.DeserializeBin(br);
			return result;
		}
		// Optimized end

		// Version Safe

		public override bool DeserializeBinVersionSafe(GBufferReader br){
			// Reads a count and then that many field records. Any exception ends reading, adds its
			// message to Error and returns false, and fields already read keep their new values.
			bool res = true;
			try{
				var count = br.ReadInt32();
				for (int i=0; i<count; i++){
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex){
				res = false;
				Error.AddError(ex.Message);
			}
			return res;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br){
			// Each record begins with its two hash keys as strings, followed by the record's end
			// position.
			string name = br.ReadString();
			string name_hash = br.ReadString();
			int pos = br.ReadInt32();
			// The first key is tried, then the second. A record that matches neither is logged and
			// skipped by moving to its end position, so records for fields this class does not
			// define do not stop the load.
			if (ReadField.ContainsKey(name)) {
				ReadField[name](br, this);
			}
			else{
				Error.AddError("DeserializeBinVersionSafe: HashID CharacterLine." + name_hash + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(name_hash)) {
					ReadField[name_hash](br, this);
				}
				else{
					Error.AddError("DeserializeBinVersionSafe: HashName CharacterLine." + name_hash + " not found. Goto next field.");
					br.Position = pos;
				}
			}
		}

		/// <summary>
		/// Both file loaders return without change when the file does not exist; the Zip variant
		/// decompresses the bytes first.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName){
			if (System.IO.File.Exists(fileName)){
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName){
			if (System.IO.File.Exists(fileName)){
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data) {
			using (var br = new GBufferReader(data)){
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using (var br = new GBufferReader(Utils.DecompressData(data))){
				DeserializeBinVersionSafe(br);
			}
		}

		public static CharacterLine DeserializeObjectVersionSafe(byte[] data) {
			using (var br = new GBufferReader(data)){
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Returns the new instance even when reading fails partway, holding whatever fields were
		/// read before the failure.
		/// </summary>
		public static CharacterLine DeserializeObjectVersionSafe(GBufferReader br) {
			CharacterLine result = new CharacterLine();
			result.DeserializeBinVersionSafe(br);
			return result;
		}
		// Version Safe.

		// Max Size 
		public override void CalcMaxSize(ProgressCalc pc){
			// Tallies the records Save will write, using the same null, static, repeat and zero
			// tests. One unit is counted here for the opening record and one at the end for the
			// closing record.
			pc.MaxValue++;
			if (Markers != null){
				pc.IncMax(1);          // object  CharacterLine.Markers
				pc.IncMax(1);          // List Count CharacterLine.Markers
				for (int j=0; j<Markers.Count; j++) {
					if (Markers[j] != null) {
						// A static item or a repeat counts as one reference record. An item not
						// yet in ObjSet is added there and counted through its own CalcMaxSize,
						// matching how Save writes it in full once.
						if (Markers[j].StoryMarker_ObjectID != 0){
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(Markers[j].GetHashCode())){
							pc.ObjSet.Add(Markers[j].GetHashCode());
							Markers[j].CalcMaxSize(pc);
						}
						else pc.IncMax(1);
					}
					else pc.IncMax(1);
				}				pc.IncMax(1);          // Should be the last for List
			}
			// Each scalar counts only when non-zero, because Save omits zero scalars.
			if (ID != 0) pc.IncMax(1);
			if (Name_TagID != 0) pc.IncMax(1);
			if (Description_TagID != 0) pc.IncMax(1);
			if (CharacterPosition != 0) pc.IncMax(1);
			if (FemaleDescription_TagID != 0) pc.IncMax(1);
			if (ExcludeCharacters != null){
				pc.IncMax(1);          // object  CharacterLine.ExcludeCharacters
				pc.IncMax(1);          // List Count CharacterLine.ExcludeCharacters
				for (int j=0; j<ExcludeCharacters.Count; j++) {
					if (ExcludeCharacters[j] != null) {
						if (ExcludeCharacters[j].CharacterID_ObjectID != 0){
							pc.IncMax(1);
						}
						else if (!pc.ObjSet.Contains(ExcludeCharacters[j].GetHashCode())){
							pc.ObjSet.Add(ExcludeCharacters[j].GetHashCode());
							ExcludeCharacters[j].CalcMaxSize(pc);
						}
						else pc.IncMax(1);
					}
					else pc.IncMax(1);
				}				pc.IncMax(1);          // Should be the last for List
			}
			pc.MaxValue++;
		}

		// Save
		public override void Save(string fileName, ProgressCalc prg = null){
			// When a progress tracker is given, its maximum is computed before any record is
			// written.
			if (prg!= null) CalcMaxSize(prg);
			byte[] res = null;
			// Save builds the whole record stream in memory and writes the bytes at the end;
			// SaveStr instead hands the file name to FileStringSaver.
			using (var writer = new FileStringSaver(prg)){
				// The object's own GetHashCode, cast to uint, is the hash that records elsewhere
				// would use to refer back to it.
				Save(writer, "CharacterLine", "7B1939B2B902D05D", ((uint)GetHashCode()).ToString());
				res = writer.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, res);
		}
		public override void SaveStr(string fileName, ProgressCalc prg = null){
			if (prg!= null) CalcMaxSize(prg);
			using (var writer = new FileStringSaver(fileName, prg)){
				Save(writer, "CharacterLine", "7B1939B2B902D05D", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an O record that opens the object, a record or list block for each field, and an
		/// E record that closes it. Load reads these back by FieldID, so the FieldID strings here
		/// must match the case labels in Load.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			// A non-empty objID marks a top-level object and adds its class and field IDs; nested
			// items are written with an empty objID and carry only a name, key and hash.
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "7B1939B2B902D05D", FieldID = objID, KeyValue = key, Hash = objHash });
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// A list is an O record, a Count record, one record per item and an E record. An item
			// is a P record with a StaticID for a static object, a full nested object the first
			// time its hash code is met in fs.ObjSet, a P record with only its hash for later
			// repeats, or a P record with Value null.
			if (Markers != null) {
				fs.Write(new FSItem('O') { Name = "Markers", FieldID = "1F2808FC9203C8FF", ListType = "List", FieldType = "Class", ClassID = "091933983F02B607", Hash = ((uint)((List<StoryMarker>)Markers).GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Markers.Count.ToString() });
				for(int i=0; i<Markers.Count; i++) {
					if (Markers[i] != null) {
						if (Markers[i].StoryMarker_ObjectID!=0) {
							fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", StaticID = Markers[i].StoryMarker_ObjectID.ToString() });
						}
						else if (!fs.ObjSet.Contains(Markers[i].GetHashCode())) {
							// Added to ObjSet before the nested Save, so references back to it
							// from inside that save are written as hash records.
							fs.ObjSet.Add(Markers[i].GetHashCode());
							Markers[i].Save(fs, "Markers[" + i + "]", "", ((uint)Markers[i].GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Hash = ((uint)Markers[i].GetHashCode()).ToString() });
					}
					else fs.Write(new FSItem('P') { Name = "Markers[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Markers", FieldID = "1F2808FC9203C8FF" });
			}
			// Zero scalars are left out, and Load then keeps whatever value the field already
			// held.
			if (ID!=0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString() });
			if (Name_TagID!=0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString() });
			if (Description_TagID!=0) fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString() });
			if (CharacterPosition!=0) fs.Write(new FSItem('P') { Name = "CharacterPosition", FieldType = "Int", FieldID = "4A1939CFA902D6B7", Value = CharacterPosition.ToString() });
			if (FemaleDescription_TagID!=0) fs.Write(new FSItem('P') { Name = "FemaleDescription", FieldType = "Long", FieldID = "2C523582C802C213", Value = FemaleDescription_TagID.ToString() });
			if (ExcludeCharacters != null) {
				fs.Write(new FSItem('O') { Name = "ExcludeCharacters", FieldID = "595CCEAC3F03264C", ListType = "List", FieldType = "Class", ClassID = "285CCE3FBD031D3C", Hash = ((uint)((List<CharacterID>)ExcludeCharacters).GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ExcludeCharacters.Count.ToString() });
				for(int i=0; i<ExcludeCharacters.Count; i++) {
					if (ExcludeCharacters[i] != null) {
						if (ExcludeCharacters[i].CharacterID_ObjectID!=0) {
							fs.Write(new FSItem('P') { Name = "ExcludeCharacters[" + i + "]", StaticID = ExcludeCharacters[i].CharacterID_ObjectID.ToString() });
						}
						else if (!fs.ObjSet.Contains(ExcludeCharacters[i].GetHashCode())) {
							fs.ObjSet.Add(ExcludeCharacters[i].GetHashCode());
							ExcludeCharacters[i].Save(fs, "ExcludeCharacters[" + i + "]", "", ((uint)ExcludeCharacters[i].GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') { Name = "ExcludeCharacters[" + i + "]", Hash = ((uint)ExcludeCharacters[i].GetHashCode()).ToString() });
					}
					else fs.Write(new FSItem('P') { Name = "ExcludeCharacters[" + i + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "ExcludeCharacters", FieldID = "595CCEAC3F03264C" });
			}
			// The closing record carries objID, which is empty for a nested item.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		// Load
		public override void Load(string fileName, ProgressCalc prg = null){
			if (System.IO.File.Exists(fileName)){
				using (var reader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg)){
					Load(reader);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null){
			if (System.IO.File.Exists(fileName)){
				using (var reader = new FileStringLoader(fileName, prg)){
					Load(reader);
				}
			}
		}

		/// <summary>
		/// Reads records until the first E at this level, which is this object's closing record,
		/// and dispatches on FieldID; a record whose ID matches no case is passed over.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			while (!sr.EndFile){
				var it = sr.Read();
				if (it.Mode == 'E') return;
				switch (it.FieldID) {
					case "1F2808FC9203C8FF":			// Markers
					{
						FSItem it0 = it;
						// The list is read only when the opening record describes a list of the
						// expected class; otherwise the loop further down skips ahead to the
						// list's closing record.
						if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "091933983F02B607") {           // 1F2808FC9203C8FF
							it0 = sr.Read();
							int count; int.TryParse(it0.Value, out count);
							// The list is sized to Count with null entries, so items that are
							// missing or written as null stay null. Example: Count 3 with a static
							// record, a hash repeat and a null record fills slots 0 and 1 and
							// leaves slot 2 null.
							Markers = new List<StoryMarker>(new StoryMarker[count]);

						{
							for (int i1=0; i1<count; i1++) {
							{
								it0 = sr.Read();
								// A list end that arrives before Count items stops the loop, and
								// the remaining slots stay null.
								if (it0.Mode == 'E' && it0.FieldID == "1F2808FC9203C8FF") break;
								long val1 = 0;
								uint hash1 = 0;
								StoryMarker val2 = null;
								// Lookup order is the static ID first, then an object already
								// loaded under the same hash, then a new object read from the
								// following records.
								if (!string.IsNullOrEmpty(it0.StaticID) && it0.StaticID != "0") long.TryParse(it0.StaticID, out val1);
								if (val1 != 0 && ClassCreator.StaticObjects.ContainsKey(val1)) {
									val2 = (StoryMarker)ClassCreator.StaticObjects[val1];                                    // Class 
								}
								else {
									if (!string.IsNullOrEmpty(it0.Hash) && it0.Hash != "0") uint.TryParse(it0.Hash, out hash1);
									if (hash1 != 0 && sr.Exists(hash1)) val2 = (StoryMarker)sr.Objects[hash1];                    // Class
									else {
										// Only an O record starts a nested object; a P record with
										// no usable static ID or known hash leaves the slot null.
										if (it0.Mode != 'P') {                // Not Empty
											val2 = new StoryMarker();
											// Registered before loading, so inner references to
											// the same hash resolve to this instance.
											if (hash1 != 0) sr.Objects[hash1] = val2;
											val2.Load(sr);
										}
									}
								}
								Markers[i1] = val2;
							}
						}
						}
						}
						// After a full read, it0 is the last item's record rather than the list's
						// E, so this loop consumes records up to and including the closing one; it
						// is skipped only when the early break already consumed it. Example: Count
						// 0 leaves it0 at the Count record, and one more read reaches the E.
						if (it0.Mode != 'E' || (it0.Mode == 'E' && it0.FieldID != "1F2808FC9203C8FF")) {
							while (!sr.EndFile) {
								it0 = sr.Read();
								if (it0.Mode == 'E' && it0.FieldID == "1F2808FC9203C8FF") break;
							}
						}
						break;
					}
					case "357FA9A67F0609F1":			// ID
					{
						var t = it;
						// A value is taken only when the record's type matches; otherwise records
						// are skipped up to an E record with this field ID. The other scalar cases
						// below follow the same pattern.
						if (it.FieldType == "Long") {
							if (t.Mode == 'E' && t.FieldID == "357FA9A67F0609F1") break;
							ID = it.AsLong();
							break;
						}
						if (t.Mode != 'E' || (t.Mode == 'E' && t.FieldID != "357FA9A67F0609F1")) {
							while (!sr.EndFile) {
							 t = sr.Read();
							if (t.Mode == 'E' && t.FieldID == "357FA9A67F0609F1") break;
							}
						}
						break;
					}
					case "6F7FA9A2B20607D9":			// Name
					{
						var t = it;
						if (it.FieldType == "Long") {
							if (t.Mode == 'E' && t.FieldID == "6F7FA9A2B20607D9") break;
							Name_TagID = it.AsLong();
							break;
						}
						if (t.Mode != 'E' || (t.Mode == 'E' && t.FieldID != "6F7FA9A2B20607D9")) {
							while (!sr.EndFile) {
							 t = sr.Read();
							if (t.Mode == 'E' && t.FieldID == "6F7FA9A2B20607D9") break;
							}
						}
						break;
					}
					case "17976768E706B668":			// Description
					{
						var t = it;
						if (it.FieldType == "Long") {
							if (t.Mode == 'E' && t.FieldID == "17976768E706B668") break;
							Description_TagID = it.AsLong();
							break;
						}
						if (t.Mode != 'E' || (t.Mode == 'E' && t.FieldID != "17976768E706B668")) {
							while (!sr.EndFile) {
							 t = sr.Read();
							if (t.Mode == 'E' && t.FieldID == "17976768E706B668") break;
							}
						}
						break;
					}
					case "4A1939CFA902D6B7":			// CharacterPosition
					{
						var t = it;
						if (it.FieldType == "Int") {
							if (t.Mode == 'E' && t.FieldID == "4A1939CFA902D6B7") break;
							CharacterPosition = it.AsInt();
							break;
						}
						if (t.Mode != 'E' || (t.Mode == 'E' && t.FieldID != "4A1939CFA902D6B7")) {
							while (!sr.EndFile) {
							 t = sr.Read();
							if (t.Mode == 'E' && t.FieldID == "4A1939CFA902D6B7") break;
							}
						}
						break;
					}
					case "2C523582C802C213":			// FemaleDescription
					{
						var t = it;
						if (it.FieldType == "Long") {
							if (t.Mode == 'E' && t.FieldID == "2C523582C802C213") break;
							FemaleDescription_TagID = it.AsLong();
							break;
						}
						if (t.Mode != 'E' || (t.Mode == 'E' && t.FieldID != "2C523582C802C213")) {
							while (!sr.EndFile) {
							 t = sr.Read();
							if (t.Mode == 'E' && t.FieldID == "2C523582C802C213") break;
							}
						}
						break;
					}
					case "595CCEAC3F03264C":			// ExcludeCharacters
					{
						FSItem it0 = it;
						if (it.ListType == "List" && it.FieldType == "Class" && it.ClassID == "285CCE3FBD031D3C") {           // 595CCEAC3F03264C
							it0 = sr.Read();
							int count; int.TryParse(it0.Value, out count);
							ExcludeCharacters = new List<CharacterID>(new CharacterID[count]);

						{
							for (int i1=0; i1<count; i1++) {
							{
								it0 = sr.Read();
								if (it0.Mode == 'E' && it0.FieldID == "595CCEAC3F03264C") break;
								long val1 = 0;
								uint hash1 = 0;
								CharacterID val2 = null;
								if (!string.IsNullOrEmpty(it0.StaticID) && it0.StaticID != "0") long.TryParse(it0.StaticID, out val1);
								if (val1 != 0 && ClassCreator.StaticObjects.ContainsKey(val1)) {
									val2 = (CharacterID)ClassCreator.StaticObjects[val1];                                    // Class 
								}
								else {
									if (!string.IsNullOrEmpty(it0.Hash) && it0.Hash != "0") uint.TryParse(it0.Hash, out hash1);
									if (hash1 != 0 && sr.Exists(hash1)) val2 = (CharacterID)sr.Objects[hash1];                    // Class
									else {
										if (it0.Mode != 'P') {                // Not Empty
											val2 = new CharacterID();
											if (hash1 != 0) sr.Objects[hash1] = val2;
											val2.Load(sr);
										}
									}
								}
								ExcludeCharacters[i1] = val2;
							}
						}
						}
						}
						if (it0.Mode != 'E' || (it0.Mode == 'E' && it0.FieldID != "595CCEAC3F03264C")) {
							while (!sr.EndFile) {
								it0 = sr.Read();
								if (it0.Mode == 'E' && it0.FieldID == "595CCEAC3F03264C") break;
							}
						}
						break;
					}
					
				}
			}
		}

		// Load/Save Mod

		public override void LoadMod(string data) {
			// Parses the mod text, applies the CharacterLine object when it has fields, and frees
			// the parse tree whether or not applying throws.
			using (var reader = new GStringReader(data)){
				if (reader.RootObject!=null){
					var it = reader.RootObject.ReadObject("CharacterLine");
					try{
						if (it !=null && it.Fields!=null && it.Fields.Count > 0) {
							LoadMod(it);
						}
					}
					catch(Exception ex){
						throw ex;
					}
					finally{
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Merges mod data into the existing object. List items are matched by StaticObjectID, and
		/// items whose StaticObjectID is missing or 0 are ignored.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if (sr == null) return;
			ReadItem objItem;
			objItem = sr.ReadObject ("Markers");
			if (objItem != null) {
				foreach (var item in objItem.Fields){
					long val1 = 0;
					if (item.Value.Exists("StaticObjectID")) val1 = item.Value.ReadInt64("StaticObjectID");
					if (val1 != 0){
						StoryMarker nextObj = null;
						// A matching existing item is updated in place through its own LoadMod.
						foreach (var it in Markers){
							if (it.Static_ObjectID == val1) {
								nextObj = it;
								break;
							}
						}
						if (nextObj != null){
							nextObj.LoadMod(item.Value);
						}
						else{
							// An unmatched item is added as a new StoryMarker, given the mod's
							// static ID and registered in StaticObjects and AllStaticObjects, so
							// later lookups by that ID find it.
							if (sr.Exists("Markers")){
								nextObj = new StoryMarker();
								nextObj.LoadMod(item.Value);
								Markers.Add(nextObj);
								if (item.Value.Exists("StaticObjectID")){
									nextObj.StoryMarker_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[nextObj.StoryMarker_ObjectID] = nextObj;
									ClassCreator.AllStaticObjects[nextObj.StoryMarker_ObjectID] = nextObj;
								}
							}
						}
					}
				}
			}
			// A scalar changes only when the mod names it; absent keys keep their current values.
			if (sr.Exists("ID")) ID = sr.ReadInt64("ID");
			if (sr.Exists("Name")) Name_TagID = sr.ReadInt64("Name");
			if (sr.Exists("Description")) Description_TagID = sr.ReadInt64("Description");
			if (sr.Exists("CharacterPosition")) CharacterPosition = sr.ReadInt32("CharacterPosition");
			if (sr.Exists("FemaleDescription")) FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
			objItem = sr.ReadObject ("ExcludeCharacters");
			if (objItem != null) {
				foreach (var item in objItem.Fields){
					long val1 = 0;
					if (item.Value.Exists("StaticObjectID")) val1 = item.Value.ReadInt64("StaticObjectID");
					if (val1 != 0){
						CharacterID nextObj = null;
						foreach (var it in ExcludeCharacters){
							if (it.Static_ObjectID == val1) {
								nextObj = it;
								break;
							}
						}
						if (nextObj != null){
							nextObj.LoadMod(item.Value);
						}
						else{
							if (sr.Exists("ExcludeCharacters")){
								nextObj = new CharacterID();
								nextObj.LoadMod(item.Value);
								ExcludeCharacters.Add(nextObj);
								if (item.Value.Exists("StaticObjectID")){
									nextObj.CharacterID_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[nextObj.CharacterID_ObjectID] = nextObj;
									ClassCreator.AllStaticObjects[nextObj.CharacterID_ObjectID] = nextObj;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Uses the same parse-and-free wrapper as LoadMod(string), but delegates to InitMod.
		/// </summary>
		public override void InitMod(string data) {
			using (var reader = new GStringReader(data)){
				if (reader.RootObject!=null){
					var it = reader.RootObject.ReadObject("CharacterLine");
					try{
						if (it !=null && it.Fields!=null && it.Fields.Count > 0) {
							InitMod(it);
						}
					}
					catch(Exception ex){
						throw ex;
					}
					finally{
						reader.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Unlike LoadMod, only updates existing list items matched by StaticObjectID; it adds no
		/// items and leaves ID, the tag IDs and CharacterPosition untouched.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if (sr == null) return;
			ReadItem objItem;
			objItem = sr.ReadObject ("Markers");
			if (objItem != null) {
				foreach (var item in objItem.Fields){
					long val1 = 0;
					if (item.Value.Exists("StaticObjectID")) val1 = item.Value.ReadInt64("StaticObjectID");
					if (val1 != 0){
						StoryMarker nextObj = null;
						foreach (var it in Markers){
							if (it.Static_ObjectID == val1) {
								nextObj = it;
								break;
							}
						}
						if (nextObj != null){
							nextObj.InitMod(item.Value);
						}
					}
				}
			}
			objItem = sr.ReadObject ("ExcludeCharacters");
			if (objItem != null) {
				foreach (var item in objItem.Fields){
					long val1 = 0;
					if (item.Value.Exists("StaticObjectID")) val1 = item.Value.ReadInt64("StaticObjectID");
					if (val1 != 0){
						CharacterID nextObj = null;
						foreach (var it in ExcludeCharacters){
							if (it.Static_ObjectID == val1) {
								nextObj = it;
								break;
							}
						}
						if (nextObj != null){
							nextObj.InitMod(item.Value);
						}
					}
				}
			}
		}
		// Mod end

		// Serialize GSON
		public override string Serialize(string tag_name) {
			// An empty tag name falls back to the class name, which Deserialize also uses as its
			// default.
			if (tag_name == "") tag_name = "CharacterLine";
			using (var sw = new GStringWriter()){
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes an object block tagged with tag_name, a ClassID that Deserialize checks, each
		/// list as a Count field plus per-index entries, and the scalars. A non-null item gets an
		/// .ObjectID field if static; otherwise it gets a .Hash field plus, the first time its hash
		/// code is met in sw.ObjSet, a nested block named after its index. Null items write
		/// nothing, and Deserialize leaves those slots null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name) {
			if (tag_name == "") tag_name = "CharacterLine";
			if (sw==null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 8870184380853833821);
			if (Markers != null){
				sw.WriteObject("Markers");
				sw.WriteField("Count", Markers.Count);
				for (int i=0; i<Markers.Count; i++) {
					if (Markers[i] != null) {
						if (Markers[i].StoryMarker_ObjectID!=0) {
							sw.WriteField("Markers[" + i + "].ObjectID", Markers[i].StoryMarker_ObjectID);
						}
						else{
							sw.WriteField("Markers[" + i + "].Hash", Markers[i].GetHashCode());
							if (!sw.ObjSet.Contains(Markers[i].GetHashCode())) {
								Markers[i].Serialize(sw, "Markers[" + i + "]");
								sw.ObjSet.Add(Markers[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Markers");
			}
			// Scalars are written whether or not they are zero.
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("CharacterPosition", CharacterPosition);
			sw.WriteField("FemaleDescription", FemaleDescription_TagID);
			if (ExcludeCharacters != null){
				sw.WriteObject("ExcludeCharacters");
				sw.WriteField("Count", ExcludeCharacters.Count);
				for (int i=0; i<ExcludeCharacters.Count; i++) {
					if (ExcludeCharacters[i] != null) {
						if (ExcludeCharacters[i].CharacterID_ObjectID!=0) {
							sw.WriteField("ExcludeCharacters[" + i + "].ObjectID", ExcludeCharacters[i].CharacterID_ObjectID);
						}
						else{
							sw.WriteField("ExcludeCharacters[" + i + "].Hash", ExcludeCharacters[i].GetHashCode());
							if (!sw.ObjSet.Contains(ExcludeCharacters[i].GetHashCode())) {
								ExcludeCharacters[i].Serialize(sw, "ExcludeCharacters[" + i + "]");
								sw.ObjSet.Add(ExcludeCharacters[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ExcludeCharacters");
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root or no non-empty object under tag_name. A found
		/// object always yields a new CharacterLine, but its fields are filled only when the stored
		/// ClassID matches the one Serialize writes; otherwise it keeps constructor defaults.
		/// </summary>
		public static CharacterLine Deserialize(string data, string tag_name, bool isStatic = false) {
			if (tag_name == "") tag_name = "CharacterLine";
			using (var sr = new GStringReader(data)){
				if (sr.RootObject!=null){
					var it = sr.RootObject.ReadObject(tag_name);
					try{
						if (it != null && it.Fields!=null && it.Fields.Count > 0) {
							var result = new CharacterLine();
							if (it.ReadInt64("ClassID") == 8870184380853833821){
								result.Deserialize(it, isStatic);
							}
							return result;
						}
					}
					catch(Exception ex){
						throw ex;
					}
					finally{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Both lists are reset to empty first, so a missing list block yields an empty list rather
		/// than null or the old contents.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			Markers = new List<StoryMarker>();
			ExcludeCharacters = new List<CharacterID>();
			if (sr != null) {
				int idHash = 0;
				long longValue = 0;
ReadItem objItem;
				// With isStatic set, the stored static ID becomes this object's key, and the
				// object is added to AllStaticObjects unless that key is already taken.
				if (sr.Exists("StaticObjectID") && isStatic) {
					CharacterLine_ObjectID = sr.ReadInt64("StaticObjectID");
					if (CharacterLine_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CharacterLine_ObjectID)) ClassCreator.AllStaticObjects[CharacterLine_ObjectID] = this;
				}
				objItem = sr.ReadObject ("Markers");
				if (objItem != null) {
					int count = objItem.ReadInt32("Count");
					// Preallocating Count null slots keeps items at their written indexes; a
					// static ID not found in StaticObjects leaves its slot null.
					Markers = new List<StoryMarker>(new StoryMarker[count]);
					for (int i = 0; i < count; i++){
						if (objItem.Exists("Markers[" + i + "].ObjectID")){
							longValue = objItem.ReadInt64("Markers[" + i + "].ObjectID");
							if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue)) {
								Markers[i] = (StoryMarker)ClassCreator.StaticObjects[longValue];
							}
						}
						else if (objItem.Exists("Markers[" + i + "]") || objItem.Exists("Markers[" + i + "].Hash")){
							// A hash already in the reader's table reuses that object; otherwise a
							// new item is read from the block named after its index and registered
							// under the hash once it has been filled.
							idHash = objItem.ReadInt32("Markers[" + i + "].Hash");
							if (idHash!=0 && objItem.StringReader.Exists(idHash)){
								Markers[i] = (StoryMarker)objItem.StringReader.Objects[idHash];
							}
							else{
								Markers[i] = new StoryMarker();
								var st = objItem.ReadObject("Markers[" + i + "]");
								Markers[i].Deserialize(st, isStatic);
								if (idHash != 0) objItem.StringReader.Objects[idHash] = Markers[i];
							}
						}
					}
				}
				// Read without existence checks, matching Serialize, which writes every scalar.
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				CharacterPosition = sr.ReadInt32("CharacterPosition");
				FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
				objItem = sr.ReadObject ("ExcludeCharacters");
				if (objItem != null) {
					int count = objItem.ReadInt32("Count");
					ExcludeCharacters = new List<CharacterID>(new CharacterID[count]);
					for (int i = 0; i < count; i++){
						if (objItem.Exists("ExcludeCharacters[" + i + "].ObjectID")){
							longValue = objItem.ReadInt64("ExcludeCharacters[" + i + "].ObjectID");
							if (longValue != 0 && ClassCreator.StaticObjects.ContainsKey(longValue)) {
								ExcludeCharacters[i] = (CharacterID)ClassCreator.StaticObjects[longValue];
							}
						}
						else if (objItem.Exists("ExcludeCharacters[" + i + "]") || objItem.Exists("ExcludeCharacters[" + i + "].Hash")){
							idHash = objItem.ReadInt32("ExcludeCharacters[" + i + "].Hash");
							if (idHash!=0 && objItem.StringReader.Exists(idHash)){
								ExcludeCharacters[i] = (CharacterID)objItem.StringReader.Objects[idHash];
							}
							else{
								ExcludeCharacters[i] = new CharacterID();
								var st = objItem.ReadObject("ExcludeCharacters[" + i + "]");
								ExcludeCharacters[i].Deserialize(st, isStatic);
								if (idHash != 0) objItem.StringReader.Objects[idHash] = ExcludeCharacters[i];
							}
						}
					}
				}
			}
		}

		// -------------------------------------

		public long FemaleDescription_TagID = 0;
		/// <summary>
		/// Optional per-instance hook applied to the looked-up female description text before
		/// FemaleDescription returns it.
		/// </summary>
		public DOnGetTagValue<CharacterLine> OnGetTag_FemaleDescription = null;
		/// <summary>
		/// Signature of the per-field readers in ReadField: each reads one field's value from the
		/// stream into the given object.
		/// </summary>
		private delegate void DReadCharacterLineField(GBufferReader br, CharacterLine obj);
	}
}
