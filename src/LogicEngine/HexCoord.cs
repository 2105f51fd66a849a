using System;
using System.Collections.Generic;

namespace LogicEngine {

/// <summary>
/// Hex-grid cell in axial coordinates (q, r) on a pointy-top grid whose rows run along r. X and
/// Y are the map column and row of the same cell (odd rows shifted half a cell right, as HexMap
/// lays out its cells), and Z is the third cube coordinate, -q - r. A value type: equality and the
/// hash compare q and r only, so it works as a dictionary key.
/// </summary>
[Serializable]
public struct HexCoord : IEquatable<HexCoord>
{
	public int q;
	public int r;

	public static readonly HexCoord origin = new HexCoord(0, 0);

	/// <summary>
	/// Neighbour offsets in axial units, indexed by direction: 0 east, then counter-clockwise on
	/// screen (map y grows downward), so direction i is at -60 * i degrees. Corner i lies between
	/// directions i and i + 1.
	/// </summary>
	private static readonly HexCoord[] directions =
	{
		new HexCoord(1, 0), new HexCoord(1, -1), new HexCoord(0, -1),
		new HexCoord(-1, 0), new HexCoord(-1, 1), new HexCoord(0, 1)
	};

	private static readonly float sqrt3 = (float)Math.Sqrt(3);

	/// <summary>
	/// Neighbour lists built once per cell by CachedNeighbours. The lists are shared, so callers
	/// must not change them.
	/// </summary>
	private static readonly Dictionary<HexCoord, List<HexCoord>> neighboursCache = new Dictionary<HexCoord, List<HexCoord>>();

	public HexCoord(int q, int r)
	{
		this.q = q;
		this.r = r;
	}

	public HexCoord(HexCoord obj)
	{
		q = obj.q;
		r = obj.r;
	}

	/// <summary>
	/// Map column: HexMap puts row r's first cell at q = -r / 2, so column 0 is q + r / 2 = 0.
	/// </summary>
	public int X => q + r / 2;

	/// <summary>
	/// Map row.
	/// </summary>
	public int Y => r;

	/// <summary>
	/// Third cube coordinate; q + r + Z is always 0.
	/// </summary>
	public int Z => -q - r;

	public static HexCoord operator +(HexCoord a, HexCoord b)
	{
		return new HexCoord(a.q + b.q, a.r + b.r);
	}

	public static HexCoord operator -(HexCoord a, HexCoord b)
	{
		return new HexCoord(a.q - b.q, a.r - b.r);
	}

	/// <summary>
	/// Divides q and r separately, truncating like int division.
	/// </summary>
	public static HexCoord operator /(HexCoord a, int divisor)
	{
		return new HexCoord(a.q / divisor, a.r / divisor);
	}

	public static bool operator ==(HexCoord a, HexCoord b)
	{
		return a.q == b.q && a.r == b.r;
	}

	public static bool operator !=(HexCoord a, HexCoord b)
	{
		return !(a == b);
	}

	public bool Equals(HexCoord other)
	{
		return q == other.q && r == other.r;
	}

	public override bool Equals(object obj)
	{
		return obj is HexCoord other && Equals(other);
	}

	public override int GetHashCode()
	{
		return (q * 397) ^ r;
	}

	public override string ToString()
	{
		return "(" + q + ", " + r + ")";
	}

	public HexCoord Scale(int k)
	{
		return new HexCoord(q * k, r * k);
	}

	/// <summary>
	/// Number of steps between two cells.
	/// </summary>
	public static int Distance(HexCoord a, HexCoord b)
	{
		int dq = a.q - b.q;
		int dr = a.r - b.r;
		return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
	}

	/// <summary>
	/// Offset of direction i; any int is taken modulo 6, so -1 is 5 and 6 is 0.
	/// </summary>
	public static HexCoord NeighborVector(int direction)
	{
		return directions[((direction % 6) + 6) % 6];
	}

	public HexCoord Neighbor(int direction)
	{
		return this + NeighborVector(direction);
	}

	/// <summary>
	/// The six adjacent cells in direction order, as a new list.
	/// </summary>
	public List<HexCoord> Neighbors()
	{
		var res = new List<HexCoord>(6);
		for (int i = 0; i < 6; i++)
			res.Add(Neighbor(i));
		return res;
	}

	/// <summary>
	/// Same cells as Neighbors, but the list is built once per cell and then shared.
	/// </summary>
	public List<HexCoord> CachedNeighbours()
	{
		if (!neighboursCache.TryGetValue(this, out var res))
		{
			res = Neighbors();
			neighboursCache[this] = res;
		}
		return res;
	}

	/// <summary>
	/// Map position of an axial vector, in units of the hex radius (centre to corner): one step
	/// east is sqrt(3) across, one row is 1.5 down.
	/// </summary>
	public static stVector2 VectorQRtoXY(stVector2 qr)
	{
		return new stVector2(sqrt3 * (qr.x + qr.y / 2f), 1.5f * qr.y);
	}

	/// <summary>
	/// Map position of this cell's centre.
	/// </summary>
	public stVector2 Position()
	{
		return VectorQRtoXY(new stVector2(q, r));
	}

