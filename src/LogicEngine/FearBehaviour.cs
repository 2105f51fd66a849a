/*
 * Implements a movement behaviour that steps a creature party away from player parties it can see,
 * plus the pack, binary, versioned-binary, item-stream and text serialization for it. GetCommand
 * is the only game logic: it gathers visible player parties and free neighbouring cells, then
 * picks the cell farthest from a party. The class carries no data fields of its own, so most
 * serializers write only a type tag or a fixed ClassID. Pack and UnPack share Pack_ID and Pack_Num
 * so that one object packed twice in the same pass becomes one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace LogicEngine
{
	public class FearBehaviour:MoveBehaviour, IPackable, IClonable
	{
		/// <summary>
		/// Hook called by the parameterless constructor with each new instance.
		/// </summary>
		public static Action<FearBehaviour> OnObjectCreated=null;
		/// <summary>
		/// Index of this object's entry in the pack list of the pass recorded in Pack_ID.
		/// </summary>
		public int Pack_Num=0;
		public long Pack_ID=0;
		/// <summary>
		/// Static object key, returned by Static_ObjectID; zero means the object is not static.
		/// </summary>
		public long FearBehaviour_ObjectID;
		private delegate void DReadFearBehaviourField(GBufferReader br, FearBehaviour obj);
		/// <summary>
		/// Maps field names to readers for version-safe loading. Nothing in this class adds
		/// entries, so DeserializeFieldVersionSafe always takes its skip path.
		/// </summary>
		private static Dictionary<string,DReadFearBehaviourField> ReadField=new Dictionary<string,DReadFearBehaviourField>();

		/// <summary>
		/// Returns null (no move) when the owner cannot move, is not a CreatureParty, sees no
		/// player party, or has no free neighbouring cell.
		/// </summary>
		public override IPlayerCommand GetCommand(ICanMove owner) {
            if (!owner.CanMove())
                return null;
            var creature = owner as CreatureParty;
            if (creature == null)
                return null;
            int visibilityRange = creature.GetVisibilityRange();
            // Only player parties whose coordinate is inside this hex circle around the owner
            // count as seen.
            List<HexCoord> visibleCoords = HexUtils.GetCircle(owner.Coordinate, visibilityRange);
            List<Party> visibleParties = new List<Party>();
            foreach (var foreignParty in SM.Game.Map.PlayerParties)
                if (visibleCoords.Contains(foreignParty.Coord))
                    visibleParties.Add(foreignParty);
            if (visibleParties.Count == 0)
                return null;
            int terrainToCount = ((Creature)creature.Members[0]).Type.Biomes.Count;
            List<HexCoord> availableMoves = new List<HexCoord>();            
            // A candidate cell must be enterable by the owner and hold no party.
            foreach (var neighbor in owner.Coordinate.Neighbors())
                if (owner.CanMoveTo(neighbor) && MapUtils.CoordData(neighbor).Party == null)
                    availableMoves.Add(neighbor);
            // Shuffling makes ties random, because the strict comparison below keeps the first
            // best pair in list order.
            availableMoves = GameUtils.Shuffle(availableMoves);
            if (availableMoves.Count == 0)
                return null;
            int currentMaxDistance = 0;
            HexCoord moveTo = owner.Coordinate;
            // Takes the move with the greatest distance to any single seen party. Example: one
            // party, neighbour A at distance 3 and B at distance 2, so A is chosen. With several
            // parties, the largest of all move-to-party distances wins.
            foreach (var move in availableMoves)
                foreach (var party in visibleParties)
                {
                    int distance = HexCoord.Distance(move, party.Coord);
                    if (distance > currentMaxDistance)
                    {
                        currentMaxDistance = distance;
                        moveTo = move;
                    }
                }
            // The command is issued on behalf of the AI player.
            return new MoveCommand(SM.GameLogic.AIPlayer, owner, moveTo);
        }

		public override string EditorObjectName {get;set;}
		public override long Static_ObjectID {
			get {
				return FearBehaviour_ObjectID;
			}
		}
		static FearBehaviour()
		{
		}
		public FearBehaviour()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		/// <summary>
		/// Always passes false for goInDeep, whatever the caller asked.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetFieldList(list,false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetAbilityFieldList(list,goInDeep);
		}

		~FearBehaviour()
		{
		}

		public void CopyFrom(FearBehaviour obj)
		{
		}

		public FearBehaviour(FearBehaviour obj)
		{
		}

		public override void Clear()
		{
			base.Clear();
		}

		/// <summary>
		/// Clone, CloneObject and CloneParent all build a copy with the copy constructor, which
		/// copies nothing.
		/// </summary>
		public FearBehaviour Clone()
		{
			FearBehaviour v=new FearBehaviour(this);
			return v;
		}

		public object CloneObject()
		{
			FearBehaviour v=new FearBehaviour(this);
			return v;
		}

		public MoveBehaviour CloneParent()
		{
			FearBehaviour v=new FearBehaviour(this);
			return v;
		}

		/// <summary>
		/// Starts a new pack pass with a fresh ID, so objects packed earlier are not treated as
		/// duplicates.
		/// </summary>
		public override List<Dictionary<string,object>> PackObject()
		{
			List<Dictionary<string,object>> packList=new List<Dictionary<string,object>>();
			long packID=ClassCreator.NewPackID();
			Pack(packList,packID);
			return packList;
		}

		/// <summary>
		/// Returns a reference string of the form "TypeName#N". A registered static object is
		/// referenced by its static key and adds no entry. An object already packed in this pass
		/// (Pack_ID equals packID) returns its earlier index. Example: the first call in pass 7
		/// adds an entry at, say, index 0 and returns "FearBehaviour#0"; a second call in pass 7
		/// returns the same string.
		/// </summary>
		public override object Pack(List<Dictionary<string,object>> packList, long packID)
		{
			string gType=GetType().Name;
			if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
				return gType+"#"+(Static_ObjectID);
			if (Pack_ID == packID)
				return gType+"#"+(Pack_Num);
			Dictionary<string,object> obj=new Dictionary<string,object>();
			int id=Global.AddItem(packList,obj);
			Pack_ID=packID;
			Pack_Num=id;
			obj["Pack_Num"]=id;
			return gType+"#"+(id);
		}

		/// <summary>
		/// Returns null for a null or empty list or a null first entry; otherwise the root is entry
		/// 0.
		/// </summary>
		public static FearBehaviour UnPackObject(List<Dictionary<string,object>> packList)
		{
			if (packList == null || packList.Count <= 0 || packList[0] == null)
				return null;
			Dictionary<int,object> objList=new Dictionary<int,object>();
			return (FearBehaviour)UnPack(packList,0,objList);
		}

		public static object UnPack(List<Dictionary<string,object>> packList, long id, Dictionary<int,object> objList)
		{
			// An ID with any of its upper 32 bits set is a static-object key; a smaller ID is an
			// index into packList. An unknown static key or an out-of-range index yields null.
			if (id >> 32 != 0)
			{
				if (ClassCreator.StaticObjects.ContainsKey(id))
					return ClassCreator.StaticObjects[id];
			}
			else
			{
				int cn=(int)(id);
				object v;
				// objList caches objects by index, so repeated references resolve to the same
				// instance.
				if (objList.TryGetValue(cn, out v))
					return v;
				if (cn < packList.Count)
				{
					Dictionary<string,object> obj=packList[cn];
					FearBehaviour gp=new FearBehaviour();
					// The object is registered before its entry is read, so a reference back to it
					// during loading finds it.
					objList[cn]=gp;
					if (obj.TryGetValue("Pack_Num", out v))
						gp.Pack_Num=Convert.ToInt32(v);
					return gp;
				}
			}
			return null;
		}

		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
		}

		public override byte[] SerializeBin()
		{
			using(GBufferWriter bw=new GBufferWriter())
			{
				SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
			}
		}

		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw=new GBufferWriter())
			{
				SerializeBin(bw);
			return bw.ToArray();
			}
		}

		/// <summary>
		/// Writes only the type name; the class has no fields to store.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("FearBehaviour");
		}

		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
		}

		public override byte[] SerializeBinVersionSafe()
		{
			using(GBufferWriter bw=new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
			return bw.ToArray();
			}
		}

		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw=new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Writes the type name followed by a field count of zero.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("FearBehaviour");
			bw.Write(0);
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(data))
			{
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBin(br);
			}
		}

		public override void DeserializeBin(GBufferReader br)
		{
		}

		public static FearBehaviour DeserializeObject(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(data))
			{
				return DeserializeObject(br);
			}
		}

		public static FearBehaviour DeserializeObject(GBufferReader br)
		{
			FearBehaviour obj=new FearBehaviour();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Reads a field count, then that many fields. Any exception is logged through
		/// Error.AddError and makes the result false; fields read before the failure stay applied.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ret=true;
			try
			{
				int count=br.ReadInt32();
				for (int _i = 0; _i < count; _i++)
					DeserializeFieldVersionSafe(br);
			}
			catch (Exception ex)
			{
				ret=false;
				Error.AddError(ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Each field record is a name, an ID and the stream position where the next record starts.
		/// Unknown fields are logged and skipped by jumping to that position.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName=br.ReadString();
			string hashID=br.ReadString();
			int readPos=br.ReadInt32();
			if (ReadField.ContainsKey(hashName))
				ReadField[hashName](br,this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID FearBehaviour."+hashID+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashID))
					ReadField[hashName](br,this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName FearBehaviour."+hashID+" not found. Goto next field.");
					br.Position=readPos;
				}
			}
		}

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(data))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(Utils.DecompressData(data)))
			{
				DeserializeBinVersionSafe(br);
			}
		}

		public static FearBehaviour DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br=new GBufferReader(data))
			{
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static FearBehaviour DeserializeObjectVersionSafe(GBufferReader br)
		{
			FearBehaviour obj=new FearBehaviour();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Adds two in total; Save writes two items, an 'O' start and an 'E' end.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue+=1;
			pc.MaxValue+=1;
		}

		public override void Save(string fileName, ProgressCalc prg=null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] data=null;
			using(FileStringSaver sw=new FileStringSaver(prg))
			{
				// The object's own hash code, taken as unsigned, serves as its hash text.
				Save(sw,"FearBehaviour","03683C72E008249F",((uint)this.GetHashCode()).ToString());
				data=sw.ToArray();
			}
			File.WriteAllBytes(fileName,data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg=null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using(FileStringSaver sw=new FileStringSaver(fileName,prg))
			{
				Save(sw,"FearBehaviour","03683C72E008249F",((uint)this.GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// With a non-empty objID the start item also carries class and field metadata; the
		/// matching end item follows at once because there are no fields.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if (objID != "")
				fs.Write(new FSItem('O'){Name=objName,FieldType="Class",ClassID="03683C72E008249F",FieldID=objID,KeyValue=key,Hash=objHash});
			else
				fs.Write(new FSItem('O'){Name=objName,KeyValue=key,Hash=objHash});
			fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
		}

		public override void Load(string fileName, ProgressCalc prg=null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader sr=new FileStringLoader(File.ReadAllBytes(fileName),prg))
				{
					Load(sr);
				}
		}

		public override void LoadStr(string fileName, ProgressCalc prg=null)
		{
			if (File.Exists(fileName))
				using(FileStringLoader sr=new FileStringLoader(fileName,prg))
				{
					Load(sr);
				}
		}

		/// <summary>
		/// Consumes items up to and including the first 'E' end marker, or until the file ends.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while(!sr.EndFile)
			{
				FSItem item=sr.Read();
				if (item.Mode == 'E') break;
			}
		}

		/// <summary>
		/// Applies the mod only when a "FearBehaviour" object with at least one field exists. The
		/// root is freed in the finally block even when loading throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr=new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri=sr.RootObject.ReadObject("FearBehaviour");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
							LoadMod(sri);
					}
					catch (Exception ex)
					{ throw(ex); }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		public override void LoadMod(ReadItem sr)
		{
		}

		/// <summary>
		/// Same parsing as LoadMod, but forwards to the InitMod overload.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr=new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri=sr.RootObject.ReadObject("FearBehaviour");
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
							InitMod(sri);
					}
					catch (Exception ex)
					{ throw(ex); }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		public override void InitMod(ReadItem sr)
		{
		}

		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name="FearBehaviour";
			using(GStringWriter sw=new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// A null writer is replaced by a new one; the text is then written only to that local
		/// writer.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name="FearBehaviour";
			if (sw == null)
				sw=new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID",245512643774260383);
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root object or no fields. When the stored ClassID differs,
		/// it still returns a new object, just without calling Deserialize.
		/// </summary>
		public static FearBehaviour Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "")
				tag_name="FearBehaviour";
			using(GStringReader sr=new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sri=sr.RootObject.ReadObject(tag_name);
					try
					{
						if (sri != null && sri.Fields != null && sri.Fields.Count > 0)
						{
							FearBehaviour obj=new FearBehaviour();
							if (sri.ReadInt64("ClassID") == 245512643774260383)
								obj.Deserialize(sri, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{ throw(ex); }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only a static load that includes StaticObjectID sets the key. The first object
		/// registered under a non-zero key keeps its place in ClassCreator.AllStaticObjects; later
		/// ones are not stored.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			if (sr != null)
			{
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					FearBehaviour_ObjectID=sr.ReadInt64("StaticObjectID");
					if (FearBehaviour_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(FearBehaviour_ObjectID))
					ClassCreator.AllStaticObjects[FearBehaviour_ObjectID]=this;
				}
			}
		}
	}
}
