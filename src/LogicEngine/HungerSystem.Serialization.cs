/*
 * Persists HungerSystem in several formats. Every format handles CurrentState in one of three
 * ways: absent, a registered static object written by ID, or an ordinary object written in full
 * the first time and by hash afterwards. Positional binary (SerializeBin/DeserializeBin) must be
 * read in exactly the order written. Version-safe binary tags each field with two keys and an end
 * position, so fields with no reader can be skipped. Save/Load writes typed FSItem records.
 * Serialize, Deserialize, LoadMod and InitMod use a tagged text form. The byte-array and file
 * entry points consume the leading class-name string before calling the reader overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sirenix.Serialization;

namespace LogicEngine
{
	public partial class HungerSystem
	{
		/// <summary>
		/// Maps a field key to the code that reads that field's value from a version-safe stream.
		/// The table is filled once, in the static constructor.
		/// </summary>
		private delegate void DReadHungerSystemField(GBufferReader br, HungerSystem obj);

		static Dictionary<string, DReadHungerSystemField> ReadField = new Dictionary<string, DReadHungerSystemField>();

		static HungerSystem()
		{
			// Each field is registered under two keys, one built from its name and type and one
			// from a numeric pair. These match the two keys SerializeBinVersionSafe writes before
			// every field.
			ReadField[Utils.GetHash("Sustenance", "int")] = ReadField[Utils.GetHash(0x25DE5AD2A802304FL, 0x0000000000000001L)] = delegate (GBufferReader br, HungerSystem obj)
			{
				obj.Sustenance = br.ReadInt32();
			};
			ReadField[Utils.GetHash("CurrentState", "HungerState")] = ReadField[Utils.GetHash(0x15DE60EE33023C30L, 0x7FDE617C9F023D8FL)] = delegate (GBufferReader br, HungerSystem obj)
			{
				int n = 0;
				n = br.ReadInt32();
				// The leading int selects the form. -1 means null, -2 means a static ID follows,
				// and any other value is a hash. That hash either names an object already read
				// from this stream or comes before a type name and that object's fields.
				if (n == -1)
					obj.CurrentState = null;
				else if (n == -2)
				{
					// A static ID of zero, or one that is not in ClassCreator.StaticObjects,
					// leaves CurrentState null.
					long id = br.ReadInt64();
					if (id != 0)
						if (ClassCreator.StaticObjects.ContainsKey(id))
							obj.CurrentState = (HungerState)ClassCreator.StaticObjects[id];
						else
							obj.CurrentState = null;
					else
						obj.CurrentState = null;
				}
				else
				{
					if (br.ContainReadObject(n))
					{
						obj.CurrentState = (HungerState)br.GetReadObject(n);
					}
					else
					{
						obj.CurrentState = ClassCreator.Create(br.ReadString()) as HungerState;
						if (obj.CurrentState != null)
						{
							// The object is registered before its fields are read, so any
							// reference back to the same hash inside them resolves to this object.
							br.AddToReadObject(n, obj.CurrentState);
							obj.CurrentState.DeserializeBinVersionSafe(br);
						}
					}
				}
			};
			ReadField[Utils.GetHash("MinValue", "int")] = ReadField[Utils.GetHash(0x2FDE6E921202807DL, 0x0000000000000001L)] = delegate (GBufferReader br, HungerSystem obj)
			{
				obj.MinValue = br.ReadInt32();
			};
			ReadField[Utils.GetHash("MaxValue", "int")] = ReadField[Utils.GetHash(0x4FDE6E97C50281C9L, 0x0000000000000001L)] = delegate (GBufferReader br, HungerSystem obj)
			{
				obj.MaxValue = br.ReadInt32();
			};
		}

		public void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		public byte[] SerializeBin()
		{
			using (GBufferWriter bs = new GBufferWriter())
			{
				SerializeBin(bs);
				return bs.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bs = new GBufferWriter())
			{
				SerializeBin(bs);
				return Utils.CompressData(bs.ToArray());
			}
		}

		public void SerializeBin(GBufferWriter bw)
		{
			// The class-name string is the header that the byte-array readers skip. The fields
			// follow in the fixed order Sustenance, CurrentState, MinValue, MaxValue, and
			// DeserializeBin(GBufferReader) must read them in that order.
			bw.Write("HungerSystem");
			bw.Write(Sustenance);
			if (CurrentState == null)
				bw.Write(-1);
			else if (CurrentState.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CurrentState.Static_ObjectID);
			}
			else
			{
				// HashID is the back-reference key. bw remembers saved hashes, so a state shared
				// by several objects in one write is serialized only the first time.
				int n = CurrentState.HashID;
				bw.Write(n);
				if (!bw.ContainSavedObject(n))
				{
					bw.AddToSaveObject(n);
					CurrentState.SerializeBin(bw);
				}
			}
			bw.Write(MinValue);
			bw.Write(MaxValue);
		}

		public void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bs = new GBufferWriter())
			{
				SerializeBinVersionSafe(bs);
				return bs.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bs = new GBufferWriter())
			{
				SerializeBinVersionSafe(bs);
				return Utils.CompressData(bs.ToArray());
			}
		}

		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			int n;
			int nvalue;
			bw.Write("HungerSystem");
			// Field count. DeserializeBinVersionSafe loops this many times, so it must match the
			// number of field blocks below.
			bw.Write(4);
			// Each block is laid out as numeric-pair key, name/type key, end-position slot, then
			// the value. The reader tries the first key, then the second, and otherwise jumps to
			// the end position.
			bw.Write(Utils.GetHash(0x25DE5AD2A802304FL, 0x0000000000000001L));
			bw.Write(Utils.GetHash("Sustenance", "int"));
			// The slot is first written as a placeholder. After the value, the writer seeks back,
			// overwrites the slot with the position just past the value, and resumes there. For
			// example, a value ending at position P stores P in the slot and writing continues at
			// P.
			n = bw.Position;
			bw.Write(n);
			bw.Write(Sustenance);
			nvalue = bw.Position;
			bw.Position = n;
			bw.Write(nvalue);
			bw.Position = nvalue;
			bw.Write(Utils.GetHash(0x15DE60EE33023C30L, 0x7FDE617C9F023D8FL));
			bw.Write(Utils.GetHash("CurrentState", "HungerState"));
			n = bw.Position;
			bw.Write(n);
			if (CurrentState == null)
				bw.Write(-1);
			else if (CurrentState.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(CurrentState.Static_ObjectID);
			}
			else
			{
				int nHash = CurrentState.HashID;
				bw.Write(nHash);
				if (!bw.ContainSavedObject(nHash))
				{
					bw.AddToSaveObject(nHash);
					CurrentState.SerializeBinVersionSafe(bw);
				}
			}
			// The end position covers the whole nested state, so a reader that has no handler for
			// this field skips the embedded object as well.
			nvalue = bw.Position;
			bw.Position = n;
			bw.Write(nvalue);
			bw.Position = nvalue;
			bw.Write(Utils.GetHash(0x2FDE6E921202807DL, 0x0000000000000001L));
			bw.Write(Utils.GetHash("MinValue", "int"));
			n = bw.Position;
			bw.Write(n);
			bw.Write(MinValue);
			nvalue = bw.Position;
			bw.Position = n;
			bw.Write(nvalue);
			bw.Position = nvalue;
			bw.Write(Utils.GetHash(0x4FDE6E97C50281C9L, 0x0000000000000001L));
			bw.Write(Utils.GetHash("MaxValue", "int"));
			n = bw.Position;
			bw.Write(n);
			bw.Write(MaxValue);
			nvalue = bw.Position;
			bw.Position = n;
			bw.Write(nvalue);
			bw.Position = nvalue;
		}

		public void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(File.ReadAllBytes(fileName));
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(data))
			{
				// Skips the class-name header; the reader overload starts at the Sustenance value.
				bs.ReadString();
				DeserializeBin(bs);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(Utils.DecompressData(data)))
			{
				bs.ReadString();
				DeserializeBin(bs);
			}
		}

		/// <summary>
		/// Reads by position.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			int n = 0;
			Sustenance = br.ReadInt32();
			n = br.ReadInt32();
			if (n == -1)
				CurrentState = null;
			else if (n == -2)
			{
				long id = br.ReadInt64();
				if (id != 0)
					if (ClassCreator.StaticObjects.ContainsKey(id))
						CurrentState = (HungerState)ClassCreator.StaticObjects[id];
					else
						CurrentState = null;
				else
					CurrentState = null;
			}
			else
			{
				// n is the writer's HashID for the state. An already-read hash reuses that
				// instance, so a shared state stays shared after loading.
				if (br.ContainReadObject(n))
				{
					CurrentState = (HungerState)br.GetReadObject(n);
				}
				else
				{
					// The state is created from the type name in the stream and registered under n
					// before its fields are read, as in the version-safe reader.
					CurrentState = ClassCreator.Create(br.ReadString()) as HungerState;
					if (CurrentState != null)
					{
						br.AddToReadObject(n, CurrentState);
						CurrentState.DeserializeBin(br);
					}
				}
			}
			MinValue = br.ReadInt32();
			MaxValue = br.ReadInt32();
		}

		public static HungerSystem DeserializeObject(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(data))
			{
				bs.ReadString();
				return DeserializeObject(bs);
			}
		}

		public static HungerSystem DeserializeObject(GBufferReader br)
		{
			HungerSystem obj = new HungerSystem();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// Expects the class-name header to be consumed already, then reads the field count and
		/// each field block. Any exception stops reading, is logged through Error.AddError and
		/// makes the result false; fields read before it stay applied.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool result = true;
			try
			{
				int nfcount = br.ReadInt32();
				for (int i = 0; i < nfcount; ++i)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				result = false;
				Error.AddError(e.Message);
			}
			return result;
		}

		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// n0 is the numeric-pair key and n1 the name/type key, in the order
			// SerializeBinVersionSafe writes them. nEnd is the absolute position just past the
			// value.
			string n0 = br.ReadString();
			string n1 = br.ReadString();
			int nEnd = br.ReadInt32();
			if (ReadField.ContainsKey(n0))
			{
				ReadField[n0](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashID HungerSystem." + n1 + " not found. Try load by hashName...");
			if (ReadField.ContainsKey(n1))
			{
				ReadField[n1](br, this);
				return;
			}
			Error.AddError("DeserializeBinVersionSafe: HashName HungerSystem." + n1 + " not found. Goto next field.");
			// A field with no matching reader is skipped by jumping to its stored end position, so
			// the remaining fields still load.
			br.Position = nEnd;
		}

		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(data))
			{
				// Skips the class-name header written by SerializeBinVersionSafe.
				bs.ReadString();
				DeserializeBinVersionSafe(bs);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(Utils.DecompressData(data)))
			{
				bs.ReadString();
				DeserializeBinVersionSafe(bs);
			}
		}

		public static HungerSystem DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader bs = new GBufferReader(data))
			{
				bs.ReadString();
				return DeserializeObjectVersionSafe(bs);
			}
		}

		public static HungerSystem DeserializeObjectVersionSafe(GBufferReader br)
		{
			HungerSystem obj = new HungerSystem();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		public void CalcMaxSize(ProgressCalc pc)
		{
			// Counts one unit each for the opening and closing records, plus one per nonzero
			// field, mirroring the records Save writes. An ordinary state not yet counted adds its
			// own units through recursion.
			pc.MaxValue++;
			if (Sustenance != 0)
				pc.IncMax(1);
			if (CurrentState != null)
			{
				// A static state, or a state already counted (tracked by GetHashCode in
				// pc.ObjSet), adds a single reference unit.
				if (CurrentState.HungerState_ObjectID != 0)
				{
					pc.IncMax();
				}
				else if (!pc.ObjSet.Contains(CurrentState.GetHashCode()))
				{
					pc.ObjSet.Add(CurrentState.GetHashCode());
					CurrentState.CalcMaxSize(pc);
				}
				else
				{
					pc.IncMax();
				}
			}
			if (MinValue != 0)
				pc.IncMax(1);
			if (MaxValue != 0)
				pc.IncMax(1);
			pc.MaxValue++;
		}

		public void Save(string fileName, ProgressCalc prg = null)
		{
			// CalcMaxSize sets prg's maximum before any record is written.
			if (prg != null) CalcMaxSize(prg);
			byte[] data_buf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The hash is this object's GetHashCode as an unsigned decimal string, the same
				// form Load parses from Hash fields.
				Save(fs, "HungerSystem", "6FDE5ACDD2022DED", unchecked((uint)this.GetHashCode()).ToString());
				data_buf = fs.ToArray();
			}
			File.WriteAllBytes(fileName, data_buf);
		}

		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "HungerSystem", "6FDE5ACDD2022DED", unchecked((uint)this.GetHashCode()).ToString());
			}
		}

		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// An empty objID writes a bare opening record without class and field IDs.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6FDE5ACDD2022DED", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// Zero-valued ints are not written, and Load then leaves those members as they were.
			// Loading a saved 0 into a new object therefore gives 30, -100 or 300.
			if (Sustenance != 0)
				fs.Write(new FSItem('P') { Name = "Sustenance", FieldType = "Int", FieldID = "25DE5AD2A802304F", Value = Sustenance.ToString() });
			if (CurrentState != null)
			{
				// A state takes one of three forms: a static state by StaticID, an unseen ordinary
				// state nested in full (tracked by GetHashCode in fs.ObjSet), or a repeat as a 'P'
				// record carrying only the hash.
				if (CurrentState.HungerState_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "CurrentState", ClassID = "7FDE617C9F023D8F", FieldType = "Class", FieldID = "15DE60EE33023C30", StaticID = CurrentState.HungerState_ObjectID.ToString() });
				}
				else if (!fs.ObjSet.Contains(CurrentState.GetHashCode()))
				{
					fs.ObjSet.Add(CurrentState.GetHashCode());
					CurrentState.Save(fs, "CurrentState", "15DE60EE33023C30", unchecked((uint)CurrentState.GetHashCode()).ToString());
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "CurrentState", Hash = unchecked((uint)CurrentState.GetHashCode()).ToString(), ClassID = "7FDE617C9F023D8F", FieldType = "Class", FieldID = "15DE60EE33023C30" });
				}
			}
			if (MinValue != 0)
				fs.Write(new FSItem('P') { Name = "MinValue", FieldType = "Int", FieldID = "2FDE6E921202807D", Value = MinValue.ToString() });
			if (MaxValue != 0)
				fs.Write(new FSItem('P') { Name = "MaxValue", FieldType = "Int", FieldID = "4FDE6E97C50281C9", Value = MaxValue.ToString() });
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		public void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				var src_buf = File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(src_buf, prg))
				{
					Load(fs);
				}
			}
		}

		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		public void Load(FileStringLoader sr)
		{
			// Reads records until the 'E' that closes this object. Records are dispatched by
			// FieldID, and records with unlisted IDs are passed over one at a time.
			while (!sr.EndFile)
			{
				FSItem fsObjV = sr.Read();
				if (fsObjV.Mode == 'E') return;
				switch (fsObjV.FieldID)
				{
					case "25DE5AD2A802304F":
						{
							FSItem fsSustenance = fsObjV;
							// A record of the expected type is applied. Otherwise the following
							// records are discarded up to the 'E' that closes this field ID, or to
							// the end of the file.
							if (fsObjV.FieldType == "Int")
							{
								if (fsSustenance.Mode == 'E' && fsSustenance.FieldID == "25DE5AD2A802304F") break;
								Sustenance = fsSustenance.AsInt();
							}
							else if (fsSustenance.Mode != 'E' || (fsSustenance.Mode == 'E' && fsSustenance.FieldID != "25DE5AD2A802304F"))
							{
								while (true)
								{
									fsSustenance = sr.Read();
									if (fsSustenance.Mode == 'E' && fsSustenance.FieldID == "25DE5AD2A802304F") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
					case "15DE60EE33023C30":
						{
							FSItem fsCurrentState = fsObjV;
							if (fsObjV.FieldType == "Class" && fsObjV.ClassID == "7FDE617C9F023D8F")
							{
								if (fsCurrentState.Mode == 'E' && fsCurrentState.FieldID == "15DE60EE33023C30") break;
								long _ICurrentState_staticID = 0;
								uint _ICurrentState_Hash = 0;
								HungerState _CurrentState = null;
								// Resolution order is: a static ID in ClassCreator.StaticObjects,
								// then a hash already registered in sr.Objects, then, for a nested
								// record that is not 'P', a new HungerState loaded from the
								// following records. A 'P' reference to an unknown hash sets
								// CurrentState to null.
								if (!string.IsNullOrEmpty(fsCurrentState.StaticID) && fsCurrentState.StaticID != "0")
								{
									long.TryParse(fsCurrentState.StaticID, out _ICurrentState_staticID);
								}
								if (_ICurrentState_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_ICurrentState_staticID))
								{
									_CurrentState = (HungerState)ClassCreator.StaticObjects[_ICurrentState_staticID];
								}
								else
								{
									if (!string.IsNullOrEmpty(fsCurrentState.Hash) && fsCurrentState.Hash != "0")
									{
										uint.TryParse(fsCurrentState.Hash, out _ICurrentState_Hash);
									}
									if (_ICurrentState_Hash != 0 && sr.Exists(_ICurrentState_Hash))
									{
										_CurrentState = (HungerState)sr.Objects[_ICurrentState_Hash];
									}
									else if (fsCurrentState.Mode != 'P')
									{
										_CurrentState = new HungerState();
										// Registering before loading lets later hash references in
										// the same file resolve to this instance.
										if (_ICurrentState_Hash != 0) sr.Objects[_ICurrentState_Hash] = _CurrentState;
										_CurrentState.Load(sr);
									}
								}
								CurrentState = _CurrentState;
							}
							else if (fsCurrentState.Mode != 'E' || (fsCurrentState.Mode == 'E' && fsCurrentState.FieldID != "15DE60EE33023C30"))
							{
								while (true)
								{
									fsCurrentState = sr.Read();
									if (fsCurrentState.Mode == 'E' && fsCurrentState.FieldID == "15DE60EE33023C30") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
					case "2FDE6E921202807D":
						{
							FSItem fsMinValue = fsObjV;
							if (fsObjV.FieldType == "Int")
							{
								if (fsMinValue.Mode == 'E' && fsMinValue.FieldID == "2FDE6E921202807D") break;
								MinValue = fsMinValue.AsInt();
							}
							else if (fsMinValue.Mode != 'E' || (fsMinValue.Mode == 'E' && fsMinValue.FieldID != "2FDE6E921202807D"))
							{
								while (true)
								{
									fsMinValue = sr.Read();
									if (fsMinValue.Mode == 'E' && fsMinValue.FieldID == "2FDE6E921202807D") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
					case "4FDE6E97C50281C9":
						{
							FSItem fsMaxValue = fsObjV;
							if (fsObjV.FieldType == "Int")
							{
								if (fsMaxValue.Mode != 'E' || (fsMaxValue.Mode == 'E' && fsMaxValue.FieldID != "4FDE6E97C50281C9"))
									MaxValue = fsMaxValue.AsInt();
							}
							else if (fsMaxValue.Mode != 'E' || (fsMaxValue.Mode == 'E' && fsMaxValue.FieldID != "4FDE6E97C50281C9"))
							{
								while (true)
								{
									fsMaxValue = sr.Read();
									if (fsMaxValue.Mode == 'E' && fsMaxValue.FieldID == "4FDE6E97C50281C9") break;
									if (sr.EndFile) break;
								}
							}
						}
						break;
				}
			}
		}

		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject("HungerSystem");
					{
						try
						{
							// A missing or empty HungerSystem object applies nothing; the root is
							// freed in either case.
							if (r != null && r.Fields != null && r.Fields.Count > 0)
								LoadMod(r);
							return;
						}
						catch (Exception e)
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
		}

		public void LoadMod(ReadItem sr)
		{
			// Only keys present in the text are applied, so the values are laid over the current
			// state rather than replacing it.
			if (sr == null) return;
			long _ICurrentState_id = 0;
			ReadItem _ICurrentState = null;
			if (sr.Exists("Sustenance"))
			{
				Sustenance = sr.ReadInt32("Sustenance");
			}
			if (sr.Exists("CurrentState"))
			{
				_ICurrentState = sr.ReadObject("CurrentState");
				if (_ICurrentState != null)
				{
					// A ValueID replaces CurrentState with a registered object from
					// AllStaticObjects. Without one, the nested fields are applied to the existing
					// CurrentState, and nothing happens if it is null.
					if (_ICurrentState.Exists("ValueID"))
					{
						_ICurrentState_id = _ICurrentState.ReadInt64("ValueID");
						if (_ICurrentState_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(_ICurrentState_id))
							CurrentState = (HungerState)ClassCreator.AllStaticObjects[_ICurrentState_id];
					}
					else
					{
						if (CurrentState != null) CurrentState.LoadMod(_ICurrentState);
					}
				}
			}
			if (sr.Exists("MinValue"))
			{
				MinValue = sr.ReadInt32("MinValue");
			}
			if (sr.Exists("MaxValue"))
			{
				MaxValue = sr.ReadInt32("MaxValue");
			}
		}

		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject("HungerSystem");
					{
						try
						{
							if (r != null && r.Fields != null && r.Fields.Count > 0)
								InitMod(r);
							return;
						}
						catch (Exception e)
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
		}

		/// <summary>
		/// Resolves only a CurrentState ValueID; the numeric fields are left as they are.
		/// </summary>
		public void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			long _ICurrentState_id = 0;
			ReadItem _ICurrentState = null;
			if (sr.Exists("CurrentState"))
			{
				_ICurrentState = sr.ReadObject("CurrentState");
				if (_ICurrentState != null)
				{
					if (_ICurrentState.Exists("ValueID"))
					{
						_ICurrentState_id = _ICurrentState.ReadInt64("ValueID");
						if (_ICurrentState_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(_ICurrentState_id))
							CurrentState = (HungerState)ClassCreator.AllStaticObjects[_ICurrentState_id];
					}
				}
			}
		}

		public string Serialize(string tag_name)
		{
			if (tag_name == "") tag_name = "HungerSystem";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "") tag_name = "HungerSystem";
			if (sw == null)
				sw = new GStringWriter();
			// The text layout is ClassID, then Sustenance, then CurrentState, then MinValue and
			// MaxValue. CurrentState is written either as an ObjectID field or as a Hash field,
			// followed by the nested object the first time that hash is written.
			sw.WriteObject(tag_name);
			{
				sw.WriteField("ClassID", 0x6FDE5ACDD2022DED);
				sw.WriteField("Sustenance", Sustenance);
				if (CurrentState != null)
				{
					if (CurrentState.HungerState_ObjectID != 0)
					{
						sw.WriteField("CurrentState.ObjectID", CurrentState.HungerState_ObjectID);
					}
					else
					{
						sw.WriteField("CurrentState.Hash", CurrentState.GetHashCode());
						if (!sw.ObjSet.Contains(CurrentState.GetHashCode()))
						{
							CurrentState.Serialize(sw, "CurrentState");
							sw.ObjSet.Add(CurrentState.GetHashCode());
						}
					}
				}
				sw.WriteField("MinValue", MinValue);
				sw.WriteField("MaxValue", MaxValue);
			}
			sw.WriteEndObject(tag_name);
		}

		public static HungerSystem Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "") tag_name = "HungerSystem";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem r = sr.RootObject.ReadObject(tag_name);
					{
						try
						{
							if (r != null && r.Fields != null && r.Fields.Count > 0)
							{
								HungerSystem o = new HungerSystem();
								// If the ClassID differs from this class's, the returned object
								// keeps its default values.
								if (r.ReadInt64("ClassID") == 0x6FDE5ACDD2022DED)
									o.Deserialize(r, isStatic);
								return o;
							}
							return null;
						}
						catch (Exception e)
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
			return null;
		}

		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// CurrentState is reset first, so a record without any CurrentState entry leaves it
			// null.
			CurrentState = null;
			if (sr != null)
			{
				int _ICurrentState_id = 0;
				long _ICurrentState_staticID = 0;
				// With isStatic, a nonzero StaticObjectID becomes this object's ID and registers
				// it in AllStaticObjects unless that ID is already present.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					HungerSystem_ObjectID = sr.ReadInt64("StaticObjectID");
					if (HungerSystem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(HungerSystem_ObjectID))
						ClassCreator.AllStaticObjects[HungerSystem_ObjectID] = this;
				}
				Sustenance = sr.ReadInt32("Sustenance");
				if (sr.Exists("CurrentState.ObjectID"))
				{
					_ICurrentState_staticID = sr.ReadInt64("CurrentState.ObjectID");
					if (_ICurrentState_staticID != 0 && ClassCreator.StaticObjects.ContainsKey(_ICurrentState_staticID))
					{
						CurrentState = (HungerState)ClassCreator.StaticObjects[_ICurrentState_staticID];
					}
				}
				else if (sr.Exists("CurrentState") || sr.Exists("CurrentState.Hash"))
				{
					// A hash this reader has already seen reuses the same state. Otherwise a new
					// state is read from the nested CurrentState object and registered under the
					// hash if it is nonzero.
					_ICurrentState_id = sr.ReadInt32("CurrentState.Hash");
					if (_ICurrentState_id != 0 && sr.StringReader.Exists(_ICurrentState_id))
					{
						CurrentState = (HungerState)sr.StringReader.Objects[_ICurrentState_id];
					}
					else
					{
						CurrentState = new HungerState();
						ReadItem _ICurrentState = sr.ReadObject("CurrentState");
						CurrentState.Deserialize(_ICurrentState, isStatic);
						if (_ICurrentState_id != 0)
							sr.StringReader.Objects[_ICurrentState_id] = CurrentState;
					}
				}
				MinValue = sr.ReadInt32("MinValue");
				MaxValue = sr.ReadInt32("MaxValue");
			}
		}
	}
}
