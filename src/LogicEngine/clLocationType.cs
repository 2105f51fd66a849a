/*
 * Holds one location-type definition and moves it through five storage forms. The first is a
 * packed list of dictionaries (Pack and UnPack). The second is a positional binary stream
 * (SerializeBin and DeserializeBin). The third is a field-tagged binary stream read through the
 * ReadField table. The fourth is an item stream (SaveNode and Load, with CalcMaxSize sizing
 * progress for it). The fifth is a keyed text form (Serialize and Deserialize, plus LoadMod and
 * InitMod overlays). Every writing form stores a referenced object as a static ID, as a
 * back-reference to something already written in that pass, or in full on first sight. The binary,
 * packed and item-stream readers register a new object before reading its body, so shared and
 * cyclic references come back as one instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public class clLocationType : Asset, IPackable, IClonable
	{
		/// <summary>
		/// Raised from the parameterless constructor for every instance built that way, including
		/// those created in UnPack, Load, Deserialize and the DeserializeObject helpers. The copy
		/// constructor does not chain to it, so clones never raise it.
		/// </summary>
		public static Action <clLocationType> OnObjectCreated;

		/// <summary>
		/// Position of this object's dictionary in the packList of the most recent Pack pass. It is
		/// only meaningful while Pack_ID still equals that pass's packID.
		/// </summary>
		public int      Pack_Num;
		/// <summary>
		/// Identifier of the last Pack pass that wrote this object. Pack compares it with the
		/// current packID to emit a back-reference instead of a second dictionary.
		/// </summary>
		public long     Pack_ID;
		/// <summary>
		/// Static identity reported by Static_ObjectID. When it is nonzero, references to this
		/// object are written as this number rather than as its fields. Deserialize with isStatic
		/// sets it and registers the instance in ClassCreator.AllStaticObjects.
		/// </summary>
		public long 	clLocationType_ObjectID;
		
		/// <summary>
		/// Signature of one field reader: it consumes that field's value from br and stores the
		/// result on obj.
		/// </summary>
		private delegate void DReadclLocationTypeField(GBufferReader br, clLocationType obj);
		/// <summary>
		/// Maps a field key to its reader for DeserializeFieldVersionSafe. Every field appears
		/// under two keys that point to identical code: one hashed from a pair of numbers, the
		/// other hashed from the field name and type text. A stream whose first key is unknown can
		/// therefore still be matched by the second. Each handler must read exactly what
		/// SerializeBinVersionSafe wrote for that field, because the caller carries on from
		/// wherever the handler stops.
		/// </summary>
		private static Dictionary <string, DReadclLocationTypeField> ReadField = new Dictionary<string, DReadclLocationTypeField>()
		{
			{Utils.GetHash(3854986338613201393, 8), (br, obj) => 
				{
				// ID is a plain Int64. A known key's handler reads straight through and never uses
				// the end offset recorded in the header.
				obj.ID = br.ReadInt64();
				}
			},
			{Utils.GetHash("ID", "long"), (br, obj) => 
				{
				// Name-based key for ID. DeserializeFieldVersionSafe tries it when the numeric key
				// of the header is not in this table.
				obj.ID = br.ReadInt64();
				}
			},
			{Utils.GetHash(8034326776488789977, 8), (br, obj) => 
				{
				// Stores only the Int64 tag identifier behind Name; this reader never touches any
				// text.
				obj.Name_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash("Name", "long"), (br, obj) => 
				{
				obj.Name_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash(1699941084605888104, 8), (br, obj) => 
				{
				// Description arrives the same way as Name, as its Int64 tag identifier.
				obj.Description_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash("Description", "long"), (br, obj) => 
				{
				obj.Description_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash(4596267904345348329, 1137503032851338127), (br, obj) => 
				{
				// Reads a reference written by the Group block of SerializeBinVersionSafe. The
				// leading Int32 selects the form: -1 means null, and -2 means an Int64 static ID
				// follows. Any other value is the writer's HashID for the object.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.Group = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					// A zero ID, or one missing from ClassCreator.StaticObjects, yields null
					// rather than an error. A stream that names a static group unknown to this
					// session therefore loads with Group empty.
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.Group = (clLocationGroup)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.Group = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					// This hash was already read earlier in this stream, so the existing instance
					// is reused. A group shared by several locations stays one object after
					// loading.
					obj.Group = (clLocationGroup)br.GetReadObject(num);
				}
				else
				{
					// First appearance of the object: the writer put the concrete class name here,
					// followed by the object's own version-safe body, and the name selects the
					// type through ClassCreator.Create. If Create yields something that is not a
					// clLocationGroup, the as-cast leaves Group null.
					obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
					if(obj.Group != null)
					{
						// The object is registered under its hash before its body is read. Any
						// reference back to this group from inside that body then resolves to this
						// same instance instead of recursing.
						br.AddToReadObject(num, obj.Group);
						obj.Group.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash("Group", "clLocationGroup"), (br, obj) => 
				{
				// Same logic as the previous entry, kept under the name-and-type key so the field
				// still matches by name when the numeric key differs.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.Group = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.Group = (clLocationGroup)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.Group = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.Group = (clLocationGroup)br.GetReadObject(num);
				}
				else
				{
					obj.Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
					if(obj.Group != null)
					{
						br.AddToReadObject(num, obj.Group);
						obj.Group.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash(1189659238514453499, 7963073074583192681), (br, obj) => 
				{
				// Reads a list written as an Int32 count followed by one reference per element,
				// each in the same -1/-2/hash form as a single reference. A count of -1 makes
				// Biomes null, while 0 gives an empty list, so the difference between a missing
				// list and an empty one survives the round trip.
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.Biomes = null;
				}
				else
				{
					// A fresh list replaces whatever Biomes held before, including the empty list
					// from the field initializer.
					obj.Biomes = new List<clBiomeType>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.Biomes.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							// An unknown static biome still takes its slot as null, so element
							// positions keep the written order.
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.Biomes.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.Biomes.Add((clBiomeType)br.GetReadObject(num));
						}
						else
						{
							// Unlike the single-reference readers, this adds the element even when
							// Create returns null. The list therefore always ends up with count
							// entries.
							clBiomeType bValue = ClassCreator.Create(br.ReadString()) as clBiomeType;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.Biomes.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash("Biomes", "List<clBiomeType>"), (br, obj) => 
				{
				// Name-keyed twin of the Biomes reader above, reached when the numeric key is not
				// recognised.
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.Biomes = null;
				}
				else
				{
					obj.Biomes = new List<clBiomeType>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.Biomes.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.Biomes.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.Biomes.Add((clBiomeType)br.GetReadObject(num));
						}
						else
						{
							clBiomeType bValue = ClassCreator.Create(br.ReadString()) as clBiomeType;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.Biomes.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash(6761721383203499826, 562188601866175443), (br, obj) => 
				{
				// ProhibitedRealms uses the same list encoding. Example: the sequence count 3,
				// then -1, then -2 with an ID, then an unseen hash gives three entries. They are
				// null, then the registered static realm (or null if that ID is unknown), then a
				// newly created realm.
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.ProhibitedRealms = null;
				}
				else
				{
					obj.ProhibitedRealms = new List<CreatureRealm>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.ProhibitedRealms.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.ProhibitedRealms.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(num));
						}
						else
						{
							// A new realm is read with DeserializeBinVersionSafe, so each nested
							// realm carries its own field count and field headers.
							CreatureRealm bValue = ClassCreator.Create(br.ReadString()) as CreatureRealm;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.ProhibitedRealms.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"), (br, obj) => 
				{
				// Name-keyed copy of the ProhibitedRealms reader.
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.ProhibitedRealms = null;
				}
				else
				{
					obj.ProhibitedRealms = new List<CreatureRealm>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.ProhibitedRealms.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.ProhibitedRealms.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(num));
						}
						else
						{
							CreatureRealm bValue = ClassCreator.Create(br.ReadString()) as CreatureRealm;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.ProhibitedRealms.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash(505257067166939451, 3), (br, obj) => 
				{
				// ShowOnMap is a single Boolean. A freshly constructed instance starts with true,
				// so a stream that lacks this field leaves it true.
				obj.ShowOnMap = br.ReadBool();
				}
			},
			{Utils.GetHash("ShowOnMap", "bool"), (br, obj) => 
				{
				obj.ShowOnMap = br.ReadBool();
				}
			},
			{Utils.GetHash(261202296896404424, 4280562144301088211), (br, obj) => 
				{
				// AreaType reference in the same three-way form. A hash that matches one seen
				// earlier in the stream returns that earlier instance, even if it was first read
				// through a different field.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.AreaType = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.AreaType = (AreaType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.AreaType = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.AreaType = (AreaType)br.GetReadObject(num);
				}
				else
				{
					// The class name read here lets a subclass of AreaType be created, as long as
					// ClassCreator knows the name.
					obj.AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
					if(obj.AreaType != null)
					{
						br.AddToReadObject(num, obj.AreaType);
						obj.AreaType.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash("AreaType", "AreaType"), (br, obj) => 
				{
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.AreaType = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.AreaType = (AreaType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.AreaType = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.AreaType = (AreaType)br.GetReadObject(num);
				}
				else
				{
					obj.AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
					if(obj.AreaType != null)
					{
						br.AddToReadObject(num, obj.AreaType);
						obj.AreaType.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash(5125244333544513449, 6854622353033336959), (br, obj) => 
				{
				// HexEffects uses the same count-then-references encoding as Biomes. Null entries
				// from -1 or from unknown static IDs keep their positions.
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.HexEffects = null;
				}
				else
				{
					obj.HexEffects = new List<HexEffectType>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.HexEffects.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.HexEffects.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.HexEffects.Add((HexEffectType)br.GetReadObject(num));
						}
						else
						{
							// Each new effect is registered before its own fields are read,
							// matching the writer, which marks the hash as saved before writing
							// the body.
							HexEffectType bValue = ClassCreator.Create(br.ReadString()) as HexEffectType;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.HexEffects.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash("HexEffects", "List<HexEffectType>"), (br, obj) => 
				{
				int num = 0;
				int count = 0;
				count = br.ReadInt32();
				if(count == -1)
				{
					obj.HexEffects = null;
				}
				else
				{
					obj.HexEffects = new List<HexEffectType>();
					for(int i = 0; i < count; i++)
					{
						num = br.ReadInt32();
						
						if(num == -1)
						{
							obj.HexEffects.Add(null);
						}
						else if(num == -2)
						{
							long ObjectID = br.ReadInt64();
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								obj.HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[ObjectID]);
							}
							else
							{
								obj.HexEffects.Add(null);
							}
						}
						else if(br.ContainReadObject(num))
						{
							obj.HexEffects.Add((HexEffectType)br.GetReadObject(num));
						}
						else
						{
							HexEffectType bValue = ClassCreator.Create(br.ReadString()) as HexEffectType;
							if(bValue != null)
							{
								br.AddToReadObject(num, bValue);
								bValue.DeserializeBinVersionSafe(br);
							}
							obj.HexEffects.Add(bValue);
						}
					}
				}
				
				}
			},
			{Utils.GetHash(8057717255217337004, 8034649252531944855), (br, obj) => 
				{
				// EncounterEntity is a single reference. It resolves to null, to a registered
				// static object, to an instance already read in this stream, or to a new instance
				// built from the class name that follows.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.EncounterEntity = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.EncounterEntity = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(num);
				}
				else
				{
					obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
					if(obj.EncounterEntity != null)
					{
						br.AddToReadObject(num, obj.EncounterEntity);
						obj.EncounterEntity.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash("EncounterEntity", "EncounterEntityType"), (br, obj) => 
				{
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.EncounterEntity = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.EncounterEntity = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.EncounterEntity = (EncounterEntityType)br.GetReadObject(num);
				}
				else
				{
					obj.EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
					if(obj.EncounterEntity != null)
					{
						br.AddToReadObject(num, obj.EncounterEntity);
						obj.EncounterEntity.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash(4505967087449123841, 3), (br, obj) => 
				{
				obj.HasDiscovery = br.ReadBool();
				}
			},
			{Utils.GetHash("HasDiscovery", "bool"), (br, obj) => 
				{
				obj.HasDiscovery = br.ReadBool();
				}
			},
			{Utils.GetHash(6211236369298308311, 7602695188719878047), (br, obj) => 
				{
				// DestroyedLocation points at another clLocationType, so reading it recurses into
				// this same class. Registering before the body is read lets a chain of destroyed
				// locations that loops back stop at an instance already created.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.DestroyedLocation = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.DestroyedLocation = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.DestroyedLocation = (clLocationType)br.GetReadObject(num);
				}
				else
				{
					obj.DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
					if(obj.DestroyedLocation != null)
					{
						br.AddToReadObject(num, obj.DestroyedLocation);
						obj.DestroyedLocation.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash("DestroyedLocation", "clLocationType"), (br, obj) => 
				{
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.DestroyedLocation = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.DestroyedLocation = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.DestroyedLocation = (clLocationType)br.GetReadObject(num);
				}
				else
				{
					obj.DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
					if(obj.DestroyedLocation != null)
					{
						br.AddToReadObject(num, obj.DestroyedLocation);
						obj.DestroyedLocation.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash(5164537915694775163, 8), (br, obj) => 
				{
				// EngageMessage is stored as its Int64 tag identifier; the text is looked up only
				// when the EngageMessage property is read.
				obj.EngageMessage_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash("EngageMessage", "long"), (br, obj) => 
				{
				obj.EngageMessage_TagID = br.ReadInt64();
				}
			},
			{Utils.GetHash(1106887140383878512, 3), (br, obj) => 
				{
				// NeedProtection is a single Boolean. A new instance defaults to false, so a
				// stream without this field leaves it false.
				obj.NeedProtection = br.ReadBool();
				}
			},
			{Utils.GetHash("NeedProtection", "bool"), (br, obj) => 
				{
				obj.NeedProtection = br.ReadBool();
				}
			},
			{Utils.GetHash(5176462103158197986, 9137778078897018874), (br, obj) => 
				{
				// SpawnProtection reference, read like Group. A shared rule list comes back as one
				// instance for every location in the stream that names its hash.
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.SpawnProtection = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.SpawnProtection = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.SpawnProtection = (SpawnRuleList)br.GetReadObject(num);
				}
				else
				{
					obj.SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
					if(obj.SpawnProtection != null)
					{
						br.AddToReadObject(num, obj.SpawnProtection);
						obj.SpawnProtection.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			},
			{Utils.GetHash("SpawnProtection", "SpawnRuleList"), (br, obj) => 
				{
				int num = 0;
				num = br.ReadInt32();
						
				if(num == -1)
				{
					obj.SpawnProtection = null;
				}
				else if(num == -2)
				{
					long ObjectID = br.ReadInt64();
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						obj.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[ObjectID];
					}
					else
					{
						obj.SpawnProtection = null;
					}
				}
				else if(br.ContainReadObject(num))
				{
					obj.SpawnProtection = (SpawnRuleList)br.GetReadObject(num);
				}
				else
				{
					obj.SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
					if(obj.SpawnProtection != null)
					{
						br.AddToReadObject(num, obj.SpawnProtection);
						obj.SpawnProtection.DeserializeBinVersionSafe(br);
					}
				}
				
				}
			}
		};
		
		/// <summary>
		/// Referenced, not owned. CopyFrom and the copy constructor share the same group object,
		/// and the serializers write it by static ID, by back-reference, or in full on its first
		/// appearance in a pass.
		/// </summary>
		public clLocationGroup Group;
		/// <summary>
		/// Starts as an empty list. The binary readers set it to null when the stream holds a count
		/// of -1, and entries may themselves be null, so code reading it must allow for both.
		/// </summary>
		public List<clBiomeType> Biomes = new List<clBiomeType>();
		public List<CreatureRealm> ProhibitedRealms = new List<CreatureRealm>();
		/// <summary>
		/// Defaults to true for a new instance; Clear sets it to false.
		/// </summary>
		public bool ShowOnMap = true;
		public string Image;
		public string MapImage;
		public AreaType AreaType;
		public List<HexEffectType> HexEffects = new List<HexEffectType>();
		public EncounterEntityType EncounterEntity;
		/// <summary>
		/// Defaults to true for a new instance; Clear sets it to false.
		/// </summary>
		public bool HasDiscovery = true;
		/// <summary>
		/// Another location of this same class. The serializers treat it like any other reference,
		/// so within one pass each location in a chain is written in full at most once.
		/// </summary>
		public clLocationType DestroyedLocation;
		/// <summary>
		/// Optional hook for the looked-up EngageMessage text. It receives this instance and the
		/// raw value, and whatever it returns becomes the property's value.
		/// </summary>
		public DOnGetTagValue<clLocationType> OnGetTag_EngageMessage;
		/// <summary>
		/// Computed on every read: TagValues.GetValue turns EngageMessage_TagID into text, then the
		/// hook, if one is set, has the final say. Pack reads this property only to decide whether
		/// to store the tag ID, so a hook that returns null keeps the ID out of the packed form.
		/// </summary>
		public string EngageMessage
		{
			get
			{
				if(OnGetTag_EngageMessage == null) return TagValues.GetValue(EngageMessage_TagID);
				return OnGetTag_EngageMessage(this, TagValues.GetValue(EngageMessage_TagID));
			}
		}
		/// <summary>
		/// The stored form of EngageMessage; every serializer in this class writes this number
		/// rather than the text.
		/// </summary>
		public long EngageMessage_TagID;
		/// <summary>
		/// Defaults to false. Pack stores it only when true, and SaveNode and CalcMaxSize skip it
		/// when false.
		/// </summary>
		public bool NeedProtection = false;
		public SpawnRuleList SpawnProtection;

		/// <summary>
		/// Returns EditorObjectName, which stays null until something assigns it.
		/// </summary>
		public override string ToString()
		{
			return EditorObjectName;
		}

		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Nonzero marks this instance as static for the reference checks in Pack and the binary
		/// writers. Those checks then write this number in place of the object's fields.
		/// </summary>
		public override long Static_ObjectID
		{
			get
			{
				return clLocationType_ObjectID;
			}
		}
		/// <summary>
		/// Subscribers see only initializer values, because every reader in this class fills fields
		/// after construction.
		/// </summary>
		public clLocationType()
		{
			if(OnObjectCreated != null) OnObjectCreated(this);
		}
		
		/// <summary>
		/// Ignores goInDeep and always passes false to the base.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list, false);
		}
		/// <summary>
		/// Forwards goInDeep to the base unchanged.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clLocationType()
		{
		}
		/// <summary>
		/// Overwrites this instance's fields in place with obj's values. References and the lists
		/// themselves are shared, not copied, so adding to Biomes afterwards also changes obj's
		/// list. A null obj leaves this instance unchanged.
		/// </summary>
		public void CopyFrom(clLocationType obj)
		{
			if(obj == null) return;
			ID = obj.ID;
			Group = obj.Group;
			Biomes = obj.Biomes;
			ProhibitedRealms = obj.ProhibitedRealms;
			ShowOnMap = obj.ShowOnMap;
			Image = obj.Image;
			MapImage = obj.MapImage;
			AreaType = obj.AreaType;
			HexEffects = obj.HexEffects;
			EncounterEntity = obj.EncounterEntity;
			HasDiscovery = obj.HasDiscovery;
			DestroyedLocation = obj.DestroyedLocation;
			NeedProtection = obj.NeedProtection;
			SpawnProtection = obj.SpawnProtection;
		}
		/// <summary>
		/// Builds a new location with a fresh ID from Uin.NewUIN and the same tag IDs as obj. The
		/// lists are new List objects, so adding or removing entries does not affect obj, but their
		/// elements and every single reference are the same instances obj holds. A null list in obj
		/// stays null here. With a null obj, every field keeps its initializer value and ID is not
		/// assigned.
		/// </summary>
		public clLocationType(clLocationType obj)
		{
			if(obj == null) return;
			this.ID = Uin.NewUIN;
			this.Name_TagID = obj.Name_TagID;
			this.Description_TagID = obj.Description_TagID;
			if(obj.Group != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.Group.Static_ObjectID))
				{
					this.Group = (clLocationGroup)obj.Group;
				}
				else
				{
					this.Group = (clLocationGroup)obj.Group;
				}
			}
			else
			{
				this.Group = null;
			}
			if(obj.Biomes != null)
			{
				this.Biomes = new List<clBiomeType>();
				for(int i = 0; i < obj.Biomes.Count; i++)
				{
					if(obj.Biomes[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID))
						{
							this.Biomes.Add((clBiomeType)obj.Biomes[i]);
						}
						else
						{
							this.Biomes.Add((clBiomeType)obj.Biomes[i]);
						}
					}
					else
					{
						this.Biomes.Add(null);
					}
				}
			}
			else
			{
				this.Biomes = null;
			}
			if(obj.ProhibitedRealms != null)
			{
				this.ProhibitedRealms = new List<CreatureRealm>();
				for(int i = 0; i < obj.ProhibitedRealms.Count; i++)
				{
					if(obj.ProhibitedRealms[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.ProhibitedRealms[i].Static_ObjectID))
						{
							this.ProhibitedRealms.Add((CreatureRealm)obj.ProhibitedRealms[i]);
						}
						else
						{
							this.ProhibitedRealms.Add((CreatureRealm)obj.ProhibitedRealms[i]);
						}
					}
					else
					{
					  this.ProhibitedRealms.Add(null);
					}
				}
			}
			else
			{
				this.ProhibitedRealms = null;
			}
			this.ShowOnMap = obj.ShowOnMap;
			if(obj.AreaType != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.AreaType.Static_ObjectID))
				{
					this.AreaType = (AreaType)obj.AreaType;
				}
				else
				{
					this.AreaType = (AreaType)obj.AreaType;
				}
			}
			else
			{
				this.AreaType = null;
			}
			if(obj.HexEffects != null)
			{
				this.HexEffects = new List<HexEffectType>();
				for(int i = 0; i < obj.HexEffects.Count; i++)
				{
					if(obj.HexEffects[i] != null)
					{
						if(ClassCreator.StaticObjects.ContainsKey(obj.HexEffects[i].Static_ObjectID))
						{
							this.HexEffects.Add((HexEffectType)obj.HexEffects[i]);
						}
						else
						{
							this.HexEffects.Add((HexEffectType)obj.HexEffects[i]);
						}
					}
					else
					{
						this.HexEffects.Add(null);
					}
				}
			}
			else
			{
				this.HexEffects = null;
			}
			if(obj.EncounterEntity != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.EncounterEntity.Static_ObjectID))
				{
					this.EncounterEntity = (EncounterEntityType)obj.EncounterEntity;
				}
				else
				{
					this.EncounterEntity = (EncounterEntityType)obj.EncounterEntity;
				}
			}
			else
			{
				this.EncounterEntity = null;
			}
			this.HasDiscovery = obj.HasDiscovery;
			if(obj.DestroyedLocation != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.DestroyedLocation.Static_ObjectID))
				{
					this.DestroyedLocation = (clLocationType)obj.DestroyedLocation;
				}
				else
				{
					this.DestroyedLocation = (clLocationType)obj.DestroyedLocation;
				}
			}
			else
			{
				this.DestroyedLocation = null;
			}
			this.EngageMessage_TagID = obj.EngageMessage_TagID;
			this.NeedProtection = obj.NeedProtection;
			if(obj.SpawnProtection != null)
			{
				if(ClassCreator.StaticObjects.ContainsKey(obj.SpawnProtection.Static_ObjectID))
				{
					this.SpawnProtection = (SpawnRuleList)obj.SpawnProtection;
				}
				else
				{
					this.SpawnProtection = (SpawnRuleList)obj.SpawnProtection;
				}
			}
			else
			{
				this.SpawnProtection = null;
			}
		}
		/// <summary>
		/// Resets the flags to false and empties the lists. Each referenced object has Clear called
		/// on it rather than being set to null. Those objects can be the same instances held by
		/// clones and CopyFrom targets, so they are reset for those holders too. base.Clear runs
		/// last.
		/// </summary>
		public override void Clear()
		{
			if(this.Group != null) this.Group.Clear();
			if(this.Biomes != null)
			{
				this.Biomes.Clear();
			}
			if(this.ProhibitedRealms != null)
			{
				this.ProhibitedRealms.Clear();
			}
			this.ShowOnMap = false;
			if(this.AreaType != null) this.AreaType.Clear();
			if(this.HexEffects != null)
			{
				this.HexEffects.Clear();
			}
			if(this.EncounterEntity != null) this.EncounterEntity.Clear();
			this.HasDiscovery = false;
			if(this.DestroyedLocation != null) this.DestroyedLocation.Clear();
			this.NeedProtection = false;
			if(this.SpawnProtection != null) this.SpawnProtection.Clear();
			base.Clear();
		}
		/// <summary>
		/// Clone, CloneObject and CloneParent all go through the copy constructor. Each result has
		/// a new ID and shares its referenced objects with this instance.
		/// </summary>
		public clLocationType Clone()
		{
			return new clLocationType(this);
		}
		public object CloneObject()
		{
		    return new clLocationType(this);
		}
		public Asset CloneParent()
		{
			return new clLocationType(this);
		}

		#region Pack Logic
		/// <summary>
		/// Starts a fresh pack pass. Objects stamped by an earlier pass carry a different Pack_ID,
		/// so they are packed again rather than treated as already written. If the root is itself a
		/// registered static object, Pack adds nothing and the returned list is empty.
		/// </summary>
		public override List<Dictionary<string, object>> PackObject()
		{
			List<Dictionary<string, object>> packList = new List<Dictionary<string, object>>();
			// DateTime.Now.Ticks serves only as a pass identifier that differs from the one left
			// by earlier passes.
			long packID = DateTime.Now.Ticks;
			Pack(packList, packID);
			return packList;
		}
		/// <summary>
		/// Returns a reference string made of the class name, '#', and a number. A registered
		/// static object returns its static ID and appends nothing. An object already stamped with
		/// this packID returns its earlier Pack_Num. Otherwise a new dictionary is appended and the
		/// number from Global.AddItem is returned. For example, a static group whose ID is 42 packs
		/// as clLocationGroup#42, provided the runtime type is clLocationGroup.
		/// </summary>
		public override object Pack(List<Dictionary<string, object>> packList, long packID)
		{
			string className = GetType().Name;
			// Both conditions are needed: a nonzero ID that is not in ClassCreator.StaticObjects
			// falls through and is packed in full.
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey (Static_ObjectID))
			{
				return className + "#" + Static_ObjectID;
			}
			if (this.Pack_ID == packID)
			{
				return className + "#" + this.Pack_Num;
			}
			
			Dictionary<string, object> dict = new Dictionary<string, object>();
			int _pack_num = Global.AddItem<Dictionary<string, object>>(packList, dict);
			// Pack_ID and Pack_Num are stamped before any field is packed. A reference cycle back
			// to this object, for example through DestroyedLocation, then ends in the
			// back-reference branch instead of recursing.
			Pack_ID = packID;
			Pack_Num = _pack_num;
			
			dict["Pack_Num"] = _pack_num;
			// IDs and tag IDs are stored as strings; UnPack turns them back into numbers with
			// Convert.ToInt64.
			dict["ID"] = this.ID.ToString();
			// Name and Description are stored as their tag IDs, and only when the matching text
			// property is non-null.
			if(this.Name != null)
			{
				dict["Name"] = this.Name_TagID.ToString();
			}
			if(this.Description != null)
			{
				dict["Description"] = this.Description_TagID.ToString();
			}
			if(this.Group != null)
			{
				dict ["Group"] = this.Group.Pack(packList, packID);
			}
			// A null list writes no key at all. UnPack then leaves the field at its initializer
			// value, an empty list, rather than null.
			if(this.Biomes != null)
			{
				List<object> __Biomes = new List<object>();
				foreach(clBiomeType listItem in this.Biomes)
				{
					// Each element's Pack appends its own dictionary the first time it is seen in
					// this pass, and the returned string is what goes into the list.
					__Biomes.Add(listItem.Pack(packList, packID));
				}
				dict ["Biomes"] = __Biomes;
			}
			if(this.ProhibitedRealms != null)
			{
				List<object> __ProhibitedRealms = new List<object>();
				foreach(CreatureRealm listItem in this.ProhibitedRealms)
				{
					__ProhibitedRealms.Add(listItem.Pack(packList, packID));
				}
				dict ["ProhibitedRealms"] = __ProhibitedRealms;
			}
			// ShowOnMap and HasDiscovery are always stored, whatever their value.
			dict["ShowOnMap"] = this.ShowOnMap;
			if(this.AreaType != null)
			{
				dict ["AreaType"] = this.AreaType.Pack(packList, packID);
			}
			if(this.HexEffects != null)
			{
				List<object> __HexEffects = new List<object>();
				foreach(HexEffectType listItem in this.HexEffects)
				{
					__HexEffects.Add(listItem.Pack(packList, packID));
				}
				dict ["HexEffects"] = __HexEffects;
			}
			if(this.EncounterEntity != null)
			{
				dict ["EncounterEntity"] = this.EncounterEntity.Pack(packList, packID);
			}
			dict["HasDiscovery"] = this.HasDiscovery;
			if(this.DestroyedLocation != null)
			{
				dict ["DestroyedLocation"] = this.DestroyedLocation.Pack(packList, packID);
			}
			if(this.EngageMessage != null)
			{
				dict["EngageMessage"] = this.EngageMessage_TagID.ToString();
			}
			// Only true is stored; when the key is missing, UnPack leaves the default false.
			if(this.NeedProtection != false)
			{
				dict["NeedProtection"] = this.NeedProtection;
			}
			if(this.SpawnProtection != null)
			{
				dict ["SpawnProtection"] = this.SpawnProtection.Pack(packList, packID);
			}

			// The returned string is what the caller stores as this object's value in its own
			// dictionary.
			return className + "#" + _pack_num;
		}
		/// <summary>
		/// Treats index 0 as the root and gives each call its own objList, so instances are shared
		/// only within one unpack. A null list, an empty list, or a null first entry all return
		/// null.
		/// </summary>
		public static clLocationType UnPackObject(List<Dictionary<string, object>> packList)
		{
			if(packList != null && packList.Count > 0 && packList[0] != null)
			{
				Dictionary<int, object> objList = new Dictionary<int, object>();
				return (clLocationType)UnPack(packList, 0, objList);
			}
			return null;
		}
		/// <summary>
		/// The id is either a static object ID or a packList index: any value with bits set above
		/// the low 32 is treated as a static ID. For example, id 5 reads packList[5]. An unknown
		/// static ID returns null. An index already in objList returns that instance, and an index
		/// at or past the end of packList returns null.
		/// </summary>
		public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
		{
			if (id >> 32 != 0)
			{
				if(ClassCreator.StaticObjects.ContainsKey(id))
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int num = (int)id;
				object obj;
				if(objList.TryGetValue(num, out obj))
				{
					return obj;
				}
				if (num < packList.Count)
				{
					Dictionary<string, object> dict = packList[num];
					clLocationType target = new clLocationType();
					// The object is registered before any field is read. A reference back to this
					// index during the reads below then returns target rather than building a
					// second copy.
					objList[num] = target;
					
					if(dict.TryGetValue("Pack_Num", out obj))
					{
						// Pack_Num is restored but Pack_ID is not, so the next Pack pass writes
						// this object afresh.
						target.Pack_Num = Convert.ToInt32(obj);
					}
					if(dict.TryGetValue("ID", out obj))
					{
						// Convert.ToInt64 accepts both the string form Pack writes and a value
						// that is already numeric.
						target.ID = Convert.ToInt64(obj);
					}
					if(dict.TryGetValue("Name", out obj))
					{
						target.Name_TagID = Convert.ToInt64(obj);
					}
					if(dict.TryGetValue("Description", out obj))
					{
						target.Description_TagID = Convert.ToInt64(obj);
					}
					if(dict.TryGetValue("Group", out obj))
					{
						// ClassCreator.UnPack gets the stored reference string together with this
						// call's packList and objList, so nested objects share one instance table.
						target.Group = (clLocationGroup)ClassCreator.UnPack (obj, packList, objList);
					}
					if(dict.TryGetValue("Biomes", out obj))
					{
						// The stored value must be the List<object> that Pack built; any other
						// collection type fails the cast.
						List<object> list = (List<object>)obj;
						// The list is rebuilt with the stored length and replaces the
						// initializer's empty list.
						target.Biomes = new List<clBiomeType>(list.Count);
						foreach(object listItem in list)
						{
							target.Biomes.Add((clBiomeType)ClassCreator.UnPack (listItem, packList, objList));
						}
					}
					if(dict.TryGetValue("ProhibitedRealms", out obj))
					{
						List<object> list = (List<object>)obj;
						target.ProhibitedRealms = new List<CreatureRealm>(list.Count);
						foreach(object listItem in list)
						{
							target.ProhibitedRealms.Add((CreatureRealm)ClassCreator.UnPack (listItem, packList, objList));
						}
					}
					if(dict.TryGetValue("ShowOnMap", out obj))
					{
						// Convert.ToBoolean accepts the bool that Pack stores directly.
						target.ShowOnMap = Convert.ToBoolean(obj);
					}
					if(dict.TryGetValue("AreaType", out obj))
					{
						target.AreaType = (AreaType)ClassCreator.UnPack (obj, packList, objList);
					}
					if(dict.TryGetValue("HexEffects", out obj))
					{
						List<object> list = (List<object>)obj;
						target.HexEffects = new List<HexEffectType>(list.Count);
						foreach(object listItem in list)
						{
							target.HexEffects.Add((HexEffectType)ClassCreator.UnPack (listItem, packList, objList));
						}
					}
					if(dict.TryGetValue("EncounterEntity", out obj))
					{
						target.EncounterEntity = (EncounterEntityType)ClassCreator.UnPack (obj, packList, objList);
					}
					if(dict.TryGetValue("HasDiscovery", out obj))
					{
						target.HasDiscovery = Convert.ToBoolean(obj);
					}
					if(dict.TryGetValue("DestroyedLocation", out obj))
					{
						// A nested location unpacks through the same machinery, so a loop of
						// destroyed locations ends at the instance already in objList.
						target.DestroyedLocation = (clLocationType)ClassCreator.UnPack (obj, packList, objList);
					}
					if(dict.TryGetValue("EngageMessage", out obj))
					{
						target.EngageMessage_TagID = Convert.ToInt64(obj);
					}
					if(dict.TryGetValue("NeedProtection", out obj))
					{
						target.NeedProtection = Convert.ToBoolean(obj);
					}
					if(dict.TryGetValue("SpawnProtection", out obj))
					{
						target.SpawnProtection = (SpawnRuleList)ClassCreator.UnPack (obj, packList, objList);
					}
					return target;
				}
			}
			return null;
		}
		#endregion Pack Logic


		#region SerializeBin Logic

		/// <summary>
		/// Writes the full SerializeBin result to fileName, replacing any existing file.
		/// </summary>
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}		
		public override byte[] SerializeBin()
		{
			// A new writer per call means its saved-object set starts empty, so every non-static
			// reference in the graph is written in full once.
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}		
		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}		
		/// <summary>
		/// Writes the class name, then every field in a fixed order with no field headers. The
		/// order is: ID, Name and Description tag IDs, Group, Biomes, ProhibitedRealms, ShowOnMap,
		/// AreaType, HexEffects, EncounterEntity, HasDiscovery, DestroyedLocation, EngageMessage
		/// tag ID, NeedProtection, SpawnProtection. DeserializeBin reads the same order, so adding,
		/// removing or reordering a field here needs the same change there.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clLocationType");
			
			bw.Write(ID);
			bw.Write(Name_TagID);
			bw.Write(Description_TagID);
			// Reference encoding used for every object field. Null is written as Int32 -1, and a
			// static object as -2 followed by its Int64 static ID. Any other object is written as
			// its HashID, followed by the object itself only the first time that hash is written
			// with this writer.
			if(Group == null)
			{
				bw.Write((int)-1);
			}
			else if(Group.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Group.Static_ObjectID);
			}
			else
			{
				int hash = Group.HashID;

				bw.Write(hash);
				// AddToSaveObject runs before the nested SerializeBin. If the group leads back to
				// an object already being written, the inner reference is written as just the
				// hash.
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Group.SerializeBin(bw);
				}
			}
			
			if(Biomes == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				// The element count comes first. A null list puts -1 in the count slot, which is
				// how the reader tells null from empty.
				bw.Write(Biomes.Count);
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(Biomes[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(Biomes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Biomes[i].Static_ObjectID);
					}
					else
					{
						int hash = Biomes[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Biomes[i].SerializeBin(bw);
						}
					}
				}
			}
			
			if(ProhibitedRealms == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(ProhibitedRealms.Count);
				for(int i = 0; i < ProhibitedRealms.Count; i++)
				{
					if(ProhibitedRealms[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(ProhibitedRealms[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ProhibitedRealms[i].Static_ObjectID);
					}
					else
					{
						int hash = ProhibitedRealms[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							ProhibitedRealms[i].SerializeBin(bw);
						}
					}
				}
			}
			
			// Booleans and tag IDs sit between the references with no markers, so the reader
			// depends entirely on position.
			bw.Write(ShowOnMap);
			if(AreaType == null)
			{
				bw.Write((int)-1);
			}
			else if(AreaType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(AreaType.Static_ObjectID);
			}
			else
			{
				int hash = AreaType.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					AreaType.SerializeBin(bw);
				}
			}
			
			if(HexEffects == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(HexEffects.Count);
				for(int i = 0; i < HexEffects.Count; i++)
				{
					if(HexEffects[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(HexEffects[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(HexEffects[i].Static_ObjectID);
					}
					else
					{
						int hash = HexEffects[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							HexEffects[i].SerializeBin(bw);
						}
					}
				}
			}
			
			if(EncounterEntity == null)
			{
				bw.Write((int)-1);
			}
			else if(EncounterEntity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterEntity.Static_ObjectID);
			}
			else
			{
				int hash = EncounterEntity.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					EncounterEntity.SerializeBin(bw);
				}
			}
			// HasDiscovery follows EncounterEntity directly; moving it changes the meaning of
			// every later value in the stream.
			bw.Write(HasDiscovery);
			if(DestroyedLocation == null)
			{
				bw.Write((int)-1);
			}
			else if(DestroyedLocation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DestroyedLocation.Static_ObjectID);
			}
			else
			{
				int hash = DestroyedLocation.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					DestroyedLocation.SerializeBin(bw);
				}
			}
			
			bw.Write(EngageMessage_TagID);
			bw.Write(NeedProtection);
			if(SpawnProtection == null)
			{
				bw.Write((int)-1);
			}
			else if(SpawnProtection.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SpawnProtection.Static_ObjectID);
			}
			else
			{
				int hash = SpawnProtection.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					SpawnProtection.SerializeBin(bw);
				}
			}
		}
		/// <summary>
		/// The version-safe forms below give each field its own header. A reader with a different
		/// field set can then skip what it does not know instead of misreading everything after it.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		/// <summary>
		/// Returns the version-safe bytes without compression; SerializeBinVersionSafeZip is the
		/// compressed variant.
		/// </summary>
		public override byte[] SerializeBinVersionSafe()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
				
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
				
		/// <summary>
		/// Layout: class name, field count, then for each field the numeric-key hash, the name-key
		/// hash, an Int32 end position and the value. The count written below must equal the number
		/// of field blocks that follow, because DeserializeBinVersionSafe reads exactly that many
		/// headers. There are 15 blocks here.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int offset;
			int field_end_offset;
			// The class name comes first so that a reader holding only a reference can pick the
			// type through ClassCreator.Create before this body is read.
			bw.Write("clLocationType");
			bw.Write(15);
			bw.Write(Utils.GetHash(3854986338613201393, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Back-patching: the current position is written as a placeholder and the value
			// follows. The writer then seeks back, overwrites the placeholder with the position
			// after the value, and returns to the end. If the placeholder sits at 200 and the
			// value ends at 212, the stream holds 212 at 200, and a reader that does not know this
			// field jumps to 212.
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(ID);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// Each header pairs the numeric key with the name key, matching the two entries
			// ReadField holds for the same field.
			bw.Write(Utils.GetHash(8034326776488789977, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(Name_TagID);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			bw.Write(Utils.GetHash(1699941084605888104, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(Description_TagID);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// Nested objects inside a version-safe block are written with SerializeBinVersionSafe,
			// so they carry headers too. The end position recorded for Group covers the group's
			// whole body.
			bw.Write(Utils.GetHash(4596267904345348329, 1137503032851338127));
			bw.Write(Utils.GetHash("Group", "clLocationGroup"));
			offset = bw.Position;
			bw.Write(offset);
			if(Group == null)
			{
				bw.Write((int)-1);
			}
			else if(Group.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(Group.Static_ObjectID);
			}
			else
			{
				int hash = Group.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					Group.SerializeBinVersionSafe(bw);
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// For a list field, the end position lies after the last element. A reader that skips
			// Biomes therefore skips every nested biome written inside it.
			bw.Write(Utils.GetHash(1189659238514453499, 7963073074583192681));
			bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));
			offset = bw.Position;
			bw.Write(offset);
			if(Biomes == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(Biomes.Count);
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(Biomes[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(Biomes[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(Biomes[i].Static_ObjectID);
					}
					else
					{
						int hash = Biomes[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							Biomes[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// ProhibitedRealms is written exactly like Biomes, including -1 in the count slot for
			// a null list.
			bw.Write(Utils.GetHash(6761721383203499826, 562188601866175443));
			bw.Write(Utils.GetHash("ProhibitedRealms", "List<CreatureRealm>"));
			offset = bw.Position;
			bw.Write(offset);
			if(ProhibitedRealms == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(ProhibitedRealms.Count);
				for(int i = 0; i < ProhibitedRealms.Count; i++)
				{
					if(ProhibitedRealms[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(ProhibitedRealms[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(ProhibitedRealms[i].Static_ObjectID);
					}
					else
					{
						int hash = ProhibitedRealms[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							ProhibitedRealms[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// For a bool, the block holds one Boolean between the end position and the next
			// header.
			bw.Write(Utils.GetHash(505257067166939451, 3));
			bw.Write(Utils.GetHash("ShowOnMap", "bool"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(ShowOnMap);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// AreaType uses the single-reference form, so its block holds -1, -2 plus a static ID,
			// or a hash optionally followed by the full object.
			bw.Write(Utils.GetHash(261202296896404424, 4280562144301088211));
			bw.Write(Utils.GetHash("AreaType", "AreaType"));
			offset = bw.Position;
			bw.Write(offset);
			if(AreaType == null)
			{
				bw.Write((int)-1);
			}
			else if(AreaType.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(AreaType.Static_ObjectID);
			}
			else
			{
				int hash = AreaType.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					AreaType.SerializeBinVersionSafe(bw);
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// HexEffects is written like the other lists; a null element is written as -1 and
			// keeps its slot.
			bw.Write(Utils.GetHash(5125244333544513449, 6854622353033336959));
			bw.Write(Utils.GetHash("HexEffects", "List<HexEffectType>"));
			offset = bw.Position;
			bw.Write(offset);
			if(HexEffects == null)
			{
				bw.Write((int)-1);
			}
			else
			{
				bw.Write(HexEffects.Count);
				for(int i = 0; i < HexEffects.Count; i++)
				{
					if(HexEffects[i] == null)
					{
						bw.Write((int)-1);
					}
					else if(HexEffects[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(HexEffects[i].Static_ObjectID);
					}
					else
					{
						int hash = HexEffects[i].HashID;

						bw.Write(hash);
						if(!bw.ContainSavedObject(hash))
						{
							bw.AddToSaveObject(hash);
							HexEffects[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// EncounterEntity block: the end position lets a reader without this field jump over
			// any full entity written here.
			bw.Write(Utils.GetHash(8057717255217337004, 8034649252531944855));
			bw.Write(Utils.GetHash("EncounterEntity", "EncounterEntityType"));
			offset = bw.Position;
			bw.Write(offset);
			if(EncounterEntity == null)
			{
				bw.Write((int)-1);
			}
			else if(EncounterEntity.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(EncounterEntity.Static_ObjectID);
			}
			else
			{
				int hash = EncounterEntity.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					EncounterEntity.SerializeBinVersionSafe(bw);
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			bw.Write(Utils.GetHash(4505967087449123841, 3));
			bw.Write(Utils.GetHash("HasDiscovery", "bool"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(HasDiscovery);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// DestroyedLocation writes another instance of this class through this same method
			// when it is not static and not yet saved.
			bw.Write(Utils.GetHash(6211236369298308311, 7602695188719878047));
			bw.Write(Utils.GetHash("DestroyedLocation", "clLocationType"));
			offset = bw.Position;
			bw.Write(offset);
			if(DestroyedLocation == null)
			{
				bw.Write((int)-1);
			}
			else if(DestroyedLocation.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(DestroyedLocation.Static_ObjectID);
			}
			else
			{
				int hash = DestroyedLocation.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					DestroyedLocation.SerializeBinVersionSafe(bw);
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// EngageMessage is written as its tag ID, never as text.
			bw.Write(Utils.GetHash(5164537915694775163, 8));
			bw.Write(Utils.GetHash("EngageMessage", "long"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(EngageMessage_TagID);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			bw.Write(Utils.GetHash(1106887140383878512, 3));
			bw.Write(Utils.GetHash("NeedProtection", "bool"));
			offset = bw.Position;
			bw.Write(offset);
			bw.Write(NeedProtection);
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
			
			// Last block; after back-patching, the writer is positioned at the end of this
			// object's data.
			bw.Write(Utils.GetHash(5176462103158197986, 9137778078897018874));
			bw.Write(Utils.GetHash("SpawnProtection", "SpawnRuleList"));
			offset = bw.Position;
			bw.Write(offset);
			if(SpawnProtection == null)
			{
				bw.Write((int)-1);
			}
			else if(SpawnProtection.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(SpawnProtection.Static_ObjectID);
			}
			else
			{
				int hash = SpawnProtection.HashID;

				bw.Write(hash);
				if(!bw.ContainSavedObject(hash))
				{
					bw.AddToSaveObject(hash);
					SpawnProtection.SerializeBinVersionSafe(bw);
				}
			}
			field_end_offset = bw.Position;
			bw.Position = offset;
			bw.Write(field_end_offset);
			bw.Position = field_end_offset;
		}
		/// <summary>
		/// A missing file is ignored, and this instance keeps its current values.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Reads the whole file, decompresses it, and parses the result with the positional reader;
		/// a missing file is ignored.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeBin(byte[] data)
		{
			// Each call gets a new reader, and therefore an empty table of objects already read.
			using(GBufferReader br = new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}
		/// <summary>
		/// Reads fields in the order SerializeBin writes them, starting at ID. The class name
		/// before that must already have been consumed by whoever chose this type. References and
		/// lists use the same -1/-2/hash encoding as the ReadField handlers.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int num = 0;
			int count = 0;
			ID = br.ReadInt64();
			Name_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			
			
			// Group reference: -1 gives null, and -2 reads a static ID that resolves only if
			// registered. A hash already read reuses that instance; a new hash is followed by a
			// class name for ClassCreator.Create.
			num = br.ReadInt32();
						
			if(num == -1)
			{
				Group = null;
			}
			else if(num == -2)
			{
				long ObjectID = br.ReadInt64();
				if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				{
					Group = (clLocationGroup)ClassCreator.StaticObjects[ObjectID];
				}
				else
				{
					Group = null;
				}
			}
			else if(br.ContainReadObject(num))
			{
				Group = (clLocationGroup)br.GetReadObject(num);
			}
			else
			{
				Group = ClassCreator.Create(br.ReadString()) as clLocationGroup;
				if(Group != null)
				{
					br.AddToReadObject(num, Group);
					Group.DeserializeBinVersionSafe(br);
				}
			}
			
			
			// A count of -1 makes Biomes null, and 0 makes it an empty list.
			count = br.ReadInt32();
			if(count == -1)
			{
				Biomes = null;
			}
			else
			{
				Biomes = new List<clBiomeType>();
				for(int i = 0; i < count; i++)
				{
					num = br.ReadInt32();
						
					if(num == -1)
					{
						Biomes.Add(null);
					}
					else if(num == -2)
					{
						long ObjectID = br.ReadInt64();
						if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							Biomes.Add((clBiomeType)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							Biomes.Add(null);
						}
					}
					else if(br.ContainReadObject(num))
					{
						Biomes.Add((clBiomeType)br.GetReadObject(num));
					}
					else
					{
						clBiomeType bValue = ClassCreator.Create(br.ReadString()) as clBiomeType;
						if(bValue != null)
						{
							br.AddToReadObject(num, bValue);
							bValue.DeserializeBinVersionSafe(br);
						}
						Biomes.Add(bValue);
					}
				}
			}
			
			// ProhibitedRealms follows Biomes directly with the same count-then-references
			// encoding.
			count = br.ReadInt32();
			if(count == -1)
			{
				ProhibitedRealms = null;
			}
			else
			{
				ProhibitedRealms = new List<CreatureRealm>();
				for(int i = 0; i < count; i++)
				{
					num = br.ReadInt32();
						
					if(num == -1)
					{
						ProhibitedRealms.Add(null);
					}
					else if(num == -2)
					{
						long ObjectID = br.ReadInt64();
						if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							ProhibitedRealms.Add((CreatureRealm)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							ProhibitedRealms.Add(null);
						}
					}
					else if(br.ContainReadObject(num))
					{
						ProhibitedRealms.Add((CreatureRealm)br.GetReadObject(num));
					}
					else
					{
						CreatureRealm bValue = ClassCreator.Create(br.ReadString()) as CreatureRealm;
						if(bValue != null)
						{
							br.AddToReadObject(num, bValue);
							bValue.DeserializeBinVersionSafe(br);
						}
						ProhibitedRealms.Add(bValue);
					}
				}
			}
			
			// Plain reads like this one have no type check, so a stream from a writer with a
			// different field order shifts every later read.
			ShowOnMap = br.ReadBool();
			
			num = br.ReadInt32();
						
			if(num == -1)
			{
				AreaType = null;
			}
			else if(num == -2)
			{
				long ObjectID = br.ReadInt64();
				if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				{
					AreaType = (AreaType)ClassCreator.StaticObjects[ObjectID];
				}
				else
				{
					AreaType = null;
				}
			}
			else if(br.ContainReadObject(num))
			{
				AreaType = (AreaType)br.GetReadObject(num);
			}
			else
			{
				AreaType = ClassCreator.Create(br.ReadString()) as AreaType;
				if(AreaType != null)
				{
					br.AddToReadObject(num, AreaType);
					AreaType.DeserializeBinVersionSafe(br);
				}
			}
			
			
			// HexEffects list, read after AreaType; each element resolves like a single reference.
			count = br.ReadInt32();
			if(count == -1)
			{
				HexEffects = null;
			}
			else
			{
				HexEffects = new List<HexEffectType>();
				for(int i = 0; i < count; i++)
				{
					num = br.ReadInt32();
						
					if(num == -1)
					{
						HexEffects.Add(null);
					}
					else if(num == -2)
					{
						long ObjectID = br.ReadInt64();
						if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
						{
							HexEffects.Add((HexEffectType)ClassCreator.StaticObjects[ObjectID]);
						}
						else
						{
							HexEffects.Add(null);
						}
					}
					else if(br.ContainReadObject(num))
					{
						HexEffects.Add((HexEffectType)br.GetReadObject(num));
					}
					else
					{
						HexEffectType bValue = ClassCreator.Create(br.ReadString()) as HexEffectType;
						if(bValue != null)
						{
							br.AddToReadObject(num, bValue);
							bValue.DeserializeBinVersionSafe(br);
						}
						HexEffects.Add(bValue);
					}
				}
			}
			
			
			// EncounterEntity reference, read in the same three-way form as Group.
			num = br.ReadInt32();
						
			if(num == -1)
			{
				EncounterEntity = null;
			}
			else if(num == -2)
			{
				long ObjectID = br.ReadInt64();
				if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				{
					EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[ObjectID];
				}
				else
				{
					EncounterEntity = null;
				}
			}
			else if(br.ContainReadObject(num))
			{
				EncounterEntity = (EncounterEntityType)br.GetReadObject(num);
			}
			else
			{
				EncounterEntity = ClassCreator.Create(br.ReadString()) as EncounterEntityType;
				if(EncounterEntity != null)
				{
					br.AddToReadObject(num, EncounterEntity);
					EncounterEntity.DeserializeBinVersionSafe(br);
				}
			}
			
			// HasDiscovery sits between EncounterEntity and DestroyedLocation in the stream.
			HasDiscovery = br.ReadBool();
			
			
			// DestroyedLocation can create another clLocationType here; it is registered under its
			// hash before its body is read.
			num = br.ReadInt32();
						
			if(num == -1)
			{
				DestroyedLocation = null;
			}
			else if(num == -2)
			{
				long ObjectID = br.ReadInt64();
				if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				{
					DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[ObjectID];
				}
				else
				{
					DestroyedLocation = null;
				}
			}
			else if(br.ContainReadObject(num))
			{
				DestroyedLocation = (clLocationType)br.GetReadObject(num);
			}
			else
			{
				DestroyedLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
				if(DestroyedLocation != null)
				{
					br.AddToReadObject(num, DestroyedLocation);
					DestroyedLocation.DeserializeBinVersionSafe(br);
				}
			}
			
			// The EngageMessage tag ID and the NeedProtection flag come next, without markers.
			EngageMessage_TagID = br.ReadInt64();
			NeedProtection = br.ReadBool();
			
			// SpawnProtection is the final field; the reader is left just after its data.
			num = br.ReadInt32();
						
			if(num == -1)
			{
				SpawnProtection = null;
			}
			else if(num == -2)
			{
				long ObjectID = br.ReadInt64();
				if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
				{
					SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[ObjectID];
				}
				else
				{
					SpawnProtection = null;
				}
			}
			else if(br.ContainReadObject(num))
			{
				SpawnProtection = (SpawnRuleList)br.GetReadObject(num);
			}
			else
			{
				SpawnProtection = ClassCreator.Create(br.ReadString()) as SpawnRuleList;
				if(SpawnProtection != null)
				{
					br.AddToReadObject(num, SpawnProtection);
					SpawnProtection.DeserializeBinVersionSafe(br);
				}
			}
			
		}
		/// <summary>
		/// Expects data to begin at the ID field, not at a class name.
		/// </summary>
		public static clLocationType DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Builds a fresh instance, so OnObjectCreated fires before the fields are filled.
		/// </summary>
		public static clLocationType DeserializeObject(GBufferReader br)
		{
			clLocationType obj = new clLocationType();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count and then that many field blocks. Any exception stops the loop, is
		/// logged through Error.AddError, and turns the result into false. Fields read before the
		/// failure keep their new values, and the rest keep what they had.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
			int count = br.ReadInt32();
			for(int j = 0; j < count; j++)
			{
				DeserializeFieldVersionSafe(br);
			}
			}
			catch(Exception e)
			{
				result = false;
				Error.AddError(e.Message, "");
			}
			return result;
		}
		/// <summary>
		/// Reads one field header: numeric-key hash, name-key hash, end position. A known numeric
		/// key runs its reader; otherwise the name key is tried and one error is logged, but the
		/// field still loads. If neither key is known, a second error is logged and the reader
		/// jumps to the end position, skipping the value.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string tag_name = br.ReadString();
			int next_pos = br.ReadInt32();
			if(ReadField.ContainsKey(hashName))
			{
				ReadField[hashName](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clLocationType." + tag_name + " not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(tag_name))
				{
					ReadField[tag_name](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clLocationType." + tag_name + " not found. Goto next field.", "");
					// This is the only path that uses next_pos; known handlers leave the reader
					// wherever their own reads end.
					br.Position = next_pos;
					return;
				}
			}
		}
		/// <summary>
		/// Decompresses the file's bytes before the version-safe parse. A missing file is ignored
		/// without an error entry.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Reads uncompressed version-safe bytes from the file; nothing happens if the file does
		/// not exist.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// data must begin at the field count written after the class name, because this reads no
		/// class name.
		/// </summary>
		public static clLocationType DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// Builds a new instance and fills it with the version-safe reader. Failures are logged and
		/// not rethrown, so the caller always gets an object back.
		/// </summary>
		public static clLocationType DeserializeObjectVersionSafe(GBufferReader br)
		{
			clLocationType obj = new clLocationType();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
	
		/// <summary>
		/// Counts in pc the items SaveNode will write, so progress can be reported. Taking each
		/// MaxValue++ and each IncMax(1) as one step, it counts one step each for the opening and
		/// end items and one per scalar written. A non-null list counts three (opener, count, end)
		/// plus one per element. A reference counts one if it is static or already counted;
		/// otherwise the referenced object's own total is added. Example: a nonzero ID, both flags
		/// true, two static biomes and empty realm and effect lists give 1+1+5+3+1+3+1+1 = 16
		/// steps.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			// Zero tag IDs and false flags add nothing, matching SaveNode, which writes no item
			// for them.
			if(ID != 0)
			{
				pc.IncMax(1);
			}
			
			if(Name_TagID != 0)
			{
				pc.IncMax(1);
			}
			
			if(Description_TagID != 0)
			{
				pc.IncMax(1);
			}
			
			if(Group != null)
			{
				// Uses the type-specific static ID field and the object's GetHashCode, the same
				// tests SaveNode applies, so both walk the same objects.
				if(Group.clLocationGroup_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(Group.GetHashCode()))
				{
					// The hash is added before recursing, which keeps a cycle from counting
					// forever. A second sighting counts one step, matching the hash-only item
					// SaveNode writes.
					pc.ObjSet.Add(Group.GetHashCode());
					Group.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			
			if(Biomes != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(Biomes[i] != null)
					{
						if(Biomes[i].clBiomeType_ObjectID != 0)
						{
						pc.IncMax(1);
						}
						else if(!pc.ObjSet.Contains(Biomes[i].GetHashCode()))
						{
							pc.ObjSet.Add(Biomes[i].GetHashCode());
							Biomes[i].CalcMaxSize(pc);
						}
						else
						{
							pc.IncMax(1);
						}
					}
					else
					{
						// A null element counts one step, matching the item with Value null that
						// SaveNode writes for it.
						pc.IncMax(1);
					}
				}
				pc.IncMax(1);
			}
			
			if(ProhibitedRealms != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < ProhibitedRealms.Count; i++)
				{
					if(ProhibitedRealms[i] != null)
					{
						if(ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
						{
						pc.IncMax(1);
						}
						else if(!pc.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
						{
							pc.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
							ProhibitedRealms[i].CalcMaxSize(pc);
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
			
			if(ShowOnMap)
			{
				pc.IncMax(1);
			}
			
			if(AreaType != null)
			{
				if(AreaType.AreaType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(AreaType.GetHashCode()))
				{
					pc.ObjSet.Add(AreaType.GetHashCode());
					AreaType.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			
			if(HexEffects != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < HexEffects.Count; i++)
				{
					if(HexEffects[i] != null)
					{
						if(HexEffects[i].HexEffectType_ObjectID != 0)
						{
						pc.IncMax(1);
						}
						else if(!pc.ObjSet.Contains(HexEffects[i].GetHashCode()))
						{
							pc.ObjSet.Add(HexEffects[i].GetHashCode());
							HexEffects[i].CalcMaxSize(pc);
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
			
			if(EncounterEntity != null)
			{
				if(EncounterEntity.EncounterEntityType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(EncounterEntity.GetHashCode()))
				{
					pc.ObjSet.Add(EncounterEntity.GetHashCode());
					EncounterEntity.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			if(HasDiscovery)
			{
				pc.IncMax(1);
			}
			
			if(DestroyedLocation != null)
			{
				if(DestroyedLocation.clLocationType_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(DestroyedLocation.GetHashCode()))
				{
					pc.ObjSet.Add(DestroyedLocation.GetHashCode());
					DestroyedLocation.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			
			if(EngageMessage_TagID != 0)
			{
				pc.IncMax(1);
			}
			if(NeedProtection)
			{
				pc.IncMax(1);
			}
			
			if(SpawnProtection != null)
			{
				if(SpawnProtection.SpawnRuleList_ObjectID != 0)
				{
				pc.IncMax(1);
				}
				else if(!pc.ObjSet.Contains(SpawnProtection.GetHashCode()))
				{
					pc.ObjSet.Add(SpawnProtection.GetHashCode());
					SpawnProtection.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax(1);
				}
			}
			// Second step for the end item that Save writes after SaveNode.
			pc.MaxValue++;
		}
		/// <summary>
		/// Writes this object's fields as a flat sequence of items between the opening and end
		/// items that Save adds. Each item carries a fixed FieldID that Load switches on, so those
		/// strings must match the case labels there. Zero tag IDs, false flags and null references
		/// produce no item, and Load leaves the matching fields as they are when an item is
		/// missing.
		/// </summary>
		private void SaveNode(FileStringSaver fs)
		{

			if(ID != 0)
			{
				fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "357FA9A67F0609F1", Value = this.ID.ToString()});
			}
			if(Name_TagID != 0)
			{
				fs.Write(new FSItem('P'){Name = "Name", FieldType = "Long", FieldID = "6F7FA9A2B20607D9", Value = this.Name_TagID.ToString()});
			}
			if(Description_TagID != 0)
			{
				fs.Write(new FSItem('P'){Name = "Description", FieldType = "Long", FieldID = "17976768E706B668", Value = this.Description_TagID.ToString()});
			}
			if(Group != null)
			{
				// Three cases per reference. A static object becomes one item naming its static
				// ID. An object not yet in fs.ObjSet is written in full through its Save, with its
				// hash code as unsigned text. One already written becomes a single item carrying
				// just that hash, which Load resolves through sr.Objects.
				if(Group.clLocationGroup_ObjectID != 0)
				{
					fs.Write(new FSItem('P'){Name = "Group", ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9", StaticID = this.Group.clLocationGroup_ObjectID.ToString()});
				}
				else if(!fs.ObjSet.Contains(Group.GetHashCode()))
				{
					// The object is marked before Save runs, so a cycle through this group writes
					// a hash item instead of recursing.
					fs.ObjSet.Add(Group.GetHashCode());
					Group.Save(fs, "Group", "3FC9394E930898E9", ((uint)this.Group.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P'){Name = "Group", Hash = ((uint)this.Group.GetHashCode()).ToString(), ClassID = "0FC938FB4C08938F", FieldType = "Class", FieldID = "3FC9394E930898E9"});
				}
			}
			if(Biomes != null)
			{
				// A list is written as an opening item, a Count item, one item per element and an
				// end item. The Hash on the opener is the list object's own hash code.
				fs.Write(new FSItem('O'){Name = "Biomes", FieldID = "108284C63B6A6BFB", ListType = "List", FieldType = "Class", ClassID = "6E8284C56B024469", Hash = ((uint)((object)Biomes).GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = Biomes.Count.ToString()});
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(Biomes[i] != null)
					{
						if(Biomes[i].clBiomeType_ObjectID != 0)
						{
							// List elements omit ClassID and FieldID, so each is identified only
							// by its position and by its static ID, hash or full body.
							fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", StaticID = this.Biomes[i].clBiomeType_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(Biomes[i].GetHashCode()))
						{
							fs.ObjSet.Add(Biomes[i].GetHashCode());
							Biomes[i].Save(fs, "Biomes[" + i + "]", "", ((uint)this.Biomes[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", Hash = ((uint)this.Biomes[i].GetHashCode()).ToString()});
						}
					}
					else
					{
						// A null element still takes a slot, with Value null and no static ID or
						// hash, so Load leaves that position null.
						fs.Write(new FSItem('P'){Name = "Biomes[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "Biomes", FieldID = "108284C63B6A6BFB"});
			}
			if(ProhibitedRealms != null)
			{
				fs.Write(new FSItem('O'){Name = "ProhibitedRealms", FieldID = "5DD675C5DC01EF32", ListType = "List", FieldType = "Class", ClassID = "07CD4B8E0701C3D3", Hash = ((uint)((object)ProhibitedRealms).GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = ProhibitedRealms.Count.ToString()});
				for(int i = 0; i < ProhibitedRealms.Count; i++)
				{
					if(ProhibitedRealms[i] != null)
					{
						if(ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
						{
							fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" + i + "]", StaticID = this.ProhibitedRealms[i].CreatureRealm_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
						{
							fs.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
							ProhibitedRealms[i].Save(fs, "ProhibitedRealms[" + i + "]", "", ((uint)this.ProhibitedRealms[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" + i + "]", Hash = ((uint)this.ProhibitedRealms[i].GetHashCode()).ToString()});
						}
					}
					else
					{
						fs.Write(new FSItem('P'){Name = "ProhibitedRealms[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "ProhibitedRealms", FieldID = "5DD675C5DC01EF32"});
			}
			// Only true is written; a false ShowOnMap leaves no item.
			if(ShowOnMap)
			{
				fs.Write(new FSItem('P'){Name = "ShowOnMap", FieldType = "Bool", FieldID = "070308A028BDB93B", Value = this.ShowOnMap.ToString()});
			}
			if(AreaType != null)
			{
				if(AreaType.AreaType_ObjectID != 0)
				{
					fs.Write(new FSItem('P'){Name = "AreaType", ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "039FFA1AE906BBC8", StaticID = this.AreaType.AreaType_ObjectID.ToString()});
				}
				else if(!fs.ObjSet.Contains(AreaType.GetHashCode()))
				{
					fs.ObjSet.Add(AreaType.GetHashCode());
					AreaType.Save(fs, "AreaType", "039FFA1AE906BBC8", ((uint)this.AreaType.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P'){Name = "AreaType", Hash = ((uint)this.AreaType.GetHashCode()).ToString(), ClassID = "3B679C97420CFDD3", FieldType = "Class", FieldID = "039FFA1AE906BBC8"});
				}
			}
			if(HexEffects != null)
			{
				fs.Write(new FSItem('O'){Name = "HexEffects", FieldID = "4720869110011FA9", ListType = "List", FieldType = "Class", ClassID = "5F2082B67601187F", Hash = ((uint)((object)HexEffects).GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = HexEffects.Count.ToString()});
				for(int i = 0; i < HexEffects.Count; i++)
				{
					if(HexEffects[i] != null)
					{
						if(HexEffects[i].HexEffectType_ObjectID != 0)
						{
							fs.Write(new FSItem('P'){Name = "HexEffects[" + i + "]", StaticID = this.HexEffects[i].HexEffectType_ObjectID.ToString()});
						}
						else if(!fs.ObjSet.Contains(HexEffects[i].GetHashCode()))
						{
							fs.ObjSet.Add(HexEffects[i].GetHashCode());
							HexEffects[i].Save(fs, "HexEffects[" + i + "]", "", ((uint)this.HexEffects[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P'){Name = "HexEffects[" + i + "]", Hash = ((uint)this.HexEffects[i].GetHashCode()).ToString()});
						}
					}
					else
					{
						fs.Write(new FSItem('P'){Name = "HexEffects[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "HexEffects", FieldID = "4720869110011FA9"});
			}
			if(EncounterEntity != null)
			{
				if(EncounterEntity.EncounterEntityType_ObjectID != 0)
				{
					fs.Write(new FSItem('P'){Name = "EncounterEntity", ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "6FD2C326E9C3D2AC", StaticID = this.EncounterEntity.EncounterEntityType_ObjectID.ToString()});
				}
				else if(!fs.ObjSet.Contains(EncounterEntity.GetHashCode()))
				{
					fs.ObjSet.Add(EncounterEntity.GetHashCode());
					EncounterEntity.Save(fs, "EncounterEntity", "6FD2C326E9C3D2AC", ((uint)this.EncounterEntity.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P'){Name = "EncounterEntity", Hash = ((uint)this.EncounterEntity.GetHashCode()).ToString(), ClassID = "6F80CEED00063D97", FieldType = "Class", FieldID = "6FD2C326E9C3D2AC"});
				}
			}
			if(HasDiscovery)
			{
				fs.Write(new FSItem('P'){Name = "HasDiscovery", FieldType = "Bool", FieldID = "3E8869314101AC01", Value = this.HasDiscovery.ToString()});
			}
			if(DestroyedLocation != null)
			{
				// Another location written by this same path; its full form recurses into SaveNode
				// of that instance.
				if(DestroyedLocation.clLocationType_ObjectID != 0)
				{
					fs.Write(new FSItem('P'){Name = "DestroyedLocation", ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5632BE91C0033CD7", StaticID = this.DestroyedLocation.clLocationType_ObjectID.ToString()});
				}
				else if(!fs.ObjSet.Contains(DestroyedLocation.GetHashCode()))
				{
					fs.ObjSet.Add(DestroyedLocation.GetHashCode());
					DestroyedLocation.Save(fs, "DestroyedLocation", "5632BE91C0033CD7", ((uint)this.DestroyedLocation.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P'){Name = "DestroyedLocation", Hash = ((uint)this.DestroyedLocation.GetHashCode()).ToString(), ClassID = "698232FE4B383F9F", FieldType = "Class", FieldID = "5632BE91C0033CD7"});
				}
			}
			// The tag ID is written only when nonzero, as with Name and Description.
			if(EngageMessage_TagID != 0)
			{
				fs.Write(new FSItem('P'){Name = "EngageMessage", FieldType = "Long", FieldID = "47AC1FDF1605FB7B", Value = this.EngageMessage_TagID.ToString()});
			}
			if(NeedProtection)
			{
				fs.Write(new FSItem('P'){Name = "NeedProtection", FieldType = "Bool", FieldID = "0F5C73FD59076D70", Value = this.NeedProtection.ToString()});
			}
			if(SpawnProtection != null)
			{
				if(SpawnProtection.SpawnRuleList_ObjectID != 0)
				{
					fs.Write(new FSItem('P'){Name = "SpawnProtection", ClassID = "7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "47D67CDB54040EE2", StaticID = this.SpawnProtection.SpawnRuleList_ObjectID.ToString()});
				}
				else if(!fs.ObjSet.Contains(SpawnProtection.GetHashCode()))
				{
					fs.ObjSet.Add(SpawnProtection.GetHashCode());
					SpawnProtection.Save(fs, "SpawnProtection", "47D67CDB54040EE2", ((uint)this.SpawnProtection.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P'){Name = "SpawnProtection", Hash = ((uint)this.SpawnProtection.GetHashCode()).ToString(), ClassID = "7ECFE8BFAD0217FA", FieldType = "Class", FieldID = "47D67CDB54040EE2"});
				}
			}
		}
		/// <summary>
		/// Sizes progress first when a ProgressCalc is given, then builds the whole item stream in
		/// memory and writes it to fileName in one call. The root is written under the name
		/// clLocationType with the same class ID used for DestroyedLocation items.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			byte[] bRes;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clLocationType", "698232FE4B383F9F", ((uint)GetHashCode()).ToString(), "");
				bRes = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bRes);
		}
		/// <summary>
		/// Same content as Save, but fileName is handed to the FileStringSaver instead of this
		/// method writing the bytes itself.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clLocationType", "698232FE4B383F9F", ((uint)GetHashCode()).ToString(), "");
			}
		}
		/// <summary>
		/// Wraps SaveNode in an opening item and an end item named objName. A non-empty objID marks
		/// the opener as a class-typed field with that field ID. An empty objID, as used for list
		/// elements, writes a bare opener with just the name, key and hash.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if(objID != "")
			{
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "698232FE4B383F9F", FieldID = objID, KeyValue = key, Hash = objHash});
			}
			else
			{
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			}
			SaveNode(fs);
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}
		/// <summary>
		/// A missing file is skipped; otherwise the whole file is read into memory for the loader.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(FileStringLoader sr = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
				{
					Load(sr);
				}
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(System.IO.File.Exists(fileName))
			{
				using(FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}
		/// <summary>
		/// Reads items until this object's end item or the end of the stream, dispatching each on
		/// FieldID. Unknown IDs fall through the switch and are ignored. A known ID whose type or
		/// class ID differs from what this code expects is skipped by reading ahead to the item
		/// that ends that field.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item = sr.Read();
				if(item.Mode == 'E') return;
				switch(item.FieldID)
				{
				case "357FA9A67F0609F1":
						item = item;
						if(item.FieldType == "Long")
						{
							// A stray end item for this field ends the case without changing ID.
							if(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
							ID = item.AsLong();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "357FA9A67F0609F1"))
						{
							// Skip loop for a field stored with a different type: it reads until
							// the end item carrying this FieldID, or until the end of the stream.
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "357FA9A67F0609F1") break;
							}while(!sr.EndFile);
						}
					break;
				case "6F7FA9A2B20607D9":
						item = item;
						if(item.FieldType == "Long")
						{
							if(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
							Name_TagID = item.AsLong();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6F7FA9A2B20607D9"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "6F7FA9A2B20607D9") break;
							}while(!sr.EndFile);
						}
					break;
				case "17976768E706B668":
						item = item;
						if(item.FieldType == "Long")
						{
							if(item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
							// The tag ID is parsed from the item's text by AsLong.
							Description_TagID = item.AsLong();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "17976768E706B668"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "17976768E706B668") break;
							}while(!sr.EndFile);
						}
					break;
				case "3FC9394E930898E9":
						item = item;
						if(item.FieldType == "Class" && item.ClassID == "0FC938FB4C08938F")
						{
							if(item.Mode == 'E' && item.FieldID == "3FC9394E930898E9") break;
							long __UID = 0;
							uint __Hash = 0;
							clLocationGroup __value = null;
							
							// Resolution order: a static ID found in ClassCreator.StaticObjects
							// wins, then a hash already seen by this loader. Only an opening item
							// builds a new object. A plain property item whose hash is unknown
							// leaves Group null.
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out __UID);
							}
							
							if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
							{
								__value = (clLocationGroup)ClassCreator.StaticObjects[__UID];
							}
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out __Hash);
								}
								if(__Hash != 0 && sr.Exists(__Hash))
								{
									__value = (clLocationGroup)sr.Objects[__Hash];
								}
								else if(item.Mode != 'P')
								{
									__value = new clLocationGroup();
									// The object is registered under its hash before its fields
									// load, so a back-reference to it inside its own data resolves
									// to this instance.
									if(__Hash != 0) sr.Objects[__Hash] = __value;
									__value.Load(sr);
								}
							}
							Group = __value;
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "3FC9394E930898E9"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "3FC9394E930898E9") break;
							}while(!sr.EndFile);
						}
					break;
				case "108284C63B6A6BFB":
						item = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "6E8284C56B024469")
						{
							// The item after the list opener is the Count item. A Value that does
							// not parse gives 0, and so an empty list.
							item = sr.Read();
							int num;
							int.TryParse(item.Value, out num);
							// Pre-filled with num nulls so that elements can be assigned by index,
							// and slots that fail to resolve stay null.
							Biomes = new List<clBiomeType>(new clBiomeType[num]);
							for(int i = 0; i < num; i++)
							{
								item = sr.Read();
								// An early end item stops the loop with fewer elements read; the
								// remaining slots stay null.
								if(item.Mode == 'E' && item.FieldID == "108284C63B6A6BFB") break;
								
								{
									long __UID = 0;
									uint __Hash = 0;
									clBiomeType __value = null;
									
									if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									{
										long.TryParse(item.StaticID, out __UID);
									}
									
									if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
									{
										__value = (clBiomeType)ClassCreator.StaticObjects[__UID];
									}
									else
									{
										if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										{
											uint.TryParse(item.Hash, out __Hash);
										}
										if(__Hash != 0 && sr.Exists(__Hash))
										{
											__value = (clBiomeType)sr.Objects[__Hash];
										}
										else if(item.Mode != 'P')
										{
											__value = new clBiomeType();
											if(__Hash != 0) sr.Objects[__Hash] = __value;
											__value.Load(sr);
										}
									}
									Biomes[i] = __value;
								}
							}
						}
						// After the elements, reads forward to this list's end item unless the
						// last item read already was it. This also skips the whole list when the
						// opener's type does not match.
						if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "108284C63B6A6BFB"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "108284C63B6A6BFB") break;
							}while(!sr.EndFile);
						}
					break;
				case "5DD675C5DC01EF32":
						item = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "07CD4B8E0701C3D3")
						{
							item = sr.Read();
							int num;
							int.TryParse(item.Value, out num);
							ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[num]);
							for(int i = 0; i < num; i++)
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "5DD675C5DC01EF32") break;
								
								{
									long __UID = 0;
									uint __Hash = 0;
									CreatureRealm __value = null;
									
									if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									{
										long.TryParse(item.StaticID, out __UID);
									}
									
									if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
									{
										__value = (CreatureRealm)ClassCreator.StaticObjects[__UID];
									}
									else
									{
										if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										{
											uint.TryParse(item.Hash, out __Hash);
										}
										if(__Hash != 0 && sr.Exists(__Hash))
										{
											__value = (CreatureRealm)sr.Objects[__Hash];
										}
										else if(item.Mode != 'P')
										{
											__value = new CreatureRealm();
											if(__Hash != 0) sr.Objects[__Hash] = __value;
											__value.Load(sr);
										}
									}
									// A realm written in full is loaded by its own Load, which
									// stops at that realm's end item, so the element loop
									// continues from there.
									ProhibitedRealms[i] = __value;
								}
							}
						}
						if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5DD675C5DC01EF32"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "5DD675C5DC01EF32") break;
							}while(!sr.EndFile);
						}
					break;
				case "070308A028BDB93B":
						item = item;
						if(item.FieldType == "Bool")
						{
							if(item.Mode == 'E' && item.FieldID == "070308A028BDB93B") break;
							// AsBool converts the stored text; SaveNode writes this item only when
							// the value is true.
							ShowOnMap = item.AsBool();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "070308A028BDB93B"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "070308A028BDB93B") break;
							}while(!sr.EndFile);
						}
					break;
				case "039FFA1AE906BBC8":
						item = item;
						if(item.FieldType == "Class" && item.ClassID == "3B679C97420CFDD3")
						{
							if(item.Mode == 'E' && item.FieldID == "039FFA1AE906BBC8") break;
							long __UID = 0;
							uint __Hash = 0;
							AreaType __value = null;
							
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out __UID);
							}
							
							if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
							{
								__value = (AreaType)ClassCreator.StaticObjects[__UID];
							}
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out __Hash);
								}
								if(__Hash != 0 && sr.Exists(__Hash))
								{
									__value = (AreaType)sr.Objects[__Hash];
								}
								else if(item.Mode != 'P')
								{
									// A new AreaType is created only for an opening item; its Load
									// consumes items up to its own end item.
									__value = new AreaType();
									if(__Hash != 0) sr.Objects[__Hash] = __value;
									__value.Load(sr);
								}
							}
							AreaType = __value;
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "039FFA1AE906BBC8"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "039FFA1AE906BBC8") break;
							}while(!sr.EndFile);
						}
					break;
				case "4720869110011FA9":
						item = item;
						if(item.ListType == "List" && item.FieldType == "Class" && item.ClassID == "5F2082B67601187F")
						{
							item = sr.Read();
							int num;
							int.TryParse(item.Value, out num);
							HexEffects = new List<HexEffectType>(new HexEffectType[num]);
							for(int i = 0; i < num; i++)
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "4720869110011FA9") break;
								
								{
									long __UID = 0;
									uint __Hash = 0;
									HexEffectType __value = null;
									
									if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
									{
										long.TryParse(item.StaticID, out __UID);
									}
									
									if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
									{
										__value = (HexEffectType)ClassCreator.StaticObjects[__UID];
									}
									else
									{
										if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
										{
											uint.TryParse(item.Hash, out __Hash);
										}
										if(__Hash != 0 && sr.Exists(__Hash))
										{
											__value = (HexEffectType)sr.Objects[__Hash];
										}
										else if(item.Mode != 'P')
										{
											__value = new HexEffectType();
											if(__Hash != 0) sr.Objects[__Hash] = __value;
											__value.Load(sr);
										}
									}
									// The slot is overwritten even when resolution failed, leaving
									// null for an unknown static ID or hash.
									HexEffects[i] = __value;
								}
							}
						}
						if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "4720869110011FA9"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "4720869110011FA9") break;
							}while(!sr.EndFile);
						}
					break;
				case "6FD2C326E9C3D2AC":
						item = item;
						if(item.FieldType == "Class" && item.ClassID == "6F80CEED00063D97")
						{
							if(item.Mode == 'E' && item.FieldID == "6FD2C326E9C3D2AC") break;
							long __UID = 0;
							uint __Hash = 0;
							EncounterEntityType __value = null;
							
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out __UID);
							}
							
							if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
							{
								__value = (EncounterEntityType)ClassCreator.StaticObjects[__UID];
							}
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out __Hash);
								}
								if(__Hash != 0 && sr.Exists(__Hash))
								{
									__value = (EncounterEntityType)sr.Objects[__Hash];
								}
								else if(item.Mode != 'P')
								{
									__value = new EncounterEntityType();
									if(__Hash != 0) sr.Objects[__Hash] = __value;
									__value.Load(sr);
								}
							}
							EncounterEntity = __value;
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "6FD2C326E9C3D2AC"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "6FD2C326E9C3D2AC") break;
							}while(!sr.EndFile);
						}
					break;
				case "3E8869314101AC01":
						item = item;
						if(item.FieldType == "Bool")
						{
							if(item.Mode == 'E' && item.FieldID == "3E8869314101AC01") break;
							HasDiscovery = item.AsBool();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "3E8869314101AC01"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "3E8869314101AC01") break;
							}while(!sr.EndFile);
						}
					break;
				case "5632BE91C0033CD7":
						item = item;
						if(item.FieldType == "Class" && item.ClassID == "698232FE4B383F9F")
						{
							if(item.Mode == 'E' && item.FieldID == "5632BE91C0033CD7") break;
							long __UID = 0;
							uint __Hash = 0;
							clLocationType __value = null;
							
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out __UID);
							}
							
							if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
							{
								__value = (clLocationType)ClassCreator.StaticObjects[__UID];
							}
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out __Hash);
								}
								if(__Hash != 0 && sr.Exists(__Hash))
								{
									__value = (clLocationType)sr.Objects[__Hash];
								}
								else if(item.Mode != 'P')
								{
									// A nested location is loaded by this same Load method, which
									// returns at its own end item, so the outer loop continues
									// with the next field of this object.
									__value = new clLocationType();
									if(__Hash != 0) sr.Objects[__Hash] = __value;
									__value.Load(sr);
								}
							}
							DestroyedLocation = __value;
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5632BE91C0033CD7"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "5632BE91C0033CD7") break;
							}while(!sr.EndFile);
						}
					break;
				case "47AC1FDF1605FB7B":
						item = item;
						if(item.FieldType == "Long")
						{
							if(item.Mode == 'E' && item.FieldID == "47AC1FDF1605FB7B") break;
							EngageMessage_TagID = item.AsLong();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "47AC1FDF1605FB7B"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "47AC1FDF1605FB7B") break;
							}while(!sr.EndFile);
						}
					break;
				case "0F5C73FD59076D70":
						item = item;
						if(item.FieldType == "Bool")
						{
							if(item.Mode == 'E' && item.FieldID == "0F5C73FD59076D70") break;
							// Only true is ever saved, so in practice this reads true when the
							// item is present.
							NeedProtection = item.AsBool();
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "0F5C73FD59076D70"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "0F5C73FD59076D70") break;
							}while(!sr.EndFile);
						}
					break;
				case "47D67CDB54040EE2":
						item = item;
						if(item.FieldType == "Class" && item.ClassID == "7ECFE8BFAD0217FA")
						{
							if(item.Mode == 'E' && item.FieldID == "47D67CDB54040EE2") break;
							long __UID = 0;
							uint __Hash = 0;
							SpawnRuleList __value = null;
							
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID != "0")
							{
								long.TryParse(item.StaticID, out __UID);
							}
							
							if(__UID != 0 && ClassCreator.StaticObjects.ContainsKey(__UID))
							{
								__value = (SpawnRuleList)ClassCreator.StaticObjects[__UID];
							}
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash != "0")
								{
									uint.TryParse(item.Hash, out __Hash);
								}
								if(__Hash != 0 && sr.Exists(__Hash))
								{
									__value = (SpawnRuleList)sr.Objects[__Hash];
								}
								else if(item.Mode != 'P')
								{
									// Built and registered the same way as the other class-typed
									// fields; its Load consumes the nested items.
									__value = new SpawnRuleList();
									if(__Hash != 0) sr.Objects[__Hash] = __value;
									__value.Load(sr);
								}
							}
							SpawnProtection = __value;
						}
						else if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "47D67CDB54040EE2"))
						{
							do
							{
								item = sr.Read();
								if(item.Mode == 'E' && item.FieldID == "47D67CDB54040EE2") break;
							}while(!sr.EndFile);
						}
					break;
				}
			}
		}
		/// <summary>
		/// Parses data, finds the root object named clLocationType, and overlays it through
		/// LoadMod(ReadItem) only when it has fields. The parsed root is freed in finally whether
		/// or not the overlay throws, and any exception is passed on.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var obj = sr.RootObject.ReadObject("clLocationType");
					try
					{
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							this.LoadMod(obj);
						}
					}
					catch(Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Applies a partial overlay: each field changes only when its key is present, so absent
		/// keys keep their current values. Single references take a ValueID that is looked up in
		/// ClassCreator.AllStaticObjects. A zero or unknown ValueID leaves the reference as it was.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null) return;
			long ValueID;
			ReadItem f;
			ReadItem el;
			// Scalars are overwritten directly from the overlay when their key exists.
			if(sr.Exists("ID")) this.ID = sr.ReadInt64("ID");
			if(sr.Exists("Name")) this.Name_TagID = sr.ReadInt64("Name");
			if(sr.Exists("Description")) this.Description_TagID = sr.ReadInt64("Description");
			if(sr.Exists("Group"))
			{
				f = sr.ReadObject("Group");
				if(f != null)
				{
					if(f.Exists("ValueID"))
					{
						ValueID = f.ReadInt64("ValueID");
						if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.Group = (clLocationGroup)ClassCreator.AllStaticObjects[ValueID];
					}
					else
					{
						this.Group.LoadMod(sr);
					}
				}
			}
			// List overlays work by static ID: each entry's StaticObjectID is compared with the
			// Static_ObjectID of the elements already in Biomes. A match is updated in place. An
			// entry with no match becomes a new clBiomeType, appended and registered in both
			// ClassCreator tables under that ID. Entries without a nonzero StaticObjectID are
			// ignored, so elements can be added or changed here but never removed.
			el = sr.ReadObject("Biomes");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						clBiomeType fValue = null;
						foreach(var valueItem in this.Biomes)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.LoadMod(listItem.Value);
						}
						else if(sr.Exists("Biomes"))
						{
							fValue = new clBiomeType();
							fValue.LoadMod(listItem.Value);
							this.Biomes.Add(fValue);
							if(listItem.Value.Exists("StaticObjectID"))
							{
								fValue.clBiomeType_ObjectID = listItem.Value.ReadInt64("StaticObjectID");
								// Registering in StaticObjects makes later references to this ID,
								// from this object or others, resolve to the new biome.
								ClassCreator.StaticObjects[fValue.clBiomeType_ObjectID] = fValue;
								ClassCreator.AllStaticObjects[fValue.clBiomeType_ObjectID] = fValue;
							}
						}
					}
				}
			}
			// ProhibitedRealms is overlaid with the same match-or-append rule as Biomes.
			el = sr.ReadObject("ProhibitedRealms");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						CreatureRealm fValue = null;
						foreach(var valueItem in this.ProhibitedRealms)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.LoadMod(listItem.Value);
						}
						else if(sr.Exists("ProhibitedRealms"))
						{
							fValue = new CreatureRealm();
							fValue.LoadMod(listItem.Value);
							this.ProhibitedRealms.Add(fValue);
							if(listItem.Value.Exists("StaticObjectID"))
							{
								fValue.CreatureRealm_ObjectID = listItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[fValue.CreatureRealm_ObjectID] = fValue;
								ClassCreator.AllStaticObjects[fValue.CreatureRealm_ObjectID] = fValue;
							}
						}
					}
				}
			}
			if(sr.Exists("ShowOnMap")) this.ShowOnMap = sr.ReadBoolean("ShowOnMap");
			if(sr.Exists("AreaType"))
			{
				f = sr.ReadObject("AreaType");
				if(f != null)
				{
					if(f.Exists("ValueID"))
					{
						ValueID = f.ReadInt64("ValueID");
						if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.AreaType = (AreaType)ClassCreator.AllStaticObjects[ValueID];
					}
					else
					{
						this.AreaType.LoadMod(sr);
					}
				}
			}
			// HexEffects is overlaid by static ID as well; a new effect is appended and registered
			// in both tables.
			el = sr.ReadObject("HexEffects");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						HexEffectType fValue = null;
						foreach(var valueItem in this.HexEffects)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.LoadMod(listItem.Value);
						}
						else if(sr.Exists("HexEffects"))
						{
							fValue = new HexEffectType();
							fValue.LoadMod(listItem.Value);
							this.HexEffects.Add(fValue);
							if(listItem.Value.Exists("StaticObjectID"))
							{
								fValue.HexEffectType_ObjectID = listItem.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[fValue.HexEffectType_ObjectID] = fValue;
								ClassCreator.AllStaticObjects[fValue.HexEffectType_ObjectID] = fValue;
							}
						}
					}
				}
			}
			if(sr.Exists("EncounterEntity"))
			{
				f = sr.ReadObject("EncounterEntity");
				if(f != null)
				{
					if(f.Exists("ValueID"))
					{
						ValueID = f.ReadInt64("ValueID");
						if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[ValueID];
					}
					else
					{
						this.EncounterEntity.LoadMod(sr);
					}
				}
			}
			if(sr.Exists("HasDiscovery")) this.HasDiscovery = sr.ReadBoolean("HasDiscovery");
			if(sr.Exists("DestroyedLocation"))
			{
				f = sr.ReadObject("DestroyedLocation");
				if(f != null)
				{
					if(f.Exists("ValueID"))
					{
						ValueID = f.ReadInt64("ValueID");
						if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[ValueID];
					}
					else
					{
						this.DestroyedLocation.LoadMod(sr);
					}
				}
			}
			if(sr.Exists("EngageMessage")) this.EngageMessage_TagID = sr.ReadInt64("EngageMessage");
			if(sr.Exists("NeedProtection")) this.NeedProtection = sr.ReadBoolean("NeedProtection");
			if(sr.Exists("SpawnProtection"))
			{
				f = sr.ReadObject("SpawnProtection");
				if(f != null)
				{
					if(f.Exists("ValueID"))
					{
						ValueID = f.ReadInt64("ValueID");
						if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[ValueID];
					}
					else
					{
						this.SpawnProtection.LoadMod(sr);
					}
				}
			}
		}

		/// <summary>
		/// Same parse-and-free wrapper as LoadMod(string), delegating to InitMod(ReadItem).
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var obj = sr.RootObject.ReadObject("clLocationType");
					try
					{
						if(obj != null && obj.Fields != null && obj.Fields.Count > 0)
						{
							this.InitMod(obj);
						}
					}
					catch(Exception e)
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Reference-only counterpart of LoadMod. It re-points single references whose ValueID
		/// names a known static object, and passes list entries to InitMod on existing elements
		/// with a matching static ID. It changes no scalar field, creates no element, and adds
		/// nothing to the ClassCreator tables.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null) return;
			long ValueID;
			ReadItem f;
			ReadItem el;
			if(sr.Exists("Group"))
			{
				f = sr.ReadObject("Group");
				if(f != null && f.Exists("ValueID"))
				{
					ValueID = f.ReadInt64("ValueID");
					if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.Group = (clLocationGroup)ClassCreator.AllStaticObjects[ValueID];
				}
			}
			// List entries whose static ID matches no current element are ignored here, unlike
			// LoadMod, which would append them.
			el = sr.ReadObject("Biomes");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						clBiomeType fValue = null;
						foreach(var valueItem in this.Biomes)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.InitMod(listItem.Value);
						}
					}
				}
			}
			el = sr.ReadObject("ProhibitedRealms");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						CreatureRealm fValue = null;
						foreach(var valueItem in this.ProhibitedRealms)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.InitMod(listItem.Value);
						}
					}
				}
			}
			if(sr.Exists("AreaType"))
			{
				f = sr.ReadObject("AreaType");
				if(f != null && f.Exists("ValueID"))
				{
					ValueID = f.ReadInt64("ValueID");
					if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.AreaType = (AreaType)ClassCreator.AllStaticObjects[ValueID];
				}
			}
			el = sr.ReadObject("HexEffects");
			if(el != null)
			{
				foreach(var listItem in el.Fields)
				{
					long ObjID = 0;
					if(listItem.Value.Exists("StaticObjectID"))
					{
						ObjID = listItem.Value.ReadInt64("StaticObjectID");
					}
					if(ObjID != 0)
					{
						HexEffectType fValue = null;
						foreach(var valueItem in this.HexEffects)
						{
							if(valueItem.Static_ObjectID == ObjID)
							{
								fValue = valueItem;
								break;
							}
						}
						if(fValue != null)
						{
							fValue.InitMod(listItem.Value);
						}
					}
				}
			}
			if(sr.Exists("EncounterEntity"))
			{
				f = sr.ReadObject("EncounterEntity");
				if(f != null && f.Exists("ValueID"))
				{
					ValueID = f.ReadInt64("ValueID");
					if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.EncounterEntity = (EncounterEntityType)ClassCreator.AllStaticObjects[ValueID];
				}
			}
			if(sr.Exists("DestroyedLocation"))
			{
				f = sr.ReadObject("DestroyedLocation");
				if(f != null && f.Exists("ValueID"))
				{
					ValueID = f.ReadInt64("ValueID");
					if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.DestroyedLocation = (clLocationType)ClassCreator.AllStaticObjects[ValueID];
				}
			}
			if(sr.Exists("SpawnProtection"))
			{
				f = sr.ReadObject("SpawnProtection");
				if(f != null && f.Exists("ValueID"))
				{
					ValueID = f.ReadInt64("ValueID");
					if(ValueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(ValueID)) this.SpawnProtection = (SpawnRuleList)ClassCreator.AllStaticObjects[ValueID];
				}
			}
		}
		/// <summary>
		/// An empty tag_name defaults to clLocationType. The text comes from a fresh writer, so its
		/// set of written objects starts empty.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clLocationType";
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a named object holding a ClassID field, which Deserialize checks before reading
		/// anything else, then the fields under fixed key names. References are written as
		/// Field.ObjectID for static objects, or as Field.Hash with the object's hash code. The
		/// first time that hash appears, the nested object follows under the field name.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clLocationType";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7602695188719878047L);
			sw.WriteField("ID", this.ID);
			sw.WriteField("Name", this.Name_TagID);
			sw.WriteField("Description", this.Description_TagID);
			if(this.Group != null)
			{
				if(this.Group.clLocationGroup_ObjectID != 0)
				{
					sw.WriteField("Group.ObjectID", this.Group.clLocationGroup_ObjectID);
				}
				else
				{
					// The hash key is written even when the object body is not, so a later
					// reference can be matched to the body written earlier.
					sw.WriteField("Group.Hash", this.Group.GetHashCode());
					if(!sw.ObjSet.Contains(Group.GetHashCode()))
					{
						this.Group.Serialize(sw, "Group");
						sw.ObjSet.Add(Group.GetHashCode());
					}
				}
			}
			if(this.Biomes != null)
			{
				sw.WriteObject("Biomes");
				sw.WriteField("Count", this.Biomes.Count);
				// A null element writes no key. Deserialize sizes the list from Count with nulls,
				// so that index comes back null in its original position.
				for(int i = 0; i < Biomes.Count; i++)
				{
					if(this.Biomes[i] != null)
					{
						if(this.Biomes[i].clBiomeType_ObjectID != 0)
						{
							sw.WriteField("Biomes[" + i + "].ObjectID", this.Biomes[i].clBiomeType_ObjectID);
						}
						else
						{
							sw.WriteField("Biomes[" + i + "].Hash", this.Biomes[i].GetHashCode());
							if(!sw.ObjSet.Contains(Biomes[i].GetHashCode()))
							{
								this.Biomes[i].Serialize(sw, "Biomes[" + i + "]");
								sw.ObjSet.Add(Biomes[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Biomes");
			}
			if(this.ProhibitedRealms != null)
			{
				sw.WriteObject("ProhibitedRealms");
				sw.WriteField("Count", this.ProhibitedRealms.Count);
				for(int i = 0; i < ProhibitedRealms.Count; i++)
				{
					if(this.ProhibitedRealms[i] != null)
					{
						if(this.ProhibitedRealms[i].CreatureRealm_ObjectID != 0)
						{
							sw.WriteField("ProhibitedRealms[" + i + "].ObjectID", this.ProhibitedRealms[i].CreatureRealm_ObjectID);
						}
						else
						{
							sw.WriteField("ProhibitedRealms[" + i + "].Hash", this.ProhibitedRealms[i].GetHashCode());
							if(!sw.ObjSet.Contains(ProhibitedRealms[i].GetHashCode()))
							{
								this.ProhibitedRealms[i].Serialize(sw, "ProhibitedRealms[" + i + "]");
								sw.ObjSet.Add(ProhibitedRealms[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ProhibitedRealms");
			}
			// Bool fields are always written here, whatever their value.
			sw.WriteField("ShowOnMap", this.ShowOnMap, false);
			if(this.AreaType != null)
			{
				if(this.AreaType.AreaType_ObjectID != 0)
				{
					sw.WriteField("AreaType.ObjectID", this.AreaType.AreaType_ObjectID);
				}
				else
				{
					sw.WriteField("AreaType.Hash", this.AreaType.GetHashCode());
					if(!sw.ObjSet.Contains(AreaType.GetHashCode()))
					{
						this.AreaType.Serialize(sw, "AreaType");
						sw.ObjSet.Add(AreaType.GetHashCode());
					}
				}
			}
			if(this.HexEffects != null)
			{
				sw.WriteObject("HexEffects");
				sw.WriteField("Count", this.HexEffects.Count);
				for(int i = 0; i < HexEffects.Count; i++)
				{
					if(this.HexEffects[i] != null)
					{
						if(this.HexEffects[i].HexEffectType_ObjectID != 0)
						{
							sw.WriteField("HexEffects[" + i + "].ObjectID", this.HexEffects[i].HexEffectType_ObjectID);
						}
						else
						{
							sw.WriteField("HexEffects[" + i + "].Hash", this.HexEffects[i].GetHashCode());
							if(!sw.ObjSet.Contains(HexEffects[i].GetHashCode()))
							{
								this.HexEffects[i].Serialize(sw, "HexEffects[" + i + "]");
								sw.ObjSet.Add(HexEffects[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("HexEffects");
			}
			if(this.EncounterEntity != null)
			{
				if(this.EncounterEntity.EncounterEntityType_ObjectID != 0)
				{
					sw.WriteField("EncounterEntity.ObjectID", this.EncounterEntity.EncounterEntityType_ObjectID);
				}
				else
				{
					sw.WriteField("EncounterEntity.Hash", this.EncounterEntity.GetHashCode());
					if(!sw.ObjSet.Contains(EncounterEntity.GetHashCode()))
					{
						this.EncounterEntity.Serialize(sw, "EncounterEntity");
						sw.ObjSet.Add(EncounterEntity.GetHashCode());
					}
				}
			}
			sw.WriteField("HasDiscovery", this.HasDiscovery, false);
			if(this.DestroyedLocation != null)
			{
				if(this.DestroyedLocation.clLocationType_ObjectID != 0)
				{
					sw.WriteField("DestroyedLocation.ObjectID", this.DestroyedLocation.clLocationType_ObjectID);
				}
				else
				{
					sw.WriteField("DestroyedLocation.Hash", this.DestroyedLocation.GetHashCode());
					if(!sw.ObjSet.Contains(DestroyedLocation.GetHashCode()))
					{
						this.DestroyedLocation.Serialize(sw, "DestroyedLocation");
						sw.ObjSet.Add(DestroyedLocation.GetHashCode());
					}
				}
			}
			// EngageMessage is written as its tag ID, never as text.
			sw.WriteField("EngageMessage", this.EngageMessage_TagID);
			sw.WriteField("NeedProtection", this.NeedProtection, false);
			if(this.SpawnProtection != null)
			{
				if(this.SpawnProtection.SpawnRuleList_ObjectID != 0)
				{
					sw.WriteField("SpawnProtection.ObjectID", this.SpawnProtection.SpawnRuleList_ObjectID);
				}
				else
				{
					sw.WriteField("SpawnProtection.Hash", this.SpawnProtection.GetHashCode());
					if(!sw.ObjSet.Contains(SpawnProtection.GetHashCode()))
					{
						this.SpawnProtection.Serialize(sw, "SpawnProtection");
						sw.ObjSet.Add(SpawnProtection.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the root or the named object is missing or has no fields. Otherwise it
		/// always returns a new instance, but fills it only when ClassID matches, so a mismatched
		/// object yields a default-valued location rather than null.
		/// </summary>
		public static clLocationType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "clLocationType";
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					var obj = sr.RootObject.ReadObject(tag_name);
					try
				     {
					  if(obj != null && obj.Fields != null && obj.Fields.Count > 0)
				      {
							clLocationType newItem = new clLocationType();
							if(obj.ReadInt64("ClassID") == 7602695188719878047L)
					        {
					            newItem.Deserialize(obj, isStatic);
					        }
					        return newItem;
					    }
					}
					catch(Exception ex)
					{
						throw ex;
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
		/// Resets every reference to null and every list to empty first, so a key missing from sr
		/// leaves the field cleared instead of holding an old value. Scalars are read without an
		/// existence check, so their value when a key is absent depends on ReadItem.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			this.Group = null;
			this.Biomes = new List<clBiomeType>();
			this.ProhibitedRealms = new List<CreatureRealm>();
			this.AreaType = null;
			this.HexEffects = new List<HexEffectType>();
			this.EncounterEntity = null;
			this.DestroyedLocation = null;
			this.SpawnProtection = null;
			if(sr != null)
			{
				int Hash = 0;
				long ObjectID = 0;
				ReadItem arr = null;
				// With isStatic, the stored StaticObjectID becomes this instance's static
				// identity. It is registered in ClassCreator.AllStaticObjects unless another
				// instance already holds that ID, in which case the first registration stays.
				if(sr.Exists("StaticObjectID") & isStatic)
				{
					this.clLocationType_ObjectID = sr.ReadInt64("StaticObjectID");
					if(this.clLocationType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clLocationType_ObjectID))
					{
						ClassCreator.AllStaticObjects[this.clLocationType_ObjectID] = this;
					}
				}
				this.ID = sr.ReadInt64("ID");
				this.Name_TagID = sr.ReadInt64("Name");
				this.Description_TagID = sr.ReadInt64("Description");
				// A static reference that is not in ClassCreator.StaticObjects leaves Group null;
				// unlike the hash path, nothing is created.
				if(sr.Exists("Group.ObjectID"))
				{
					ObjectID = sr.ReadInt64("Group.ObjectID");
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						this.Group = (clLocationGroup)ClassCreator.StaticObjects[ObjectID];
					}
				}
				else if(sr.Exists("Group") || sr.Exists("Group.Hash"))
				{
					// A hash seen earlier in this text reuses that instance. Otherwise a new group
					// is read from the nested object and registered afterwards, so later
					// references with the same hash share it.
					Hash = sr.ReadInt32("Group.Hash");
					if(Hash != 0 && sr.StringReader.Exists(Hash))
					{
						this.Group = (clLocationGroup)sr.StringReader.Objects[Hash];
					}
					else
					{
						this.Group = new clLocationGroup();
						var item_item = sr.ReadObject("Group");
						this.Group.Deserialize(item_item, isStatic);
						if(Hash != 0) sr.StringReader.Objects[Hash] = this.Group;
					}
				}
				arr = sr.ReadObject("Biomes");
				if(arr != null)
				{
					// Count sizes the list with nulls, then each index is filled from its ObjectID
					// key or its Hash key; an index with neither key stays null.
					int num = arr.ReadInt32("Count");
					this.Biomes = new List<clBiomeType>(new clBiomeType[num]);
					for(int _i = 0; _i < num; _i++)
					{
						if(arr.Exists("Biomes[" + _i + "].ObjectID"))
						{
							ObjectID = arr.ReadInt64("Biomes[" + _i + "].ObjectID");
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								this.Biomes[_i] = (clBiomeType)ClassCreator.StaticObjects[ObjectID];
							}
						}
						else if(arr.Exists("Biomes[" + _i + "]") || arr.Exists("Biomes[" + _i + "].Hash"))
						{
							Hash = arr.ReadInt32("Biomes[" + _i + "].Hash");
							if(Hash != 0 && arr.StringReader.Exists(Hash))
							{
								this.Biomes[_i] = (clBiomeType)arr.StringReader.Objects[Hash];
							}
							else
							{
								this.Biomes[_i] = new clBiomeType();
								var item_item = arr.ReadObject("Biomes[" + _i + "]");
								this.Biomes[_i].Deserialize(item_item, isStatic);
								if(Hash != 0) arr.StringReader.Objects[Hash] = this.Biomes[_i];
							}
						}
					}
				}
				// ProhibitedRealms follows the same indexed ObjectID-or-Hash scheme as Biomes.
				arr = sr.ReadObject("ProhibitedRealms");
				if(arr != null)
				{
					int num = arr.ReadInt32("Count");
					this.ProhibitedRealms = new List<CreatureRealm>(new CreatureRealm[num]);
					for(int _i = 0; _i < num; _i++)
					{
						if(arr.Exists("ProhibitedRealms[" + _i + "].ObjectID"))
						{
							ObjectID = arr.ReadInt64("ProhibitedRealms[" + _i + "].ObjectID");
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								this.ProhibitedRealms[_i] = (CreatureRealm)ClassCreator.StaticObjects[ObjectID];
							}
						}
						else if(arr.Exists("ProhibitedRealms[" + _i + "]") || arr.Exists("ProhibitedRealms[" + _i + "].Hash"))
						{
							Hash = arr.ReadInt32("ProhibitedRealms[" + _i + "].Hash");
							if(Hash != 0 && arr.StringReader.Exists(Hash))
							{
								this.ProhibitedRealms[_i] = (CreatureRealm)arr.StringReader.Objects[Hash];
							}
							else
							{
								this.ProhibitedRealms[_i] = new CreatureRealm();
								var item_item = arr.ReadObject("ProhibitedRealms[" + _i + "]");
								this.ProhibitedRealms[_i].Deserialize(item_item, isStatic);
								if(Hash != 0) arr.StringReader.Objects[Hash] = this.ProhibitedRealms[_i];
							}
						}
					}
				}
				// ShowOnMap is read unconditionally, matching Serialize, which always writes it.
				this.ShowOnMap = sr.ReadBoolean("ShowOnMap");
				if(sr.Exists("AreaType.ObjectID"))
				{
					ObjectID = sr.ReadInt64("AreaType.ObjectID");
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						this.AreaType = (AreaType)ClassCreator.StaticObjects[ObjectID];
					}
				}
				else if(sr.Exists("AreaType") || sr.Exists("AreaType.Hash"))
				{
					Hash = sr.ReadInt32("AreaType.Hash");
					if(Hash != 0 && sr.StringReader.Exists(Hash))
					{
						this.AreaType = (AreaType)sr.StringReader.Objects[Hash];
					}
					else
					{
						this.AreaType = new AreaType();
						var item_item = sr.ReadObject("AreaType");
						this.AreaType.Deserialize(item_item, isStatic);
						if(Hash != 0) sr.StringReader.Objects[Hash] = this.AreaType;
					}
				}
				// HexEffects is restored by index, and shared effects are reused through the
				// reader's hash table.
				arr = sr.ReadObject("HexEffects");
				if(arr != null)
				{
					int num = arr.ReadInt32("Count");
					this.HexEffects = new List<HexEffectType>(new HexEffectType[num]);
					for(int _i = 0; _i < num; _i++)
					{
						if(arr.Exists("HexEffects[" + _i + "].ObjectID"))
						{
							ObjectID = arr.ReadInt64("HexEffects[" + _i + "].ObjectID");
							if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
							{
								this.HexEffects[_i] = (HexEffectType)ClassCreator.StaticObjects[ObjectID];
							}
						}
						else if(arr.Exists("HexEffects[" + _i + "]") || arr.Exists("HexEffects[" + _i + "].Hash"))
						{
							Hash = arr.ReadInt32("HexEffects[" + _i + "].Hash");
							if(Hash != 0 && arr.StringReader.Exists(Hash))
							{
								this.HexEffects[_i] = (HexEffectType)arr.StringReader.Objects[Hash];
							}
							else
							{
								this.HexEffects[_i] = new HexEffectType();
								var item_item = arr.ReadObject("HexEffects[" + _i + "]");
								this.HexEffects[_i].Deserialize(item_item, isStatic);
								if(Hash != 0) arr.StringReader.Objects[Hash] = this.HexEffects[_i];
							}
						}
					}
				}
				if(sr.Exists("EncounterEntity.ObjectID"))
				{
					ObjectID = sr.ReadInt64("EncounterEntity.ObjectID");
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						this.EncounterEntity = (EncounterEntityType)ClassCreator.StaticObjects[ObjectID];
					}
				}
				else if(sr.Exists("EncounterEntity") || sr.Exists("EncounterEntity.Hash"))
				{
					Hash = sr.ReadInt32("EncounterEntity.Hash");
					if(Hash != 0 && sr.StringReader.Exists(Hash))
					{
						this.EncounterEntity = (EncounterEntityType)sr.StringReader.Objects[Hash];
					}
					else
					{
						this.EncounterEntity = new EncounterEntityType();
						var item_item = sr.ReadObject("EncounterEntity");
						this.EncounterEntity.Deserialize(item_item, isStatic);
						if(Hash != 0) sr.StringReader.Objects[Hash] = this.EncounterEntity;
					}
				}
				// HasDiscovery is read unconditionally, as Serialize always writes it.
				this.HasDiscovery = sr.ReadBoolean("HasDiscovery");
				if(sr.Exists("DestroyedLocation.ObjectID"))
				{
					ObjectID = sr.ReadInt64("DestroyedLocation.ObjectID");
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						this.DestroyedLocation = (clLocationType)ClassCreator.StaticObjects[ObjectID];
					}
				}
				else if(sr.Exists("DestroyedLocation") || sr.Exists("DestroyedLocation.Hash"))
				{
					Hash = sr.ReadInt32("DestroyedLocation.Hash");
					if(Hash != 0 && sr.StringReader.Exists(Hash))
					{
						this.DestroyedLocation = (clLocationType)sr.StringReader.Objects[Hash];
					}
					else
					{
						// A nested location is read with this same method and the same isStatic
						// flag, so it may register its own static ID as well.
						this.DestroyedLocation = new clLocationType();
						var item_item = sr.ReadObject("DestroyedLocation");
						this.DestroyedLocation.Deserialize(item_item, isStatic);
						if(Hash != 0) sr.StringReader.Objects[Hash] = this.DestroyedLocation;
					}
				}
				this.EngageMessage_TagID = sr.ReadInt64("EngageMessage");
				this.NeedProtection = sr.ReadBoolean("NeedProtection");
				if(sr.Exists("SpawnProtection.ObjectID"))
				{
					ObjectID = sr.ReadInt64("SpawnProtection.ObjectID");
					if(ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjectID))
					{
						this.SpawnProtection = (SpawnRuleList)ClassCreator.StaticObjects[ObjectID];
					}
				}
				else if(sr.Exists("SpawnProtection") || sr.Exists("SpawnProtection.Hash"))
				{
					// SpawnProtection is the last reference; a new rule list is registered under
					// its hash after its nested read.
					Hash = sr.ReadInt32("SpawnProtection.Hash");
					if(Hash != 0 && sr.StringReader.Exists(Hash))
					{
						this.SpawnProtection = (SpawnRuleList)sr.StringReader.Objects[Hash];
					}
					else
					{
						this.SpawnProtection = new SpawnRuleList();
						var item_item = sr.ReadObject("SpawnProtection");
						this.SpawnProtection.Deserialize(item_item, isStatic);
						if(Hash != 0) sr.StringReader.Objects[Hash] = this.SpawnProtection;
					}
				}
			}
		}
		#endregion
	}
}