	/// <summary>
	/// Map position of corner i (taken modulo 6), the point shared with neighbours i and i + 1.
	/// </summary>
	public stVector2 Corner(int corner)
	{
		int i = ((corner % 6) + 6) % 6;
		double angle = (-60 * i - 30) * Math.PI / 180;
		var center = Position();
		return new stVector2(center.x + (float)Math.Cos(angle), center.y + (float)Math.Sin(angle));
	}

	/// <summary>
	/// The cell containing a map position (the inverse of Position), rounded in cube space.
	/// </summary>
	public static HexCoord AtPosition(stVector2 position)
	{
		float fq = (sqrt3 / 3f * position.x) - (position.y / 3f);
		float fr = 2f / 3f * position.y;
		float fz = -fq - fr;

		int rq = (int)Math.Round(fq);
		int rr = (int)Math.Round(fr);
		int rz = (int)Math.Round(fz);

		float dq = Math.Abs(rq - fq);
		float dr = Math.Abs(rr - fr);
		float dz = Math.Abs(rz - fz);

		if (dq > dr && dq > dz)
			rq = -rr - rz;
		else if (dr > dz)
			rr = -rq - rz;

		return new HexCoord(rq, rr);
	}

	public stVector2Int GetXYFromCoord()
	{
		return HexUtils.GetXYFromCoord(this);
	}

	public void Clear()
	{
		q = 0;
		r = 0;
	}

	// ------------------------------------------------------
	// Generated-style data members. The class ID is the one the owning classes check
	// ("2F1AC62CF80774C8", type hash 3394243165619188936); the two field IDs below are assigned
	// here, next to it, since no other file records them.

	private const string ClassIDHex = "2F1AC62CF80774C8";
	private const long ClassIDNum = 3394243165619188936;
	private const string FieldID_q = "2F1AC62CF80774C9";
	private const long FieldIDNum_q = 3394243165619188937;
	private const string FieldID_r = "2F1AC62CF80774CA";
	private const long FieldIDNum_r = 3394243165619188938;

	public object Pack(List<Dictionary<string, object>> packList, long packID)
	{
		var typename = GetType().Name;
		var packObject = new Dictionary<string, object>();
		// Zero fields are left out; UnPack leaves them at zero.
		var pos = Global.AddItem(packList, packObject);
		if (q != 0)
			packObject["q"] = q;
		if (r != 0)
			packObject["r"] = r;
		return typename + "#" + pos;
	}

	public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
	{
		int pos = (int)id;
		object res;
		if (objList.TryGetValue(pos, out res))
			return res;
		if (pos < packList.Count)
		{
			var packObject = packList[pos];
			var data = new HexCoord();
			if (packObject.TryGetValue("q", out res))
				data.q = Convert.ToInt32(res);
			if (packObject.TryGetValue("r", out res))
				data.r = Convert.ToInt32(res);
			// Cached after the fields are set: the struct is boxed here, so a copy taken earlier
			// would keep zeros.
			objList[pos] = data;
			return data;
		}
		// An out-of-range position gives the origin and does not throw.
		return new HexCoord();
	}

	/// <summary>
	/// The same layout as SerializeBinVersionSafe: the owning classes' DeserializeBin read a
	/// HexCoord field with DeserializeObjectVersionSafe. DeserializeBin reads the fields after the name.
	/// </summary>
	public void SerializeBin(GBufferWriter bw)
	{
		SerializeBinVersionSafe(bw);
	}

	public void DeserializeBin(GBufferReader br)
	{
		DeserializeBinVersionSafe(br);
	}

	/// <summary>
	/// Class name, field count, then per field: id hash, name hash, end offset (back-patched) and
	/// the value. DeserializeObjectVersionSafe reads exactly this, name included, because the
	/// owning classes read a HexCoord field with that call alone.
	/// </summary>
	public void SerializeBinVersionSafe(GBufferWriter bw)
	{
		bw.Write(nameof(HexCoord));
		bw.Write(2);

		bw.Write(Utils.GetHash(FieldIDNum_q, 1));
		bw.Write(Utils.GetHash("q", "int"));
		var endSlot = bw.Position;
		bw.Write(endSlot);
		bw.Write(q);
		var fieldEnd = bw.Position;
		bw.Position = endSlot;
		bw.Write(fieldEnd);
		bw.Position = fieldEnd;

		bw.Write(Utils.GetHash(FieldIDNum_r, 1));
		bw.Write(Utils.GetHash("r", "int"));
		endSlot = bw.Position;
		bw.Write(endSlot);
		bw.Write(r);
		fieldEnd = bw.Position;
		bw.Position = endSlot;
		bw.Write(fieldEnd);
		bw.Position = fieldEnd;
	}

	private delegate void DReadHexCoordField(GBufferReader br, ref HexCoord obj);

