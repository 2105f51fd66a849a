/*
 * Defines a card type asset that holds a list of element costs and a list of abilities, plus the
 * ID and the name and description tag IDs it inherits from Asset. It copies the card and moves it
 * through five formats: a dictionary pack list (Pack/UnPack), a compact binary stream, a
 * field-tagged binary stream whose reader can skip unknown fields, a FileStringSaver item stream
 * (Save/Load), and a GString text tree (Serialize/Deserialize, LoadMod, InitMod). The binary, item
 * and text writers handle each list element in one of three ways. A static element is written as a
 * static-ID reference. An element already written in the same pass is written as a hash reference.
 * Any other element is written in full once. Readers resolve these references through
 * ClassCreator.StaticObjects or a per-read object table, so shared elements come back as one
 * shared instance. Each writer and its reader must stay in step, field by field and in the same
 * order.
 */
namespace LogicEngine
{
	using UnityEngine;
	using System;
	using System.IO;
	using System.Collections.Generic;


	/// <summary>
	/// The three clone methods below all go through the copy constructor, so they produce the same
	/// deep copy with a fresh ID.
	/// </summary>
	public class CardType : Asset, IPackable, IClonable {

		/// <summary>
		/// Static hook raised by the parameterless constructor for every instance it builds,
		/// including those created inside UnPack, DeserializeObject and Deserialize; copies made by
		/// the copy constructor do not raise it.
		/// </summary>
		public static Action<CardType> OnObjectCreated;

		/// <summary>
		/// Pack bookkeeping. Pack_ID holds the packID of the last pass that visited this object,
		/// and Pack_Num holds its index in that pass's list. A second visit in the same pass
		/// therefore returns a reference instead of adding a new entry.
		/// </summary>
		public int    Pack_Num = 0;
		public long   Pack_ID = 0;

		/// <summary>
		/// Static identity of this card type, set only by Deserialize when isStatic is true and
		/// returned through Static_ObjectID; zero means the card is not a static object.
		/// </summary>
		public long   CardType_ObjectID;

		public List<ElementCost> ElementCosts = new List<ElementCost>();
		public List<Ability> Abilities = new List<Ability>();

		/// <summary>
		/// Raises OnObjectCreated only when a handler is attached; both lists are already empty
		/// lists from their field initialisers at this point.
		/// </summary>
		public CardType() : base() {
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public override string ToString()
		{
			return string.Format("{0}", ElementCosts[0]);
		}

		/// <summary>
		/// Always passes false to the base, so the goInDeep argument has no effect here, unlike
		/// GetAbilityFieldList below, which forwards it.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false) {
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
			base.GetAbilityFieldList(list, goInDeep);
		}

		~CardType() {
		}

		/// <summary>
		/// Copies ID and the two list references without copying their contents. Both objects then
		/// share the same List instances, so adding to or clearing one affects the other. The name
		/// and description tag IDs are not copied. A null argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(CardType obj) {
			if(obj == null) return;
			ID = obj.ID;
			ElementCosts = obj.ElementCosts;
			Abilities = obj.Abilities;
		}

		/// <summary>
		/// Builds an independent copy with a fresh ID from Uin.NewUIN. It chains to base() rather
		/// than to the parameterless CardType constructor, so OnObjectCreated is not raised for
		/// copies. A null argument leaves the defaults, including the empty lists from the field
		/// initialisers.
		/// </summary>
		public CardType(CardType obj) : base() {
			if(obj == null) return;
			ID = Uin.NewUIN;
			Name_TagID = obj.Name_TagID;
			Description_TagID = obj.Description_TagID;
			// A null source list stays null rather than becoming empty, keeping the distinction
			// that the binary writers record as count -1.
			if(obj.ElementCosts != null) {
				ElementCosts = new List<ElementCost>();
				for(int i0 = 0; i0 < obj.ElementCosts.Count; i0++) {
					if(obj.ElementCosts[i0] != null) {
						// Static elements stand for one registered instance, so they are shared by
						// reference. Every other element gets its own copy through its copy
						// constructor. Null entries stay null at the same index, so positions are
						// kept: [static A, null, B] becomes [A, null, copy of B].
						if(ClassCreator.StaticObjects.ContainsKey(obj.ElementCosts[i0].Static_ObjectID))  {
							ElementCosts.Add(obj.ElementCosts[i0]);
						}
						else {
							ElementCosts.Add(new ElementCost(obj.ElementCosts[i0]));
						}
					}
					else {
						ElementCosts.Add(null);
					}
				}
			}
			else {
				ElementCosts = null;
			}
			if(obj.Abilities != null) {
				Abilities = new List<Ability>();
				for(int i0 = 0; i0 < obj.Abilities.Count; i0++) {
					if(obj.Abilities[i0] != null) {
						if(ClassCreator.StaticObjects.ContainsKey(obj.Abilities[i0].Static_ObjectID))  {
							Abilities.Add(obj.Abilities[i0]);
						}
						else {
							Abilities.Add(new Ability(obj.Abilities[i0]));
						}
					}
					else {
						Abilities.Add(null);
					}
				}
			}
			else {
				Abilities = null;
			}
		}

		/// <summary>
		/// Empties both lists in place, so another card sharing them through CopyFrom sees them
		/// emptied too; null lists are left null, and the base then clears its own state.
		/// </summary>
		public override void Clear() {
			if(ElementCosts != null) {
				ElementCosts.Clear();
			}
			if(Abilities != null) {
				Abilities.Clear();
			}
			base.Clear();
		}

		public CardType Clone() {
			return new CardType(this);
		}

		public object CloneObject() {
			return new CardType(this);
		}

		public Asset CloneParent() {
			return new CardType(this);
		}

		public override string EditorObjectName{ get; set;}
		/// <summary>
		/// Pack tests this value to write a registered static card as a bare reference instead of
		/// copying its fields.
		/// </summary>
		public override long Static_ObjectID {
			get { return CardType_ObjectID; }
		}

		/// <summary>
		/// Starts a new pack pass on an empty list and returns the whole list; the card's own
		/// dictionary is added before any child's.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject() {
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// The current tick count serves as the pass identifier. Objects packed in an earlier
			// pass hold an older Pack_ID, so they are packed again rather than being mistaken for
			// this pass's entries.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}

