/*
 * Saves and restores a Character's fields in a custom binary format. SerializeBinVersionSafe
 * writes a type tag and a field count, then one block per field; each block carries two lookup
 * keys and a back-patched end offset, so a reader can skip fields it no longer knows. The
 * DeserializeBin overloads read a fixed-order stream with no per-field headers.
 * DeserializeBinVersionSafe instead walks field blocks and passes each one to a ReadField entry
 * found by key. In both writing and reading, an object reference is tagged -1 for null, -2 plus a
 * static ID for shared static objects, or an identity number; the object's body follows that
 * number only the first time it appears, tracked by the writer's saved set or the reader's read
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

namespace LogicEngine{
//-----------------------------------------------------------------------------
public partial class Character : BaseObject, IHasTokenSystem, IHasStats, ICanDie, IPartyMember, IDisciple, IHasModifiers{

	/// <summary>
	/// Writes 22 field blocks in a fixed order, each laid out as first key, second key, end-offset
	/// slot, then the value. Referenced objects are serialized recursively into the same writer and
	/// share its saved-object set, so an object reachable from several fields or characters is
	/// written in full only once.
	/// </summary>
	public override void SerializeBinVersionSafe( GBufferWriter bw ){
		
		// wpos1 is the position of the current block's end-offset slot, and wpos2 is the position
		// just past the block's value; both are reused for every block.
		int wpos1, wpos2;
		
		// The type tag comes first, so readers can check or skip it before the field data.
		bw.Write("Character");
		// This count equals the number of field blocks below (22), and DeserializeBinVersionSafe
		// reads it as its loop count, so adding or removing a block means changing this number
		// too.
		bw.Write(22);
		
		// First of the two keys for the block. DeserializeFieldVersionSafe tries the first key and
		// falls back to the second when the first is not found in ReadField.
		bw.Write(Utils.GetHash(3567536618255688389L, 8L));
		bw.Write(Utils.GetHash("ID", "long"));
		// The slot is first filled with its own position as a placeholder. It is overwritten below
		// with the block's end position. For example, if the slot sits at 100 and the value ends
		// at 112, 112 is written at 100 and writing resumes at 112.
		wpos1 = bw.Position;
		bw.Write(wpos1);
		bw.Write(ID);
		wpos2 = bw.Position;
		// Seeking back and then forward again is required; without returning to wpos2, the next
		// block would overwrite this one's value.
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(240758344019970432L, 8L));
		bw.Write(Utils.GetHash("Name", "long"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		bw.Write(Name_TagID);
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(7422698729691882012L, 4L));
		bw.Write(Utils.GetHash("Nickname", "string"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		bw.Write(Nickname);
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		// Reference fields use the same three-way tag as every other object field here. Because
		// the nested object is written inside this block, the end offset computed afterwards
		// points past the whole nested graph.
		bw.Write(Utils.GetHash(6276820843423480967L, 3106272860860454435L));
		bw.Write(Utils.GetHash("s_Party", "Party"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		// A null reference is written as -1 with nothing after it.
		if(s_Party == null){
			bw.Write(-1);
		}else if(s_Party.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(s_Party.Static_ObjectID);
		}else{
			// Otherwise HashID identifies the instance within this stream, so later references to
			// the same object write only this number.
			int res = s_Party.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				// The object is registered before its own fields are written, so a reference cycle
				// back to it writes just the HashID instead of recursing forever.
				bw.AddToSaveObject(res);
				s_Party.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(800510711284860418L, 8582729880192906688L));
		bw.Write(Utils.GetHash("StatSystem", "StatSystem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.StatSystem == null){
			bw.Write(-1);
		}else if(this.StatSystem.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.StatSystem.Static_ObjectID);
		}else{
			int res = this.StatSystem.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.StatSystem.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(6674892700162566788L, 8404274686389228696L));
		bw.Write(Utils.GetHash("TraitSystem", "TraitSystem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.TraitSystem == null){
			bw.Write(-1);
		}else if(this.TraitSystem.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.TraitSystem.Static_ObjectID);
		}else{
			int res = this.TraitSystem.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.TraitSystem.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(4547231285621543914L, 9158916920957975676L));
		bw.Write(Utils.GetHash("SpellSystem", "SpellSystem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.SpellSystem == null){
			bw.Write(-1);
		}else if(this.SpellSystem.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.SpellSystem.Static_ObjectID);
		}else{
			int res = this.SpellSystem.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.SpellSystem.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(7718046335039496576L, 6521831278073530071L));
		bw.Write(Utils.GetHash("Dress", "clItem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(Dress == null){
			bw.Write(-1);
		}else if(Dress.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(Dress.Static_ObjectID);
		}else{
			int res = Dress.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				Dress.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(6853355246681908292L, 415221420086872726L));
		bw.Write(Utils.GetHash("Face", "clFace"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(Face == null){
			bw.Write(-1);
		}else if(Face.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(Face.Static_ObjectID);
		}else{
			int res = Face.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				Face.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(2241669271254525704L, 8179155949651958877L));
		bw.Write(Utils.GetHash("Gender", "clGender"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(Gender == null){
			bw.Write(-1);
		}else if(Gender.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(Gender.Static_ObjectID);
		}else{
			int res = Gender.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				Gender.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(224056696292043212L, 5989012621167745089L));
		bw.Write(Utils.GetHash("HomeLocation", "Location"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(HomeLocation == null){
			bw.Write(-1);
		}else if(HomeLocation.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(HomeLocation.Static_ObjectID);
		}else{
			int res = HomeLocation.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				HomeLocation.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(3999513723391228735L, 4431859175916089507L));
		bw.Write(Utils.GetHash("TokenSystem", "TokenSystem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.TokenSystem == null){
			bw.Write(-1);
		}else if(this.TokenSystem.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.TokenSystem.Static_ObjectID);
		}else{
			int res = this.TokenSystem.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.TokenSystem.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(5655653432971873970L, 6521831278073530071L));
		bw.Write(Utils.GetHash("Equipment", "clItem"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(Equipment == null){
			bw.Write(-1);
		}else if(Equipment.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(Equipment.Static_ObjectID);
		}else{
			int res = Equipment.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				Equipment.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(4605295302713379142L, 3L));
		bw.Write(Utils.GetHash("IsDead", "bool"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		// A plain bool, written directly with no reference tag.
		bw.Write(IsDead);
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(5764305731587516636L, 5187842867284246427L));
		bw.Write(Utils.GetHash("Inspiration", "Inspiration"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.Inspiration == null){
			bw.Write(-1);
		}else if(this.Inspiration.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.Inspiration.Static_ObjectID);
		}else{
			int res = this.Inspiration.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.Inspiration.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(8070146110838372707L, 6307498877859760945L));
		bw.Write(Utils.GetHash("NegativeMood", "MoodTrait"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(NegativeMood == null){
			bw.Write(-1);
		}else if(NegativeMood.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(NegativeMood.Static_ObjectID);
		}else{
			int res = NegativeMood.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				NegativeMood.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(1597763493581449454L, 7434365836770562037L));
		bw.Write(Utils.GetHash("DrivingForce", "DrivingForce"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.DrivingForce == null){
			bw.Write(-1);
		}else if(this.DrivingForce.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.DrivingForce.Static_ObjectID);
		}else{
			int res = this.DrivingForce.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.DrivingForce.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(3350109929863270835L, 539863650379385751L));
		bw.Write(Utils.GetHash("Dream", "Dream"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(this.Dream == null){
			bw.Write(-1);
		}else if(this.Dream.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(this.Dream.Static_ObjectID);
		}else{
			int res = this.Dream.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				this.Dream.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(9189114802813982149L, 398086765929457330L));
		bw.Write(Utils.GetHash("HappyMoodScheme", "MoodScheme"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(HappyMoodScheme == null){
			bw.Write(-1);
		}else if(HappyMoodScheme.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(HappyMoodScheme.Static_ObjectID);
		}else{
			int res = HappyMoodScheme.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				HappyMoodScheme.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(1698811004605041734L, 398086765929457330L));
		bw.Write(Utils.GetHash("SadMoodScheme", "MoodScheme"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(SadMoodScheme == null){
			bw.Write(-1);
		}else if(SadMoodScheme.Static_ObjectID != 0){
			bw.Write(-2);
			bw.Write(SadMoodScheme.Static_ObjectID);
		}else{
			int res = SadMoodScheme.HashID;
			bw.Write(res);
			if(!bw.ContainSavedObject(res)){
				bw.AddToSaveObject(res);
				SadMoodScheme.SerializeBinVersionSafe(bw);
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		// List fields hold an element count followed by one tagged reference per element.
		bw.Write(Utils.GetHash(7952797160041783589L, 1549457072735065385L));
		bw.Write(Utils.GetHash("AbilitiesOnDeath", "List<Ability>"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		// A null list writes -1 and no elements. An empty list writes a count of 0, so the reader
		// can tell the two apart.
		if(AbilitiesOnDeath == null){
			bw.Write(-1);
		}else{
			bw.Write(AbilitiesOnDeath.Count);
			for(int i = 0; i < AbilitiesOnDeath.Count; i++){
				// Each element uses the same null, static and HashID tagging as a single
				// reference, so null entries keep their slots in the list.
				if(AbilitiesOnDeath[i] == null){
					bw.Write(-1);
				}else if(AbilitiesOnDeath[i].Static_ObjectID != 0){
					bw.Write(-2);
					bw.Write(AbilitiesOnDeath[i].Static_ObjectID);
				}else{
					int res = AbilitiesOnDeath[i].HashID;
					bw.Write(res);
					if(!bw.ContainSavedObject(res)){
						bw.AddToSaveObject(res);
						AbilitiesOnDeath[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
		bw.Write(Utils.GetHash(5700172488995299156L, 7313750913502808668L));
		// Same layout as AbilitiesOnDeath, applied to a clList of SpellType.
		bw.Write(Utils.GetHash("KnownSpells", "clList<SpellType>"));
		wpos1 = bw.Position;
		bw.Write(wpos1);
		if(KnownSpells == null){
			bw.Write(-1);
		}else{
			bw.Write(KnownSpells.Count);
			for(int i = 0; i < KnownSpells.Count; i++){
				if(KnownSpells[i] == null){
					bw.Write(-1);
				}else if(KnownSpells[i].Static_ObjectID != 0){
					bw.Write(-2);
					bw.Write(KnownSpells[i].Static_ObjectID);
				}else{
					int res = KnownSpells[i].HashID;
					bw.Write(res);
					if(!bw.ContainSavedObject(res)){
						bw.AddToSaveObject(res);
						KnownSpells[i].SerializeBinVersionSafe(bw);
					}
				}
			}
		}
		wpos2 = bw.Position;
		bw.Position = wpos1;
		bw.Write(wpos2);
		bw.Position = wpos2;
		
	}
	
//---------------------------------------------------------------------------------
	# region SERIALIZATION	
	public override void DeserializeFromBinFile( string fileName ){
		// A missing file is silently ignored and leaves the object unchanged, with no error
		// recorded.
		if(File.Exists(fileName)){
			DeserializeBin(File.ReadAllBytes(fileName));
		}
	}
	public override void DeserializeFromBinFileZip( string fileName ){
		if(File.Exists(fileName)){
			// The file bytes are decompressed first, then parsed exactly as DeserializeBin does.
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}
	public override void DeserializeBin( byte[] data ){
		using(GBufferReader br = new GBufferReader(data, 0)){
			// The leading string is read and discarded because DeserializeBin(GBufferReader)
			// starts directly at the first field value.
			br.ReadString();
			DeserializeBin(br);
		}
	}
	public override void DeserializeBinZip( byte[] data ){
		// Same as DeserializeBin(byte[]), but decompresses the data before reading it.
		using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0)){
			br.ReadString();
			DeserializeBin(br);
		}
	}
	/// <summary>
	/// Reads fields in a fixed order with no keys or end offsets. The order and types must match
	/// the stream's writer exactly, because a single misplaced read shifts every later field.
	/// </summary>
	public override void DeserializeBin( GBufferReader br ){
		
		int ptr;
		int cnt;
		
		// ID and Name_TagID are read as 64-bit values and Nickname as a string, in the same order
		// the version-safe writer emits their blocks.
		ID = br.ReadInt64();
		
		Name_TagID = br.ReadInt64();
		
		Nickname = br.ReadString();
		
		// Object fields decode the tag: -1 gives null; -2 reads a static ID; a number already in
		// the read table reuses that instance; any other number is followed by a class name and
		// the object's body.
		ptr = br.ReadInt32();
		if(ptr == -1){
			s_Party = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			// A static ID of 0 or one missing from StaticObjects yields null instead of throwing.
			// If the stored object has another type, the explicit cast throws
			// InvalidCastException.
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				s_Party = (Party)ClassCreator.StaticObjects[id];
			}else{
				s_Party = null;
			}
		}else if(br.ContainReadObject( ptr )){
			s_Party = (Party)br.GetReadObject( ptr );
		}else{
			// ClassCreator.Create builds the object from the stored class name. Using 'as' leaves
			// the field null if the result is not a Party.
			s_Party = ClassCreator.Create( br.ReadString() ) as Party;
			if( s_Party != null ){
				// The new object is registered under its number before its fields are read, so a
				// nested reference back to it resolves to this instance instead of creating a
				// duplicate.
				br.AddToReadObject( ptr, s_Party );
				s_Party.DeserializeBin( br );
			}
		}
		
		// StatSystem through SadMoodScheme each repeat the same tag decoding, in the same order
		// the writer uses.
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.StatSystem = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.StatSystem = (StatSystem)ClassCreator.StaticObjects[id];
			}else{
				this.StatSystem = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.StatSystem = (StatSystem)br.GetReadObject( ptr );
		}else{
			this.StatSystem = ClassCreator.Create( br.ReadString() ) as StatSystem;
			if( this.StatSystem != null ){
				br.AddToReadObject( ptr, this.StatSystem );
				this.StatSystem.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.TraitSystem = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.TraitSystem = (TraitSystem)ClassCreator.StaticObjects[id];
			}else{
				this.TraitSystem = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.TraitSystem = (TraitSystem)br.GetReadObject( ptr );
		}else{
			this.TraitSystem = ClassCreator.Create( br.ReadString() ) as TraitSystem;
			if( this.TraitSystem != null ){
				br.AddToReadObject( ptr, this.TraitSystem );
				this.TraitSystem.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.SpellSystem = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.SpellSystem = (SpellSystem)ClassCreator.StaticObjects[id];
			}else{
				this.SpellSystem = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.SpellSystem = (SpellSystem)br.GetReadObject( ptr );
		}else{
			this.SpellSystem = ClassCreator.Create( br.ReadString() ) as SpellSystem;
			if( this.SpellSystem != null ){
				br.AddToReadObject( ptr, this.SpellSystem );
				this.SpellSystem.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			Dress = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				Dress = (clItem)ClassCreator.StaticObjects[id];
			}else{
				Dress = null;
			}
		}else if(br.ContainReadObject( ptr )){
			Dress = (clItem)br.GetReadObject( ptr );
		}else{
			Dress = ClassCreator.Create( br.ReadString() ) as clItem;
			if( Dress != null ){
				br.AddToReadObject( ptr, Dress );
				Dress.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			Face = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				Face = (clFace)ClassCreator.StaticObjects[id];
			}else{
				Face = null;
			}
		}else if(br.ContainReadObject( ptr )){
			Face = (clFace)br.GetReadObject( ptr );
		}else{
			Face = ClassCreator.Create( br.ReadString() ) as clFace;
			if( Face != null ){
				br.AddToReadObject( ptr, Face );
				Face.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			Gender = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				Gender = (clGender)ClassCreator.StaticObjects[id];
			}else{
				Gender = null;
			}
		}else if(br.ContainReadObject( ptr )){
			Gender = (clGender)br.GetReadObject( ptr );
		}else{
			Gender = ClassCreator.Create( br.ReadString() ) as clGender;
			if( Gender != null ){
				br.AddToReadObject( ptr, Gender );
				Gender.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			HomeLocation = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				HomeLocation = (Location)ClassCreator.StaticObjects[id];
			}else{
				HomeLocation = null;
			}
		}else if(br.ContainReadObject( ptr )){
			HomeLocation = (Location)br.GetReadObject( ptr );
		}else{
			HomeLocation = ClassCreator.Create( br.ReadString() ) as Location;
			if( HomeLocation != null ){
				br.AddToReadObject( ptr, HomeLocation );
				HomeLocation.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.TokenSystem = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.TokenSystem = (TokenSystem)ClassCreator.StaticObjects[id];
			}else{
				this.TokenSystem = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.TokenSystem = (TokenSystem)br.GetReadObject( ptr );
		}else{
			this.TokenSystem = ClassCreator.Create( br.ReadString() ) as TokenSystem;
			if( this.TokenSystem != null ){
				br.AddToReadObject( ptr, this.TokenSystem );
				this.TokenSystem.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			Equipment = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				Equipment = (clItem)ClassCreator.StaticObjects[id];
			}else{
				Equipment = null;
			}
		}else if(br.ContainReadObject( ptr )){
			Equipment = (clItem)br.GetReadObject( ptr );
		}else{
			Equipment = ClassCreator.Create( br.ReadString() ) as clItem;
			if( Equipment != null ){
				br.AddToReadObject( ptr, Equipment );
				Equipment.DeserializeBin( br );
			}
		}
		
		// IsDead is read between Equipment and Inspiration, matching its place in the write order;
		// moving it would misalign every field after it.
		IsDead = br.ReadBool();
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.Inspiration = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.Inspiration = (Inspiration)ClassCreator.StaticObjects[id];
			}else{
				this.Inspiration = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.Inspiration = (Inspiration)br.GetReadObject( ptr );
		}else{
			this.Inspiration = ClassCreator.Create( br.ReadString() ) as Inspiration;
			if( this.Inspiration != null ){
				br.AddToReadObject( ptr, this.Inspiration );
				this.Inspiration.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			NegativeMood = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				NegativeMood = (MoodTrait)ClassCreator.StaticObjects[id];
			}else{
				NegativeMood = null;
			}
		}else if(br.ContainReadObject( ptr )){
			NegativeMood = (MoodTrait)br.GetReadObject( ptr );
		}else{
			NegativeMood = ClassCreator.Create( br.ReadString() ) as MoodTrait;
			if( NegativeMood != null ){
				br.AddToReadObject( ptr, NegativeMood );
				NegativeMood.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.DrivingForce = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.DrivingForce = (DrivingForce)ClassCreator.StaticObjects[id];
			}else{
				this.DrivingForce = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.DrivingForce = (DrivingForce)br.GetReadObject( ptr );
		}else{
			this.DrivingForce = ClassCreator.Create( br.ReadString() ) as DrivingForce;
			if( this.DrivingForce != null ){
				br.AddToReadObject( ptr, this.DrivingForce );
				this.DrivingForce.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			this.Dream = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				this.Dream = (Dream)ClassCreator.StaticObjects[id];
			}else{
				this.Dream = null;
			}
		}else if(br.ContainReadObject( ptr )){
			this.Dream = (Dream)br.GetReadObject( ptr );
		}else{
			this.Dream = ClassCreator.Create( br.ReadString() ) as Dream;
			if( this.Dream != null ){
				br.AddToReadObject( ptr, this.Dream );
				this.Dream.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			HappyMoodScheme = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				HappyMoodScheme = (MoodScheme)ClassCreator.StaticObjects[id];
			}else{
				HappyMoodScheme = null;
			}
		}else if(br.ContainReadObject( ptr )){
			HappyMoodScheme = (MoodScheme)br.GetReadObject( ptr );
		}else{
			HappyMoodScheme = ClassCreator.Create( br.ReadString() ) as MoodScheme;
			if( HappyMoodScheme != null ){
				br.AddToReadObject( ptr, HappyMoodScheme );
				HappyMoodScheme.DeserializeBin( br );
			}
		}
		
		ptr = br.ReadInt32();
		if(ptr == -1){
			SadMoodScheme = null;
		}else if(ptr == -2){
			long id = br.ReadInt64();
			if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
				SadMoodScheme = (MoodScheme)ClassCreator.StaticObjects[id];
			}else{
				SadMoodScheme = null;
			}
		}else if(br.ContainReadObject( ptr )){
			SadMoodScheme = (MoodScheme)br.GetReadObject( ptr );
		}else{
			SadMoodScheme = ClassCreator.Create( br.ReadString() ) as MoodScheme;
			if( SadMoodScheme != null ){
				br.AddToReadObject( ptr, SadMoodScheme );
				SadMoodScheme.DeserializeBin( br );
			}
		}
		
		// A count of -1 means a null list. Any other value creates a new list, so a stored count
		// of 0 gives an empty list, not null.
		cnt = br.ReadInt32();
		if(cnt == -1){
			AbilitiesOnDeath = null;
		}else{
			AbilitiesOnDeath = new List<Ability>(); 
			for(int i_list_AbilitiesOnDeath = 0; i_list_AbilitiesOnDeath < cnt; i_list_AbilitiesOnDeath++){
				ptr = br.ReadInt32();
				if(ptr == -1){
					// Null and unresolved static entries are added as null so that the list length
					// always equals cnt and element positions are preserved.
					AbilitiesOnDeath.Add(null);
				}else if(ptr == -2){
					long id = br.ReadInt64();
					if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
						AbilitiesOnDeath.Add((Ability)ClassCreator.StaticObjects[id]);
					}else{
						AbilitiesOnDeath.Add(null);
					}
				}else if(br.ContainReadObject( ptr )){
					AbilitiesOnDeath.Add((Ability)br.GetReadObject( ptr )); 
				}else{
					// A newly created element is registered before it is deserialized, for the
					// same cycle reason as single references.
					Ability data = ClassCreator.Create( br.ReadString() ) as Ability;
					if( data != null ){
						br.AddToReadObject( ptr, data );
						data.DeserializeBin( br );
					}
					// The element is added even when Create returned null, keeping the list length
					// equal to cnt.
					AbilitiesOnDeath.Add(data); 
				}
			}
		}
		
		cnt = br.ReadInt32();
		if(cnt == -1){
			KnownSpells = null;
		}else{
			// KnownSpells is rebuilt as a fresh clList, discarding any previous contents, with the
			// same per-element rules as AbilitiesOnDeath.
			KnownSpells = new clList<SpellType>(); 
			for(int i_list_KnownSpells = 0; i_list_KnownSpells < cnt; i_list_KnownSpells++){
				ptr = br.ReadInt32();
				if(ptr == -1){
					KnownSpells.Add(null);
				}else if(ptr == -2){
					long id = br.ReadInt64();
					if(id != 0 && ClassCreator.StaticObjects.ContainsKey(id)){
						KnownSpells.Add((SpellType)ClassCreator.StaticObjects[id]);
					}else{
						KnownSpells.Add(null);
					}
				}else if(br.ContainReadObject( ptr )){
					KnownSpells.Add((SpellType)br.GetReadObject( ptr )); 
				}else{
					SpellType data = ClassCreator.Create( br.ReadString() ) as SpellType;
					if( data != null ){
						br.AddToReadObject( ptr, data );
						data.DeserializeBin( br );
					}
					KnownSpells.Add(data); 
				}
			}
		}
		
		
		
		// Runs only after every field has been assigned, so any follow-up work sees the complete
		// restored state.
		OnAfterDeserialize();
		 

	}
	/// <summary>
	/// Skips the leading type string, then builds a new Character from the rest of the stream.
	/// </summary>
	public static Character DeserializeObject( byte[] data ){
		using( GBufferReader br = new GBufferReader( data, 0) ){
			br.ReadString();
			return DeserializeObject( br );
		}
	}
	public static Character DeserializeObject( GBufferReader br ){
		// A fresh Character is made with its parameterless constructor and filled in place, so any
		// values set by the constructor are replaced by the fields read afterwards.
		Character ret = new Character();
		ret.DeserializeBin( br );
		return ret;
	}
	/// <summary>
	/// Reads the field count and then that many field blocks. Any exception stops the loop, records
	/// its message through Error.AddError and returns false; fields read before the failure keep
	/// their new values, and OnAfterDeserialize is not called.
	/// </summary>
	public override bool DeserializeBinVersionSafe( GBufferReader br ){
		bool ret = true;
		try{
			int cnt = br.ReadInt32();
			for(int i = 0; i < cnt; i++){
				DeserializeFieldVersionSafe( br );
			}
			OnAfterDeserialize();
		}catch(Exception ex){
			ret = false;
			Error.AddError(ex.Message);
		}
		return ret;
	}
	/// <summary>
	/// Handles one field block: two keys and the end offset come first, then the value is read by a
	/// ReadField entry, which receives the reader and this character.
	/// </summary>
	void DeserializeFieldVersionSafe( GBufferReader br ){
		string hashName = br.ReadString();
		string name = br.ReadString();
		// index is the end offset that the writer back-patched into the block, which lets an
		// unknown field be skipped without knowing its layout.
		int	index = br.ReadInt32();
	
		// Lookup is by the first key first. A miss is logged, and the second key is tried before
		// the field is given up.
		if(ReadField.ContainsKey(hashName)){
			ReadField[hashName](br, this);
		}else{
			Error.AddError("DeserializeBinVersionSafe: HashID Character." + name + " not found. Try load by hashName...");
			if(ReadField.ContainsKey(name)){
				ReadField[name](br, this);
			}else{
				Error.AddError("DeserializeBinVersionSafe: HashName Character." + name + " not found. Goto next field.");
				// Neither key matched, so the reader jumps to the block's end; the next field's
				// keys are then read from the correct position and the rest of the load continues.
				br.Position = index;
			}
		}
	}
	#endregion
//-----------------------------------------------------------------------------------------------------
}

}