	/// <summary>
	/// Each field is found under its id hash and under its name hash.
	/// </summary>
	private static readonly Dictionary<string, DReadHexCoordField> ReadField = new Dictionary<string, DReadHexCoordField>
	{
		{ Utils.GetHash(FieldIDNum_q, 1), (GBufferReader br, ref HexCoord obj) => obj.q = br.ReadInt32() },
		{ Utils.GetHash("q", "int"), (GBufferReader br, ref HexCoord obj) => obj.q = br.ReadInt32() },
		{ Utils.GetHash(FieldIDNum_r, 1), (GBufferReader br, ref HexCoord obj) => obj.r = br.ReadInt32() },
		{ Utils.GetHash("r", "int"), (GBufferReader br, ref HexCoord obj) => obj.r = br.ReadInt32() },
	};

	/// <summary>
	/// Reads the field count and the fields (the class name is already consumed). A read error is
	/// logged and gives false; fields read before it keep their values.
	/// </summary>
	public bool DeserializeBinVersionSafe(GBufferReader br)
	{
		bool res = true;
		try
		{
			var fieldCount = br.ReadInt32();
			for (int i = 0; i < fieldCount; i++)
				DeserializeFieldVersionSafe(br);
		}
		catch (Exception ex)
		{
			res = false;
			Error.AddError(ex.Message);
		}
		return res;
	}

	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		string hashID = br.ReadString();
		string hashName = br.ReadString();
		int fieldEnd = br.ReadInt32();

		if (ReadField.ContainsKey(hashID))
		{
			ReadField[hashID](br, ref this);
			return;
		}

		Error.AddError("DeserializeBinVersionSafe: HashID HexCoord." + hashID + " not found. Try load by hashName...");

		if (ReadField.ContainsKey(hashName))
		{
			ReadField[hashName](br, ref this);
			return;
		}

		Error.AddError("DeserializeBinVersionSafe: HashName HexCoord." + hashName + " not found. Goto next field.");
		br.Position = fieldEnd;
	}

	public static HexCoord DeserializeObjectVersionSafe(GBufferReader br)
	{
		var res = new HexCoord();
		br.ReadString(); // class name written by SerializeBinVersionSafe
		res.DeserializeBinVersionSafe(br);
		return res;
	}

	public void CalcMaxSize(ProgressCalc pc)
	{
		// One step for the object record, one per field Save writes, one for the end record.
		pc.MaxValue += 1;
		if (q != 0)
			pc.IncMax(1);
		if (r != 0)
			pc.IncMax(1);
		pc.MaxValue += 1;
	}

	public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		if (objID != "")
			fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = ClassIDHex, FieldID = objID, KeyValue = key, Hash = objHash });
		else
			fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

		// Zero fields are not written; Load then leaves them at zero.
		if (q != 0)
			fs.Write(new FSItem('P') { Name = "q", FieldType = "Int", FieldID = FieldID_q, Value = q.ToString() });
		if (r != 0)
			fs.Write(new FSItem('P') { Name = "r", FieldType = "Int", FieldID = FieldID_r, Value = r.ToString() });

		fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	}

	/// <summary>
	/// Reads the body of a HexCoord record whose 'O' item the caller has already read.
	/// </summary>
	public HexCoord(FileStringLoader sr)
	{
		this = new HexCoord();
		Load(sr);
	}

	/// <summary>
	/// Reads records up to this object's 'E' record, matching fields by FieldID. A field with an
	/// unexpected type is skipped up to its own 'E' record.
	/// </summary>
	public void Load(FileStringLoader sr)
	{
		while (!sr.EndFile)
		{
			FSItem itm = sr.Read();
			if (itm.Mode == 'E')
				return;
			switch (itm.FieldID)
			{
				case FieldID_q:
					if (itm.FieldType == "Int")
						q = itm.AsInt();
					else
						SkipField(sr, itm, FieldID_q);
					break;
				case FieldID_r:
					if (itm.FieldType == "Int")
						r = itm.AsInt();
					else
						SkipField(sr, itm, FieldID_r);
					break;
			}
		}
	}

	private static void SkipField(FileStringLoader sr, FSItem itm, string fieldID)
	{
		if (itm.Mode != 'O')
			return;
		while (!sr.EndFile)
		{
			itm = sr.Read();
			if (itm.Mode == 'E' && itm.FieldID == fieldID)
				break;
		}
	}

	/// <summary>
	/// Only the fields present in the item are overwritten.
	/// </summary>
	public void LoadMod(ReadItem sr)
	{
		if (sr == null)
			return;
		if (sr.Exists("q"))
			q = sr.ReadInt32("q");
		if (sr.Exists("r"))
			r = sr.ReadInt32("r");
	}

	public void Serialize(GStringWriter sw, string tag_name)
	{
		if (tag_name == "")
			tag_name = nameof(HexCoord);
		if (sw == null)
			sw = new GStringWriter();
		sw.WriteObject(tag_name);
		sw.WriteField("ClassID", ClassIDNum);
		sw.WriteField("q", q);
		sw.WriteField("r", r);
		sw.WriteEndObject(tag_name);
	}

	public HexCoord(ReadItem sr, bool isStatic = false)
	{
		q = 0;
		r = 0;
		if (sr != null)
		{
			q = sr.ReadInt32("q");
			r = sr.ReadInt32("r");
		}
	}
}

}