		/// <summary>
		/// Adds this card's dictionary to packList and returns a reference string made of the type
		/// name, '#' and a number. The number is either a static ID or an index in packList. UnPack
		/// tells them apart by whether any bit above the low 32 is set.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID) {
			string typeName = GetType().Name;
			// A registered static card is never copied into the list; the reference alone lets the
			// reader fetch it again from ClassCreator.StaticObjects.
			if(Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID)) {
				return typeName+"#"+Static_ObjectID;
			}
			// Handles a card reached through two paths in one pass. The first visit stored entry 3
			// and set Pack_ID, so this visit returns "CardType#3" and no duplicate entry is made.
			if(Pack_ID == packID) {
				return typeName+"#"+this.Pack_Num;
			}
			Dictionary<string, object> pack_dict = new Dictionary<string, object>();
			// The dictionary is added and Pack_ID set before any child is packed. A child that
			// leads back to this card therefore gets the reference above instead of recursing
			// without end.
			int Pack_Num = Global.AddItem(packList, pack_dict);
			Pack_ID = packID;
			this.Pack_Num = Pack_Num;
			pack_dict["Pack_Num"] = Pack_Num;
			pack_dict["ID"] = ID.ToString();

			// Name and Description are written only when the inherited text property is non-null,
			// but the stored value is the tag ID as a string, which UnPack turns back into a long.
			if(Name != null) {
				pack_dict["Name"] = Name_TagID.ToString();
			}

			if(Description != null) {
				pack_dict["Description"] = Description_TagID.ToString();
			}

			// Each element packs itself into the same packList under the same packID and returns
			// its own reference string, which is stored in element order.
			if(ElementCosts != null) {
				List<object> ElementCosts_List = new List<object>();
				foreach(ElementCost obj in ElementCosts) {
					ElementCosts_List.Add(obj.Pack(packList, packID));
				}
				pack_dict["ElementCosts"] = ElementCosts_List;
			}

			if(Abilities != null) {
				List<object> Abilities_List = new List<object>();
				foreach(Ability obj in Abilities) {
					Abilities_List.Add(obj.Pack(packList, packID));
				}
				pack_dict["Abilities"] = Abilities_List;
			}

			return typeName+"#"+Pack_Num;
		}

		/// <summary>
		/// Treats entry 0 as the root, which holds for lists from PackObject because the root's
		/// dictionary is added to the empty list before any child's. Returns null for a null or
		/// empty list or a null first entry.
		/// </summary>
		public static new CardType UnPackObject(List<Dictionary<string, object>> packList) {
			if(packList != null && packList.Count > 0 && packList[0] != null) {
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (CardType)UnPack(packList, 0, objList);
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the object named by id, using objList to map pack numbers to objects already
		/// rebuilt during this unpack.
		/// </summary>
		public static new object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList) {
			// A value with any bit set above the low 32 is a static ID looked up in
			// ClassCreator.StaticObjects, and an unregistered one yields null. Smaller values are
			// indexes into packList.
			if((id >> 32) != 0) {
				if(ClassCreator.StaticObjects.ContainsKey(id)) {
					return ClassCreator.StaticObjects[id];
				}
			}
			else {
				// An entry already rebuilt is returned as is, so an object packed once and
				// referenced many times comes back as a single shared instance.
				int pack_num = (int)id;
				object res = null;
				if(objList.TryGetValue(pack_num, out res)) {
					return res;
				}
				if(pack_num < packList.Count) {
					Dictionary<string, object> pack_dict = packList[pack_num];
					CardType obj = new CardType();
					// The card is registered before its fields are read, so a child that refers
					// back to this entry during the list loops gets this same, partly filled
					// object. An index past the end of packList yields null.
					objList[pack_num] = obj;

					// Keys absent from the dictionary leave the constructor defaults; Name and
					// Description are absent whenever their text was null at pack time.
					if(pack_dict.TryGetValue("Pack_Num", out res)) {
						obj.Pack_Num = Convert.ToInt32(res);
					}
					if(pack_dict.TryGetValue("ID", out res)) {
						obj.ID = Convert.ToInt64(res);
					}
					if(pack_dict.TryGetValue("Name", out res)) {
						obj.Name_TagID = Convert.ToInt64(res);
					}
					if(pack_dict.TryGetValue("Description", out res)) {
						obj.Description_TagID = Convert.ToInt64(res);
					}
					if(pack_dict.TryGetValue("ElementCosts", out res)) {
						List<object> ElementCosts_List = (List<object>)res;
						obj.ElementCosts = new List<ElementCost>(ElementCosts_List.Count);
						foreach(object d_ElementCosts in ElementCosts_List) {
							// ClassCreator.UnPack turns each stored reference string back into an
							// object, sharing objList so references anywhere in the graph resolve
							// to the same instances.
							obj.ElementCosts.Add((ElementCost)ClassCreator.UnPack(d_ElementCosts, packList, objList));
						}
					}
					if(pack_dict.TryGetValue("Abilities", out res)) {
						List<object> Abilities_List = (List<object>)res;
						obj.Abilities = new List<Ability>(Abilities_List.Count);
						foreach(object d_Abilities in Abilities_List) {
							obj.Abilities.Add((Ability)ClassCreator.UnPack(d_Abilities, packList, objList));
						}
					}
					return obj;
				}
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			// The Zip variants compress the same bytes with Utils.CompressData; only the Zip
			// readers, which decompress first, can read them back.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Builds the whole stream in a fresh writer, so the object tables that track
		/// already-written elements start empty on every call.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Compact layout with no field tags. It holds the type name, ID, Name_TagID and
		/// Description_TagID, then each list as a count (or -1 for a null list) followed by one
		/// entry per element. DeserializeBin(GBufferReader) must read it back in exactly this
		/// order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The byte-array readers skip this type name before calling DeserializeBin(br), while
			// the element loops read it to choose which class to create.
			bw.Write("CardType");
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			if(ElementCosts == null) {
				bw.Write(-1);
			}
			else {
				bw.Write(ElementCosts.Count);
				for(int i0 = 0; i0 < ElementCosts.Count; i0++) {
					// Each element starts with a marker. -1 marks a null entry. -2 is followed by
					// the 64-bit static ID. Otherwise the element's HashID is written, and the
					// body follows only the first time that hash appears. For example, the same
					// element at indexes 0 and 2 writes hash and body at 0 but only the hash at 2.
					if(ElementCosts[i0] == null) {
						bw.Write(-1);
					}
					else if(ElementCosts[i0].Static_ObjectID != 0)  {
						bw.Write(-2);
						bw.Write(ElementCosts[i0].Static_ObjectID);
					}
					else {
						int objHash = ElementCosts[i0].HashID;
						bw.Write(objHash);
						if(!bw.ContainSavedObject(objHash)) {
							// The hash is recorded before the body is written, so an element that
							// leads back to itself writes a bare hash instead of recursing.
							bw.AddToSaveObject(objHash);
							ElementCosts[i0].SerializeBin(bw);
						}
					}
				}
			}
			if(Abilities == null) {
				bw.Write(-1);
			}
			else {
				bw.Write(Abilities.Count);
				for(int i0 = 0; i0 < Abilities.Count; i0++) {
					if(Abilities[i0] == null) {
						bw.Write(-1);
					}
					else if(Abilities[i0].Static_ObjectID != 0)  {
						bw.Write(-2);
						bw.Write(Abilities[i0].Static_ObjectID);
					}
					else {
						int objHash = Abilities[i0].HashID;
						bw.Write(objHash);
						if(!bw.ContainSavedObject(objHash)) {
							bw.AddToSaveObject(objHash);
							Abilities[i0].SerializeBin(bw);
						}
					}
				}
			}
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter()) {
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Field-tagged layout: the type name and a field count, then a block per field. Each block
		/// holds two hash keys, an end-position slot and the value. The reader finds a field by
		/// either key and can jump to the end position to skip one it does not recognise.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int pos = 0;
			int endpos = 0;

			bw.Write("CardType");
			// This count must equal the number of field blocks written below, because
			// DeserializeBinVersionSafe reads exactly that many blocks.
			bw.Write(5);
			bw.Write(Utils.GetHash(3854986338613201393, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Back-patch pattern: note where the slot goes, write a placeholder and then the
			// value. Then seek back, overwrite the slot with the position after the value, and
			// seek forward again. A slot at 40 and a value ending at 52 leaves 52 stored at 40
			// with the writer back at 52.
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			endpos = bw.Position;
			bw.Position = pos;
			bw.Write(endpos);
			bw.Position = endpos;

			bw.Write(Utils.GetHash(8034326776488789977, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Name_TagID);
			endpos = bw.Position;
			bw.Position = pos;
			bw.Write(endpos);
			bw.Position = endpos;

			bw.Write(Utils.GetHash(1699941084605888104, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Description_TagID);
			endpos = bw.Position;
			bw.Position = pos;
			bw.Write(endpos);
			bw.Position = endpos;

			// Lists use the same entry markers as SerializeBin, but new elements are written in
			// their own field-tagged form, and this block's end position spans all the nested
			// bodies.
			bw.Write(Utils.GetHash(8034332994527739904, 7457872468867730033));
			bw.Write(Utils.GetHash("ElementCosts", "List<ElementCost>"));
			pos = bw.Position;
			bw.Write(pos);
			if(ElementCosts == null) {
				bw.Write(-1);
			}
			else {
				bw.Write(ElementCosts.Count);
				for(int i0 = 0; i0 < ElementCosts.Count; i0++) {
					if(ElementCosts[i0] == null) {
						bw.Write(-1);
					}
					else if(ElementCosts[i0].Static_ObjectID != 0)  {
						bw.Write(-2);
						bw.Write(ElementCosts[i0].Static_ObjectID);
					}
					else {
						int objHash = ElementCosts[i0].HashID;
						bw.Write(objHash);
						if(!bw.ContainSavedObject(objHash)) {
							bw.AddToSaveObject(objHash);
							ElementCosts[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endpos = bw.Position;
			bw.Position = pos;
			bw.Write(endpos);
			bw.Position = endpos;

			bw.Write(Utils.GetHash(6160835687265780776, 1549457072735065385));
			bw.Write(Utils.GetHash("Abilities", "List<Ability>"));
			pos = bw.Position;
			bw.Write(pos);
			if(Abilities == null) {
				bw.Write(-1);
			}
			else {
				bw.Write(Abilities.Count);
				for(int i0 = 0; i0 < Abilities.Count; i0++) {
					if(Abilities[i0] == null) {
						bw.Write(-1);
					}
					else if(Abilities[i0].Static_ObjectID != 0)  {
						bw.Write(-2);
						bw.Write(Abilities[i0].Static_ObjectID);
					}
					else {
						int objHash = Abilities[i0].HashID;
						bw.Write(objHash);
						if(!bw.ContainSavedObject(objHash)) {
							bw.AddToSaveObject(objHash);
							Abilities[i0].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			endpos = bw.Position;
			bw.Position = pos;
			bw.Write(endpos);
			bw.Position = endpos;
		}

		/// <summary>
		/// A missing file leaves this object unchanged; the same applies to every file-based reader
		/// below.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		/// <summary>
		/// The type name written first by SerializeBin is read and discarded before the field data
		/// is read.
		/// </summary>
		public override void DeserializeBin(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data) {
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads fields in exactly the order SerializeBin wrote them, so any change in order or
		/// type shifts every later read. The caller must already have consumed the type name.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) {
			int newObjHash = 0;
			int count = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			count = br.ReadInt32();
			if(count == -1) {
				ElementCosts = null;
			}
			else {
				ElementCosts = new List<ElementCost>();
				for(int i0 = 0; i0 < count; i0++) {
					// The marker decides each entry. -1 is null. -2 is a static ID, which gives
					// null when zero or unregistered. A hash this reader has already seen gives
					// the shared instance read earlier. Any other hash is followed by a class name
					// and a full body.
					newObjHash = br.ReadInt32();
					if(newObjHash == -1) {
						ElementCosts.Add(null);
					}
					else if(newObjHash == -2)  {
						long objID = br.ReadInt64();
						if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
							ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
						}
						else {
							ElementCosts.Add(null);
						}
					}
					else if(br.ContainReadObject(newObjHash)) {
						ElementCosts.Add((ElementCost)br.GetReadObject(newObjHash));
					}
					else {
						// ClassCreator.Create builds the instance from the stored class name; when
						// the result is not an ElementCost, a null is added and no body is read
						// for it.
						string className = br.ReadString();
						ElementCost newObj = ClassCreator.Create(className) as ElementCost;
						if(newObj != null) {
							// The new element is registered under its hash before its body is
							// read, so later entries with that hash, including entries nested
							// inside the body, resolve to it.
							br.AddToReadObject(newObjHash, newObj);
							newObj.DeserializeBin(br);
						}
						ElementCosts.Add(newObj);
					}
				}
			}
			count = br.ReadInt32();
			if(count == -1) {
				Abilities = null;
			}
			else {
				Abilities = new List<Ability>();
				for(int i0 = 0; i0 < count; i0++) {
					newObjHash = br.ReadInt32();
					if(newObjHash == -1) {
						Abilities.Add(null);
					}
					else if(newObjHash == -2)  {
						long objID = br.ReadInt64();
						if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
							Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
						}
						else {
							Abilities.Add(null);
						}
					}
					else if(br.ContainReadObject(newObjHash)) {
						Abilities.Add((Ability)br.GetReadObject(newObjHash));
					}
					else {
						string className = br.ReadString();
						Ability newObj = ClassCreator.Create(className) as Ability;
						if(newObj != null) {
							br.AddToReadObject(newObjHash, newObj);
							newObj.DeserializeBin(br);
						}
						Abilities.Add(newObj);
					}
				}
			}
		}

		/// <summary>
		/// Skips the leading type name and returns a new CardType filled by DeserializeBin; the
		/// parameterless constructor raises OnObjectCreated for it.
		/// </summary>
		public static CardType DeserializeObject(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		public static CardType DeserializeObject(GBufferReader br) {
			CardType obj = new CardType();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Starts at the field count and then reads that many field blocks. Any exception stops
		/// reading, is logged through Error.AddError and makes the result false. Fields read before
		/// the failure stay applied.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br) {
			bool ok = true;
			try {
				int fieldCount = br.ReadInt32();
				for(int fieldNum = 0; fieldNum < fieldCount; fieldNum++) {
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e) {
				ok = false;
				Error.AddError(e.Message);
			}
			return ok;
		}

		/// <summary>
		/// Field readers keyed by hash string, built once in the static constructor and shared by
		/// every instance.
		/// </summary>
		private delegate void DReadCardTypeField(GBufferReader br, CardType obj);
		private static Dictionary<string, DReadCardTypeField> ReadField;
		static CardType() {
			ReadField = new Dictionary<string, DReadCardTypeField>();
			// The chained assignment stores one delegate under both keys that
			// SerializeBinVersionSafe writes before each field, so data carrying either key finds
			// the same reader.
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3854986338613201393, 8)] = delegate(GBufferReader br, CardType obj) {
				obj.ID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(8034326776488789977, 8)] = delegate(GBufferReader br, CardType obj) {
				obj.Name_TagID = br.ReadInt64();
			};
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(1699941084605888104, 8)] = delegate(GBufferReader br, CardType obj) {
				obj.Description_TagID = br.ReadInt64();
			};
			// Uses the same entry markers as DeserializeBin, but new nested elements are read with
			// DeserializeBinVersionSafe to match the field-tagged writer.
			ReadField[Utils.GetHash("ElementCosts", "List<ElementCost>")] = ReadField[Utils.GetHash(8034332994527739904, 7457872468867730033)] = delegate(GBufferReader br, CardType obj) {
				int count = 0;
				int objHash = 0;
				count = br.ReadInt32();
				if(count == -1) {
					obj.ElementCosts = null;
				}
				else {
					obj.ElementCosts = new List<ElementCost>();
					for(int i0 = 0; i0 < count; i0++) {
						objHash = br.ReadInt32();
						if(objHash == -1) {
							obj.ElementCosts.Add(null);
						}
						else if(objHash == -2)  {
							long objID = br.ReadInt64();
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
								obj.ElementCosts.Add((ElementCost)ClassCreator.StaticObjects[objID]);
							}
							else {
								obj.ElementCosts.Add(null);
							}
						}
						else if(br.ContainReadObject(objHash)) {
							obj.ElementCosts.Add((ElementCost)br.GetReadObject(objHash));
						}
						else {
							string className = br.ReadString();
							ElementCost newObj = ClassCreator.Create(className) as ElementCost;
							if(newObj != null) {
								br.AddToReadObject(objHash, newObj);
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.ElementCosts.Add(newObj);
						}
					}
				}
			};
			ReadField[Utils.GetHash("Abilities", "List<Ability>")] = ReadField[Utils.GetHash(6160835687265780776, 1549457072735065385)] = delegate(GBufferReader br, CardType obj) {
				int objHash = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1) {
					obj.Abilities = null;
				}
				else {
					obj.Abilities = new List<Ability>();
					for(int i0 = 0; i0 < count; i0++) {
						objHash = br.ReadInt32();
						if(objHash == -1) {
							obj.Abilities.Add(null);
						}
						else if(objHash == -2)  {
							long objID = br.ReadInt64();
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
								obj.Abilities.Add((Ability)ClassCreator.StaticObjects[objID]);
							}
							else {
								obj.Abilities.Add(null);
							}
						}
						else if(br.ContainReadObject(objHash)) {
							obj.Abilities.Add((Ability)br.GetReadObject(objHash));
						}
						else {
							string className = br.ReadString();
							Ability newObj = ClassCreator.Create(className) as Ability;
							if(newObj != null) {
								br.AddToReadObject(objHash, newObj);
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.Abilities.Add(newObj);
						}
					}
				}
			};
		}

		/// <summary>
		/// Reads one block header: the first key, the second key, then the end position the writer
		/// patched in.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br) {
			string FieldHashID = br.ReadString();
			string FieldHashName = br.ReadString();
			int endpos = br.ReadInt32();
			// Tries the first key, then the second; the block is skipped by jumping to endpos only
			// when both miss. A matched reader must consume exactly the field's bytes, because the
			// position is not reset to endpos after it runs.
			if(ReadField.ContainsKey(FieldHashID)) {
				ReadField[FieldHashID](br, this);
			}
			else {
				// This is logged even when the lookup by the second key then succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID CardType."+FieldHashName+" not found. Try load by hashName...");
				if(ReadField.ContainsKey(FieldHashName))
					ReadField[FieldHashName](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName CardType."+FieldHashName+" not found. Goto next field.");
					br.Position = endpos;
				}
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
		public override void DeserializeBinVersionSafe(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data) {
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)) {
				DeserializeBinVersionSafe(br);
			}
		}
		public static CardType DeserializeObjectVersionSafe(byte[] data) {
			using(GBufferReader br = new GBufferReader(data, 0)) {
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static CardType DeserializeObjectVersionSafe(GBufferReader br) {
			CardType obj = new CardType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		/// <summary>
		/// Adds one step to pc's maximum for each item Save writes for this card, so progress can
		/// reach its maximum when saving finishes. Taking each call as one step, a card with ID and
		/// Name set, Description zero, one static cost and no abilities counts 1+2+(2+1+1)+(2+1)+1
		/// = 11. That equals the 11 items Save writes.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc) {
			pc.MaxValue++;
			if(ID != 0) {
				pc.IncMax();
			}
			if(Name_TagID != 0) {
				pc.IncMax();
			}
			if(Description_TagID != 0) {
				pc.IncMax();
			}
			if(ElementCosts != null) {
				pc.IncMax();
				pc.IncMax();
				for(int i0 = 0; i0 < ElementCosts.Count; i0++) {
					if(ElementCosts[i0] != null) {
						if(ElementCosts[i0].ElementCost_ObjectID != 0) {
							pc.IncMax();
						}
						else {
							// Uses the same GetHashCode set that Save uses, so an element shared
							// by several entries is counted in full once and as one step for each
							// later entry.
							if(!pc.ObjSet.Contains(ElementCosts[i0].GetHashCode())) {
								pc.ObjSet.Add(ElementCosts[i0].GetHashCode());
								ElementCosts[i0].CalcMaxSize(pc);
							}
							else {
								pc.IncMax();
							}
						}
					}
					else {
						pc.IncMax();
					}
				}
				pc.IncMax();
			}
			if(Abilities != null) {
				pc.IncMax();
				pc.IncMax();
				for(int i0 = 0; i0 < Abilities.Count; i0++) {
					if(Abilities[i0] != null) {
						if(Abilities[i0].Ability_ObjectID != 0) {
							pc.IncMax();
						}
						else {
							if(!pc.ObjSet.Contains(Abilities[i0].GetHashCode())) {
								pc.ObjSet.Add(Abilities[i0].GetHashCode());
								Abilities[i0].CalcMaxSize(pc);
							}
							else {
								pc.IncMax();
							}
						}
					}
					else {
						pc.IncMax();
					}
				}
				pc.IncMax();
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// When a ProgressCalc is given, counts the expected work first, then builds all items in
		/// memory and writes the file in one call. The root is tagged with the class ID and its
		/// hash code as an unsigned decimal string.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null) {
			if(prg != null) {
				CalcMaxSize(prg);
			}
			byte[] data = null;
			using(FileStringSaver fs = new FileStringSaver(prg)) {
				Save(fs, "CardType", "5F7FA934F405FBD9", ((uint)GetHashCode()).ToString());
				data = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Same as Save, except the file name goes to FileStringSaver, which writes the file
		/// itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null) {
			if(prg != null) {
				CalcMaxSize(prg);
			}
			using(FileStringSaver fs = new FileStringSaver(fileName, prg)) {
				Save(fs, "CardType", "5F7FA934F405FBD9", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes an opening 'O' item, a 'P' item for each non-zero scalar, a block per non-null
		/// list and a closing 'E' item. Zero scalars are omitted, so Load leaves those fields at
		/// the values they already had.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") {
			// An empty objID marks a nested element save, whose opening item carries no class or
			// field ID; the root save passes the class ID string.
			if(objID != "") {
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "5F7FA934F405FBD9", FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else {
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			}
			if(ID != 0) {
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = ID.ToString()});
			}
			if(Name_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = Name_TagID.ToString()});
			}
			if(Description_TagID != 0) {
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = Description_TagID.ToString()});
			}
			// A list block is an 'O' item carrying list and class IDs, a Count item, one item per
			// entry and an 'E' item with the list's field ID, which Load uses to find the end of
			// the list.
			if(ElementCosts != null) {
				fs.Write(new FSItem('O') { Name = "ElementCosts", FieldType = "Class", FieldID = "6F7FAF4A7206C000", ListType = "List", ClassID = "677FAF7F3706CA71", Hash = ((uint)ElementCosts.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){ Name = "Count", FieldType = "Int", Value = ElementCosts.Count.ToString()});
				for(int i0 = 0; i0 < ElementCosts.Count; i0++) {
					if(ElementCosts[i0] != null) {
						// Static elements are written as their static ID only. Others are saved in
						// full the first time their hash code enters fs.ObjSet, and as a hash-only
						// 'P' item afterwards. An element at indexes 0 and 1 is therefore saved in
						// full as ElementCosts[0] and by hash as ElementCosts[1].
						if(ElementCosts[i0].ElementCost_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "ElementCosts["+i0+"]", StaticID = ElementCosts[i0].ElementCost_ObjectID.ToString()});
						}
						else {
							if(!fs.ObjSet.Contains(ElementCosts[i0].GetHashCode())) {
								fs.ObjSet.Add(ElementCosts[i0].GetHashCode());
								ElementCosts[i0].Save(fs, "ElementCosts["+i0+"]", "", ((uint)ElementCosts[i0].GetHashCode()).ToString());
							}
							else {
								fs.Write(new FSItem('P') { Name = "ElementCosts["+i0+"]", Hash = ((uint)ElementCosts[i0].GetHashCode()).ToString()});
							}
						}
					}
					else {
						// Null entries are kept as a 'P' item with the value "null" so that
						// indexes line up again on load.
						fs.Write(new FSItem('P') { Name = "ElementCosts["+i0+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "ElementCosts", FieldID = "6F7FAF4A7206C000"});
			}
			if(Abilities != null) {
				fs.Write(new FSItem('O') { Name = "Abilities", FieldType = "Class", FieldID = "557FAF6A8306C428", ListType = "List", ClassID = "1580C6FF8F171529", Hash = ((uint)Abilities.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){ Name = "Count", FieldType = "Int", Value = Abilities.Count.ToString()});
				for(int i0 = 0; i0 < Abilities.Count; i0++) {
					if(Abilities[i0] != null) {
						if(Abilities[i0].Ability_ObjectID != 0) {
							fs.Write(new FSItem('P') { Name = "Abilities["+i0+"]", StaticID = Abilities[i0].Ability_ObjectID.ToString()});
						}
						else {
							if(!fs.ObjSet.Contains(Abilities[i0].GetHashCode())) {
								fs.ObjSet.Add(Abilities[i0].GetHashCode());
								Abilities[i0].Save(fs, "Abilities["+i0+"]", "", ((uint)Abilities[i0].GetHashCode()).ToString());
							}
							else {
								fs.Write(new FSItem('P') { Name = "Abilities["+i0+"]", Hash = ((uint)Abilities[i0].GetHashCode()).ToString()});
							}
						}
					}
					else {
						fs.Write(new FSItem('P') { Name = "Abilities["+i0+"]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E') { Name = "Abilities", FieldID = "557FAF6A8306C428"});
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}

		/// <summary>
		/// Reads the whole file into memory and loads from it; LoadStr below lets FileStringLoader
		/// open the file itself.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null) {
			if(File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(File.ReadAllBytes(fileName), prg)) {
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null) {
			if(File.Exists(fileName)) {
				using(FileStringLoader fs = new FileStringLoader(fileName, prg)) {
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Reads items until the 'E' that closes this object, dispatching on field ID; items whose
		/// field ID matches no case change nothing.
		/// </summary>
		public override void Load(FileStringLoader sr) {
			while(!sr.EndFile) {
				FSItem fsi = sr.Read();
				if(fsi.Mode == 'E') {
					return;
				}
				switch(fsi.FieldID) {
				case "357FA9A67F0609F1" :
					{
						FSItem fsiItem0 = fsi;
						// For a scalar field, a matching stored type sets the value. Any other
						// stored type reads on to the 'E' carrying this field ID and discards
						// everything in between.
						if(fsi.FieldType == "Long") {
							if(fsiItem0.Mode == 'E' && fsiItem0.FieldID == "357FA9A67F0609F1") {
								break;
							}
							ID = fsiItem0.AsLong();
						}
						else {
							if(fsiItem0.Mode == 'E' && (fsiItem0.Mode != 'E' || fsiItem0.FieldID == "357FA9A67F0609F1")) {
								break;
							}
							do {
								fsiItem0 = sr.Read();
								if(fsiItem0.Mode == 'E' && fsiItem0.FieldID == "357FA9A67F0609F1") {
									break;
								}
							} while(!sr.EndFile);
						}
					}
					break;
				case "6F7FA9A2B20607D9" :
					{
						FSItem fsiItem1 = fsi;
						if(fsi.FieldType == "Long") {
							if(fsiItem1.Mode == 'E' && fsiItem1.FieldID == "6F7FA9A2B20607D9") {
								break;
							}
							Name_TagID = fsiItem1.AsLong();
						}
						else {
							if(fsiItem1.Mode == 'E' && (fsiItem1.Mode != 'E' || fsiItem1.FieldID == "6F7FA9A2B20607D9")) {
								break;
							}
							do {
								fsiItem1 = sr.Read();
								if(fsiItem1.Mode == 'E' && fsiItem1.FieldID == "6F7FA9A2B20607D9") {
									break;
								}
							} while(!sr.EndFile);
						}
					}
					break;
				case "17976768E706B668" :
					{
						FSItem fsiItem2 = fsi;
						if(fsi.FieldType == "Long") {
							if(fsiItem2.Mode == 'E' && fsiItem2.FieldID == "17976768E706B668") {
								break;
							}
							Description_TagID = fsiItem2.AsLong();
						}
						else {
							if(fsiItem2.Mode == 'E' && (fsiItem2.Mode != 'E' || fsiItem2.FieldID == "17976768E706B668")) {
								break;
							}
							do {
								fsiItem2 = sr.Read();
								if(fsiItem2.Mode == 'E' && fsiItem2.FieldID == "17976768E706B668") {
									break;
								}
							} while(!sr.EndFile);
						}
					}
					break;
				case "6F7FAF4A7206C000" :
					{
						FSItem fsiItem3 = fsi;
						// Only a list with the expected class ID is read. The next item is the
						// Count item, and the list is pre-filled with that many nulls so entries
						// can be assigned by index. An unparsable Count gives 0 and an empty list.
						if(fsiItem3.ListType == "List" && fsiItem3.FieldType == "Class" && fsiItem3.ClassID == "677FAF7F3706CA71") {
							fsiItem3 = sr.Read();
							int fsiCount = 0;
							int.TryParse(fsiItem3.Value, out fsiCount);
							ElementCosts = new List<ElementCost>(new ElementCost[fsiCount]);
							for(int i0 = 0; i0 < fsiCount; i0++) {
								fsiItem3 = sr.Read();
								// An early 'E' for this list stops reading, and entries not
								// reached stay null.
								if(fsiItem3.Mode == 'E' && fsiItem3.FieldID == "6F7FAF4A7206C000") break;
								long staticObjID = 0;
								uint objHash = 0;
								ElementCost newObj = null;
								// Each entry is resolved in order: a registered static ID, then a
								// hash already in sr.Objects. Failing both, an opening item (not a
								// 'P' item) builds a new element that loads its own nested items.
								// A "null" item or an unknown hash on a 'P' item leaves the entry
								// null.
								if(!String.IsNullOrEmpty(fsiItem3.StaticID) && fsiItem3.StaticID != "0")  {
									long.TryParse(fsiItem3.StaticID, out staticObjID);
								}
								if(staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))  {
									newObj = (ElementCost)ClassCreator.StaticObjects[staticObjID];
								}
								else {
									if(!String.IsNullOrEmpty(fsiItem3.Hash) && fsiItem3.Hash != "0")  {
										uint.TryParse(fsiItem3.Hash, out objHash);
									}
									if(objHash != 0 && sr.Exists(objHash)) {
										newObj = (ElementCost)sr.Objects[objHash];
									}
									else if(fsiItem3.Mode != 'P') {
										newObj = new ElementCost();
										if(objHash != 0) {
											// The element is registered under its hash before it
											// loads, so later hash-only entries, including any
											// nested inside it, get this same instance.
											sr.Objects[objHash] = newObj;
										}
										newObj.Load(sr);
									}
								}
								ElementCosts[i0] = newObj;
							}
						}
						// Unless the last item read is this list's own 'E', reads forward to it so
						// the outer loop resumes after the list; this also skips a list whose
						// class ID did not match.
						if(fsiItem3.Mode != 'E' || (fsiItem3.Mode == 'E' && fsiItem3.FieldID != "6F7FAF4A7206C000")) {
							do {
								fsiItem3 = sr.Read();
								if(fsiItem3.Mode == 'E' && fsiItem3.FieldID == "6F7FAF4A7206C000") {
									break;
								}
							} while(!sr.EndFile);
						}
					}
					break;
				case "557FAF6A8306C428" :
					{
						FSItem fsiItem4 = fsi;
						if(fsiItem4.ListType == "List" && fsiItem4.FieldType == "Class" && fsiItem4.ClassID == "1580C6FF8F171529") {
							fsiItem4 = sr.Read();
							int fsiCount = 0;
							int.TryParse(fsiItem4.Value, out fsiCount);
							Abilities = new List<Ability>(new Ability[fsiCount]);
							for(int i0 = 0; i0 < fsiCount; i0++) {
								fsiItem4 = sr.Read();
								if(fsiItem4.Mode == 'E' && fsiItem4.FieldID == "557FAF6A8306C428") break;
								long staticObjID = 0;
								uint objHash = 0;
								Ability newObj = null;
								if(!String.IsNullOrEmpty(fsiItem4.StaticID) && fsiItem4.StaticID != "0")  {
									long.TryParse(fsiItem4.StaticID, out staticObjID);
								}
								if(staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID))  {
									newObj = (Ability)ClassCreator.StaticObjects[staticObjID];
								}
								else {
									if(!String.IsNullOrEmpty(fsiItem4.Hash) && fsiItem4.Hash != "0")  {
										uint.TryParse(fsiItem4.Hash, out objHash);
									}
									if(objHash != 0 && sr.Exists(objHash)) {
										newObj = (Ability)sr.Objects[objHash];
									}
									else if(fsiItem4.Mode != 'P') {
										newObj = new Ability();
										if(objHash != 0) {
											sr.Objects[objHash] = newObj;
										}
										newObj.Load(sr);
									}
								}
								Abilities[i0] = newObj;
							}
						}
						if(fsiItem4.Mode != 'E' || (fsiItem4.Mode == 'E' && fsiItem4.FieldID != "557FAF6A8306C428")) {
							do {
								fsiItem4 = sr.Read();
								if(fsiItem4.Mode == 'E' && fsiItem4.FieldID == "557FAF6A8306C428") {
									break;
								}
							} while(!sr.EndFile);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Parses the text, finds the CardType object under the root and applies it as a mod, doing
		/// nothing when it has no fields; the finally block frees the parsed root whether or not
		/// applying it throws.
		/// </summary>
		public override void LoadMod(string data) {
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					ReadItem ri0 = sr.RootObject.ReadObject("CardType");
					try {
						if(ri0 != null && ri0.Fields != null && ri0.Fields.Count > 0) {
							LoadMod(ri0);
						}
					}
					catch(Exception exc) {
						throw exc;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies a partial update: each scalar changes only when its key is present, and list
		/// entries are matched to existing elements by static object ID.
		/// </summary>
		public override void LoadMod(ReadItem sr) {
			if(sr == null) return;
			ReadItem ri = null;
			if(sr.Exists("ID")) {
				ID = sr.ReadInt64("ID");
			}
			if(sr.Exists("Name")) {
				Name_TagID = sr.ReadInt64("Name");
			}
			if(sr.Exists("Description")) {
				Description_TagID = sr.ReadInt64("Description");
			}
			// Each mod entry with a non-zero StaticObjectID updates the first existing element
			// with that Static_ObjectID; entries without one are ignored.
			ri = sr.ReadObject("ElementCosts");
			if(ri != null) {
				foreach(var newItem in ri.Fields) {
					long objID = 0;
					if(newItem.Value.Exists("StaticObjectID")) {
						objID = newItem.Value.ReadInt64("StaticObjectID");
					}
					if(objID != 0) {
						ElementCost obj = null;
						foreach(var findObj in ElementCosts) {
							if(findObj.Static_ObjectID == objID) {
								obj = findObj;
								break;
							}
						}
						if(obj != null) {
							obj.LoadMod(newItem.Value);
						}
						else if(sr.Exists("ElementCosts")) {
							// With no match, and when the data also names ElementCosts, a new
							// element is built from the entry and appended. It is then registered
							// under its static ID in ClassCreator.StaticObjects and
							// AllStaticObjects, so a later mod finds it through the lookup above.
							obj = new ElementCost();
							obj.LoadMod(newItem.Value);
							ElementCosts.Add(obj);
							if(newItem.Value.Exists("StaticObjectID")) {
								obj.ElementCost_ObjectID = newItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.ElementCost_ObjectID] = obj; 
								ClassCreator.AllStaticObjects[obj.ElementCost_ObjectID] = obj; 
							}
						}
					}
				}
			}
			ri = sr.ReadObject("Abilities");
			if(ri != null) {
				foreach(var newItem in ri.Fields) {
					long objID = 0;
					if(newItem.Value.Exists("StaticObjectID")) {
						objID = newItem.Value.ReadInt64("StaticObjectID");
					}
					if(objID != 0) {
						Ability obj = null;
						foreach(var findObj in Abilities) {
							if(findObj.Static_ObjectID == objID) {
								obj = findObj;
								break;
							}
						}
						if(obj != null) {
							obj.LoadMod(newItem.Value);
						}
						else if(sr.Exists("Abilities")) {
							obj = new Ability();
							obj.LoadMod(newItem.Value);
							Abilities.Add(obj);
							if(newItem.Value.Exists("StaticObjectID")) {
								obj.Ability_ObjectID = newItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.Ability_ObjectID] = obj; 
								ClassCreator.AllStaticObjects[obj.Ability_ObjectID] = obj; 
							}
						}
					}
				}
			}
		}

		public override void InitMod(string data) {
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					ReadItem ri0 = sr.RootObject.ReadObject("CardType");
					try {
						if(ri0 != null && ri0.Fields != null && ri0.Fields.Count > 0) {
							InitMod(ri0);
						}
					}
					catch(Exception exc) {
						throw exc;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Matches entries to existing elements the same way LoadMod does, but only forwards
		/// InitMod to elements that already exist. It never changes this card's own fields and
		/// never adds elements.
		/// </summary>
		public override void InitMod(ReadItem sr) {
			if(sr == null) return;
			ReadItem ri = null;
			ri = sr.ReadObject("ElementCosts");
			if(ri != null) {
				foreach(var newItem in ri.Fields) {
					long objID = 0;
					if(newItem.Value.Exists("StaticObjectID")) {
						objID = newItem.Value.ReadInt64("StaticObjectID");
					}
					if(objID != 0) {
						ElementCost obj = null;
						foreach(var findObj in ElementCosts) {
							if(findObj.Static_ObjectID == objID) {
								obj = findObj;
								break;
							}
						}
						if(obj != null) {
							obj.InitMod(newItem.Value);
						}
					}
				}
			}
			ri = sr.ReadObject("Abilities");
			if(ri != null) {
				foreach(var newItem in ri.Fields) {
					long objID = 0;
					if(newItem.Value.Exists("StaticObjectID")) {
						objID = newItem.Value.ReadInt64("StaticObjectID");
					}
					if(objID != 0) {
						Ability obj = null;
						foreach(var findObj in Abilities) {
							if(findObj.Static_ObjectID == objID) {
								obj = findObj;
								break;
							}
						}
						if(obj != null) {
							obj.InitMod(newItem.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps the writer-based overload and returns the text; an empty tag name defaults to
		/// "CardType".
		/// </summary>
		public override string Serialize(string tag_name) {
			if(tag_name == "") tag_name = "CardType";;
			using(GStringWriter sw = new GStringWriter()) {
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		
		public override void Serialize(GStringWriter sw, string tag_name) {
			if(tag_name == "") tag_name = "CardType";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// Deserialize(string) compares this fixed ClassID before reading any fields.
			sw.WriteField("ClassID", 6881404800542833625);
			sw.WriteField("ID", ID);
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("Description", Description_TagID);
			if(ElementCosts != null) {
				sw.WriteObject("ElementCosts");
				sw.WriteField("Count", ElementCosts.Count);
				for(int i0 = 0; i0 < ElementCosts.Count; i0++) {
					// Null entries are not written at all, so on reading their index has no key
					// and stays null. Static elements write only their ObjectID. Others write a
					// Hash field and, the first time that hash appears in sw.ObjSet, a nested
					// object named after the same index.
					if(ElementCosts[i0] != null) {
						if(ElementCosts[i0].ElementCost_ObjectID != 0) {
							sw.WriteField("ElementCosts["+i0+"].ObjectID", ElementCosts[i0].ElementCost_ObjectID);
						}
						else {
							sw.WriteField("ElementCosts["+i0+"].Hash", ElementCosts[i0].GetHashCode());
							if(!sw.ObjSet.Contains(ElementCosts[i0].GetHashCode())) {
								ElementCosts[i0].Serialize(sw, "ElementCosts["+i0+"]");
								sw.ObjSet.Add(ElementCosts[i0].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ElementCosts");
			}
			if(Abilities != null) {
				sw.WriteObject("Abilities");
				sw.WriteField("Count", Abilities.Count);
				for(int i0 = 0; i0 < Abilities.Count; i0++) {
					if(Abilities[i0] != null) {
						if(Abilities[i0].Ability_ObjectID != 0) {
							sw.WriteField("Abilities["+i0+"].ObjectID", Abilities[i0].Ability_ObjectID);
						}
						else {
							sw.WriteField("Abilities["+i0+"].Hash", Abilities[i0].GetHashCode());
							if(!sw.ObjSet.Contains(Abilities[i0].GetHashCode())) {
								Abilities[i0].Serialize(sw, "Abilities["+i0+"]");
								sw.ObjSet.Add(Abilities[i0].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Abilities");
			}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Parses data and reads the named object. A ClassID mismatch still returns a new CardType
		/// with default fields, and an empty or missing object returns null. The finally block
		/// frees the parsed root.
		/// </summary>
		public static CardType Deserialize(string data, string tag_name, bool isStatic = false) {
			if(tag_name == "") tag_name = "CardType";;
			using(GStringReader sr = new GStringReader(data)) {
				if(sr.RootObject != null) {
					ReadItem ri0 = sr.RootObject.ReadObject(tag_name);
					try {
						if(ri0 != null && ri0.Fields != null && ri0.Fields.Count > 0) {
							CardType obj = new CardType();
							if(ri0.ReadInt64("ClassID") == 6881404800542833625) {
								obj.Deserialize(ri0, isStatic);
							}
							return obj;
						}
					}
					catch(Exception exc) {
						throw exc;
					}
					finally {
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Both lists are reset to empty first, so a list section missing from the data leaves an
		/// empty list rather than null or the earlier contents.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false) {
			ElementCosts = new List<ElementCost>();
			Abilities = new List<Ability>();
			if(sr != null) {
				int objHash = 0;
				long objID = 0;
				ReadItem ri;
				// The static ID is read only when isStatic is set. The card is added to
				// AllStaticObjects only if that ID is not already there, so the first instance
				// registered under an ID is kept.
				if(sr.Exists("StaticObjectID") && isStatic) {
					CardType_ObjectID = sr.ReadInt64("StaticObjectID");
					if(CardType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(CardType_ObjectID)) {
						ClassCreator.AllStaticObjects[CardType_ObjectID] = this;
					}
				}
				// Scalars are read without an Exists check, so whatever ReadInt64 returns for an
				// absent key replaces the current value.
				ID = sr.ReadInt64("ID");
				Name_TagID = sr.ReadInt64("Name");
				Description_TagID = sr.ReadInt64("Description");
				ri = sr.ReadObject("ElementCosts");
				int count;
				if (ri != null) {
					count = ri.ReadInt32("Count");
					ElementCosts = new List<ElementCost>(new ElementCost[count]);
					for(int i0 = 0; i0 < count; i0++) {
						// An ObjectID key means a static element, and an unregistered ID leaves
						// the slot null. Otherwise a non-zero Hash already in the reader's object
						// table gives the shared instance. In any other case, a nested object with
						// the same index name is deserialized.
						if(ri.Exists("ElementCosts["+i0+"].ObjectID")) {
							objID = ri.ReadInt64("ElementCosts["+i0+"].ObjectID");
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
								ElementCosts[i0] = (ElementCost)ClassCreator.StaticObjects[objID];
							}
						}
						else if(ri.Exists("ElementCosts["+i0+"]") || ri.Exists("ElementCosts["+i0+"].Hash")) {
							objHash = ri.ReadInt32("ElementCosts["+i0+"].Hash");
							if(objHash != 0 && ri.StringReader.Exists(objHash)) {
								ElementCosts[i0] = (ElementCost)ri.StringReader.Objects[objHash];
							}
							else {
								ElementCosts[i0] = new ElementCost();
								ReadItem ri0 = ri.ReadObject("ElementCosts["+i0+"]");
								ElementCosts[i0].Deserialize(ri0, isStatic);
								// The new element is added to the object table only after it is
								// read, so later entries with the same hash share it.
								if(objHash != 0) {
									ri.StringReader.Objects[objHash] = ElementCosts[i0]; 
								}
							}
						}
					}
				}
				ri = sr.ReadObject("Abilities");
				if (ri != null) {
					count = ri.ReadInt32("Count");
					Abilities = new List<Ability>(new Ability[count]);
					for(int i0 = 0; i0 < count; i0++) {
						if(ri.Exists("Abilities["+i0+"].ObjectID")) {
							objID = ri.ReadInt64("Abilities["+i0+"].ObjectID");
							if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))  {
								Abilities[i0] = (Ability)ClassCreator.StaticObjects[objID];
							}
						}
						else if(ri.Exists("Abilities["+i0+"]") || ri.Exists("Abilities["+i0+"].Hash")) {
							objHash = ri.ReadInt32("Abilities["+i0+"].Hash");
							if(objHash != 0 && ri.StringReader.Exists(objHash)) {
								Abilities[i0] = (Ability)ri.StringReader.Objects[objHash];
							}
							else {
								Abilities[i0] = new Ability();
								ReadItem ri0 = ri.ReadObject("Abilities["+i0+"]");
								Abilities[i0].Deserialize(ri0, isStatic);
								if(objHash != 0) {
									ri.StringReader.Objects[objHash] = Abilities[i0]; 
								}
							}
						}
					}
				}
			}
		}
	}
}
