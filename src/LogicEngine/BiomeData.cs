/*
 * Holds one reference to a Biome and saves or restores it in several formats: a list of packed
 * dictionaries, a compact binary stream, a binary stream with tagged fields that can skip unknown
 * ones, a text item stream, and a tagged string format that also accepts mod overlays. Every
 * format writes the Biome in one of three forms: absent, a registered static object named by its
 * id, or an object keyed by an identity number. An object in the last form has its full body
 * written only the first time it is reached, and later references point back to it, so shared
 * Biome instances come back shared. Each reader must be paired with its own writer. The byte-array
 * readers skip the leading type-name string that the matching writer puts first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogicEngine
{
	public class BiomeData : IPackable, IClonable
	{
		/// <summary>
		/// Static hook called with each instance made by the parameterless constructor, including
		/// those built by UnPack and the static deserializers; the copy constructor does not call
		/// it.
		/// </summary>
		public static Action<BiomeData> OnObjectCreated = null;
		/// <summary>
		/// Pack_ID records the pack run that last packed this object and Pack_Num its entry in that
		/// run's list, so a later reference in the same run becomes a back-reference instead of a
		/// new entry.
		/// </summary>
		public int Pack_Num;
		public long Pack_ID;
		public BiomeData PrototypeObject;
		/// <summary>
		/// Nonzero only after Deserialize reads a StaticObjectID with isStatic set; exposed as
		/// Static_ObjectID, which makes Pack emit an id reference instead of an entry.
		/// </summary>
		public long BiomeData_ObjectID = 0;
		private delegate void DReadBiomeDataField(GBufferReader br, BiomeData obj);
		/// <summary>
		/// Maps field keys to reader delegates for the version-safe reader; each field is stored
		/// under two keys, its hash key and its name key, so DeserializeFieldVersionSafe can match
		/// either one.
		/// </summary>
		private static Dictionary<string, DReadBiomeDataField> ReadField;
		static BiomeData(  )
		{
			ReadField = new Dictionary<string, DReadBiomeDataField>(  );
			// Decodes the Biome value: -1 means null; -2 means an int64 static id, which becomes
			// null when it is zero or unregistered; any other value is an identity number that
			// reuses an instance already read, or else reads a class name, creates that class and
			// reads its body version-safe. If ClassCreator cannot create a Biome, the field stays
			// null and the body is not read.
			ReadField[Utils.GetHash( "Biome", "Biome" )] = ReadField[Utils.GetHash( 526403407144474295L, 3106764442751569491L )] =
				( GBufferReader br, BiomeData obj ) => // + Class. Indexed
				{
					{
						Int32 NextFieldPos = 0;
						NextFieldPos = br.ReadInt32(  );
						if( NextFieldPos == -1 )
						{
							obj.Biome = null;
							return;
						}
						else if( NextFieldPos == -2 )
						{
							long StaticObjectID = br.ReadInt64(  );
							if( StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey( StaticObjectID ) )
							{
								obj.Biome = (Biome)ClassCreator.StaticObjects[StaticObjectID];
							}
							else
							{
								obj.Biome = null;
							}
							return;
						}
						else
						{
							if( br.ContainReadObject( NextFieldPos ) )
							{
								obj.Biome = (Biome)br.GetReadObject( NextFieldPos );
								return;
							}
							else
							{
								obj.Biome = ClassCreator.Create( br.ReadString(  ) ) as Biome;
								if( obj.Biome != null )
								{
									// Registered before the body is read, so a reference back to
									// this Biome inside its own body resolves to the same
									// instance.
									br.AddToReadObject( NextFieldPos, obj.Biome );
									obj.Biome.DeserializeBinVersionSafe( br );
								}
							}
							return;
						}
					}
				};
		}
		public Biome Biome;
		/// <summary>
		/// Identity number used as the binary back-reference key; zero means not yet assigned.
		/// </summary>
		int hashID = 0;
		public string EditorObjectName { get; set; }
		public long Static_ObjectID
		{
			get
			{
				return BiomeData_ObjectID;
			}
		}
		public int HashID
		{
			get
			{
				// Instances made by the copy constructor never set hashID, so it is assigned here
				// on first use and the write goes through Interlocked.Exchange.
				if( hashID == 0 )
				{
					Interlocked.Exchange( ref hashID, ClassCreator.NewHash );
				}
				return hashID;
			}
		}
		public BiomeData(  )
		{
			hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }
		public virtual void GetFieldList( List <object> list, bool goInDeep = false )
		{
		}
		public virtual void GetAbilityFieldList( List <object> list, bool goInDeep = false )
		{
		}
		~BiomeData(  )
		{
		}
		/// <summary>
		/// Shallow copy: this object ends up sharing the source's Biome instance. A null source
		/// leaves this object unchanged.
		/// </summary>
		public void CopyFrom( BiomeData obj )
		{
			if( obj == null )
			{
				return;
			}
			this.Biome = obj.Biome;
		}
		/// <summary>
		/// Deep copy, except that a Biome registered in ClassCreator.StaticObjects is shared
		/// instead of copied. Pack fields, hashID and the OnObjectCreated call are not carried
		/// over.
		/// </summary>
		public BiomeData( BiomeData obj )
		{
			if( obj == null )
			{
				return;
			}
			if( obj.Biome != null )
			{
				if( ClassCreator.StaticObjects.ContainsKey( obj.Biome.Static_ObjectID ) )
				{
					this.Biome = obj.Biome;
				}
				else
				{
					this.Biome = new Biome( obj.Biome );
				}
			}
			else
			{
				this.Biome = null;
			}
		}
		public void Clear(  )
		{
			this.Biome.Clear(  );
		}
		public BiomeData Clone(  )
		{
			return new BiomeData( this );
		}
		public object CloneObject(  )
		{
			return new BiomeData( this );
		}
		public List <Dictionary <string, object> > PackObject(  )
		{
			List <Dictionary <string, object> > PackList = new List <Dictionary <string, object> >(  );
			// ClassCreator.NewPackID gives each pack run a new id, so Pack_ID marks from earlier
			// runs never match the new one.
			long PackID = ClassCreator.NewPackID(  );
			Pack( PackList, PackID );
			return PackList;
		}
		/// <summary>
		/// Returns a reference string "ClassName#N". Static objects use their static id as N. An
		/// object already packed in this run (same packID) uses its earlier Pack_Num. Any other
		/// object gets a new list entry, with N set to the number Global.AddItem returns.
		/// </summary>
		public object Pack( List <Dictionary <string, object> > packList, long packID )
		{
			string ClassName = this.GetType(  ).Name;
			if( ( Static_ObjectID != 0 ) && ( ClassCreator.StaticObjects.ContainsKey( Static_ObjectID ) ) )
			{
				return ClassName + "#" + Static_ObjectID;
			}
			else if( Pack_ID == packID )
			{
				return ClassName + "#" + Pack_Num;
			}
			else
			{
				Dictionary <string, object> Data = new Dictionary <string, object>(  );
				int Num = Global.AddItem( packList, Data );
				// Pack_ID is set before Biome is packed, so a cycle that leads back here during
				// the nested Pack takes the back-reference branch instead of recursing.
				Pack_ID = packID;
				Pack_Num = Num;
				Data.Add( "Pack_Num", Num );
				if( Biome != null )
				{
					Data["Biome"] = Biome.Pack( packList, packID );
				}
				return ClassName + "#" + Num;
			}
		}
		/// <summary>
		/// The root object is always entry 0. objList maps entry numbers to the instances already
		/// built, so shared entries come back as one object. Returns null for a null or empty list
		/// or a null first entry.
		/// </summary>
		public static BiomeData UnPackObject( List <Dictionary <string, object> > packList )
		{
			if( ( packList != null ) && ( packList.Count > 0 ) && ( packList[0] != null ) )
			{
				Dictionary <int, object> objList = new Dictionary <int, object>(  );
				BiomeData item = (BiomeData)UnPack( packList, 0, objList );
				return item;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// An id whose upper 32 bits are nonzero is treated as a static id and resolved only
		/// through StaticObjects. Otherwise it is a list index: for example, id 3 gives Num 3,
		/// which returns objList[3] if that is set or builds from packList[3]. An unregistered
		/// static id or an index past the list returns null.
		/// </summary>
		public static object UnPack( List <Dictionary <string, object> > packList, long id, Dictionary <int, object> objList )
		{
			if( ( id >> 32 ) != 0 )
			{
				if( ClassCreator.StaticObjects.ContainsKey( id ) )
				{
					return ClassCreator.StaticObjects[id];
				}
			}
			else
			{
				int Num = (int)id;
				object ret;
				if( objList.TryGetValue( Num, out ret ) )
				{
					return ret;
				}
				if( Num < packList.Count )
				{
					Dictionary <string, object> DictData = packList[Num] as Dictionary <string, object>;
					BiomeData item = new BiomeData(  );
					// The item is stored in objList before its Biome is read, so entries that
					// refer back to this one resolve to it.
					objList[Num] = item;
					if( DictData.TryGetValue( "Pack_Num", out ret ) )
					{
						// Only Pack_Num is restored; Pack_ID stays 0, so the next Pack run still
						// treats the object as new.
						item.Pack_Num = Convert.ToInt32( ret );
					}
					if( DictData.TryGetValue( "Biome", out ret ) )
					{
						item.Biome = (Biome)ClassCreator.UnPack( ret, packList, objList );
					}
					return item;
				}
			}
			return null;
		}
		public void SerializeToBinFile( string fileName )
		{
			File.WriteAllBytes( fileName, SerializeBin(  ) );
		}
		public void SerializeToBinFileZip( string fileName )
		{
			File.WriteAllBytes( fileName, Utils.CompressData( SerializeBin(  ) ) );
		}
		public byte[] SerializeBin(  )
		{
			using( GBufferWriter bw = new GBufferWriter(  ) )
			{
				SerializeBin( bw );
				return bw.ToArray(  );
			}
		}
		public byte[] SerializeBinZip(  )
		{
			using( GBufferWriter bw = new GBufferWriter(  ) )
			{
				SerializeBin( bw );
				return Utils.CompressData( bw.ToArray(  ) );
			}
		}
		/// <summary>
		/// Writes the type name, then the Biome as -1, as -2 followed by its long static id, or as
		/// its HashID. The full body follows the HashID only the first time this writer meets that
		/// hash. For example, if two objects share a Biome with HashID 42, the first write gives 42
		/// plus the body and the second gives only 42.
		/// </summary>
		public void SerializeBin( GBufferWriter bw )
		{
			bw.Write( "BiomeData" );
			{
				if( Biome == null )
				{
					bw.Write( -1 );
				}
				else if( Biome.Static_ObjectID != 0 )
				{
					bw.Write( -2 );
					bw.Write( Biome.Static_ObjectID );
				}
				else
				{
					int HashID = Biome.HashID;
					bw.Write( HashID );
					if( !bw.ContainSavedObject( HashID ) )
					{
						bw.AddToSaveObject( HashID );
						Biome.SerializeBin( bw );
					}
				}
			}
		}
	
		public void SerializeToBinFileVersionSafe( string fileName )
		{
			File.WriteAllBytes( fileName, SerializeBinVersionSafe(  ) );
		}
		public void SerializeToBinFileVersionSafeZip( string fileName )
		{
			File.WriteAllBytes( fileName, Utils.CompressData( SerializeBinVersionSafe(  ) ) );
		}
		public byte[] SerializeBinVersionSafe(  )
		{
			using( GBufferWriter bw = new GBufferWriter(  ) )
			{
				SerializeBinVersionSafe( bw );
				return bw.ToArray(  );
			}
		}
		public byte[] SerializeBinVersionSafeZip(  )
		{
			using( GBufferWriter bw = new GBufferWriter(  ) )
			{
				SerializeBinVersionSafe( bw );
				return Utils.CompressData( bw.ToArray(  ) );
			}
		}
		/// <summary>
		/// Layout: type name, field count, then for each field its hash key, its name key, an int
		/// slot holding the stream position where the field ends, and the value encoded as in
		/// SerializeBin. Readers use the slot to skip fields they do not recognise.
		/// </summary>
		public void SerializeBinVersionSafe( GBufferWriter bw )
		{
			bw.Write( "BiomeData" );
			// Must equal the number of fields written below, because DeserializeBinVersionSafe
			// reads exactly this many.
			int FieldCounter = 1;
			bw.Write( FieldCounter );
			bw.Write( Utils.GetHash( 526403407144474295L, 3106764442751569491L ) );
			bw.Write( Utils.GetHash( "Biome", "Biome" ) );
			// Writes the current position as a placeholder. It is overwritten once the value's
			// length is known.
			int ptr = bw.Position;
			bw.Write( ptr );
			if( Biome == null )
			{
				bw.Write( -1 );
			}
			else if( Biome.Static_ObjectID != 0 )
			{
				bw.Write( -2 );
				bw.Write( Biome.Static_ObjectID );  // отдельно на такие ссылки по ID
			}
			else
			{
				int HashID = Biome.HashID;
				bw.Write( HashID );
				if( !bw.ContainSavedObject( HashID ) )
				{
					bw.AddToSaveObject( HashID );
					Biome.SerializeBinVersionSafe( bw );
				}
			}
			// Back-patching step: if the slot sits at 40 and the value ends at 52, then 52 is
			// written at 40 and writing resumes at 52. Skipping the final seek would make later
			// writes overwrite the value.
			int newptr = bw.Position;
			bw.Position = ptr;
			bw.Write( newptr );
			bw.Position = newptr;
		}

		public void DeserializeFromBinFile( string fileName )
		{
			if( File.Exists( fileName ) )
			{
				DeserializeBin( File.ReadAllBytes( fileName ) );
			}
		}
		public void DeserializeFromBinFileZip( string fileName )
		{
			if( File.Exists( fileName ) )
			{
				DeserializeBin( Utils.DecompressData( File.ReadAllBytes( fileName ) ) );
			}
		}
		/// <summary>
		/// The leading type name is read and discarded without being checked against this class.
		/// </summary>
		public void DeserializeBin( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( data, 0 ) )
			{
				br.ReadString(  );
				DeserializeBin( br );
			}
		}
		public void DeserializeBinZip( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( Utils.DecompressData( data ), 0 ) )
			{
				br.ReadString(  );
				DeserializeBin( br );
			}
		}
		/// <summary>
		/// Expects the stream to be placed just after the type name. It reads the same three forms
		/// SerializeBin writes, and a nested Biome's class name is read here before its body.
		/// </summary>
		public void DeserializeBin( GBufferReader br )
		{
			Int32 NextFieldPos = 0;
			NextFieldPos = br.ReadInt32(  );
			if( NextFieldPos == -1 )
			{
				Biome = null;
				return;
			}
			else if( NextFieldPos == -2 )
			{
				long StaticObjectID = br.ReadInt64(  );
				if( StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey( StaticObjectID ) )
				{
					Biome = (Biome)ClassCreator.StaticObjects[StaticObjectID];
				}
				else
				{
					Biome = null;
				}
				return;
			}
			else
			{
				if( br.ContainReadObject( NextFieldPos ) )
				{
					Biome = (Biome)br.GetReadObject( NextFieldPos );
					return;
				}
				else
				{
					Biome = ClassCreator.Create( br.ReadString(  ) ) as Biome;
					if( Biome != null )
					{
						// Registration comes before reading the body so that back-references
						// inside it resolve to this instance.
						br.AddToReadObject( NextFieldPos, Biome );
						// The nested body is read with the plain reader.
						Biome.DeserializeBin( br );
					}
				}
				return;
			}
		}
		public static BiomeData DeserializeObject( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( data, 0 ) )
			{
				br.ReadString(  );
				return DeserializeObject( br );
			}
		}
		/// <summary>
		/// The stream must already be placed past the type name; the byte-array overload handles
		/// that.
		/// </summary>
		public static BiomeData DeserializeObject( GBufferReader br )
		{
			BiomeData _res = new BiomeData(  );
			_res.DeserializeBin( br );
			return _res;
		}
		
		/// <summary>
		/// Reads the field count and then each field. Any exception stops the loop and is logged
		/// through Error.AddError, and the method returns false; fields read before the failure
		/// keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe( GBufferReader br )
		{
			bool _res = true;
			try
			{
				int num = br.ReadInt32(  );
				for( int i = 0; i < num; i++ )
				{
					DeserializeFieldVersionSafe( br );
				}
			}
			catch( Exception err )
			{
				_res = false;
				Error.AddError( err.Message );
			}
			return _res;
		}
		/// <summary>
		/// Chooses a reader by the hash key first, then by the name key. If neither matches, it
		/// jumps to the stored end position, so only unknown fields are skipped without being
		/// decoded.
		/// </summary>
		void DeserializeFieldVersionSafe( GBufferReader br )
		{
			string HashID = br.ReadString(  );
			string HashName = br.ReadString(  );
			Int32 NextFieldPos = br.ReadInt32(  );
			if( ReadField.ContainsKey( HashID ) )
			{
				ReadField[HashID]( br, this );
			}
			else
			{
				Error.AddError( "DeserializeBinVersionSafe: HashID BiomeData." + HashName + " not found. Try load by hashName..." );
				if( ReadField.ContainsKey( HashName ) )
				{
					ReadField[HashName]( br, this );
				}
				else
				{
					Error.AddError( "DeserializeBinVersionSafe: HashName BiomeData." + HashName + " not found. Goto next field." );
					br.Position = NextFieldPos;
				}
			}
		}
		public void DeserializeFromBinFileVersionSafeZip( string fileName )
		{
			if( File.Exists( fileName ) )
			{
				DeserializeBinVersionSafe( Utils.DecompressData( File.ReadAllBytes( fileName ) ) );
			}
		}
		public void DeserializeFromBinFileVersionSafe( string fileName )
		{
			if( File.Exists( fileName ) )
			{
				DeserializeBinVersionSafe( File.ReadAllBytes( fileName ) );
			}
		}
		/// <summary>
		/// The true/false result of the stream overload is dropped here, so callers of this
		/// overload see failures only through Error.
		/// </summary>
		public void DeserializeBinVersionSafe( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( data, 0 ) )
			{
				br.ReadString(  );
				DeserializeBinVersionSafe( br );
			}
		}
		public void DeserializeBinVersionSafeZip( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( Utils.DecompressData( data ), 0 ) )
			{
				br.ReadString(  );
				DeserializeBinVersionSafe( br );
			}
		}
		public static BiomeData DeserializeObjectVersionSafe( byte[] data )
		{
			using( GBufferReader br = new GBufferReader( data, 0 ) )
			{
				br.ReadString(  );
				return DeserializeObjectVersionSafe( br );
			}
		}
		public static BiomeData DeserializeObjectVersionSafe( GBufferReader br )
		{
			BiomeData _res = new BiomeData(  );
			_res.DeserializeBinVersionSafe( br );
			return _res;
		}
		/// <summary>
		/// Adds progress units along the same branches that Save(fs, ...) takes: one before and one
		/// after this object, plus 1 for a Biome with a nonzero Biome_ObjectID or one already
		/// counted, and otherwise the Biome's own count. ObjSet, keyed by GetHashCode, makes a
		/// shared Biome count only once.
		/// </summary>
		public void CalcMaxSize( ProgressCalc pc )
		{
			pc.MaxValue++;
			if( Biome != null )
			{
				if( Biome.Biome_ObjectID != 0 )
				{
					pc.IncMax( 1 );
				}
				else
				{
					if( !pc.ObjSet.Contains( Biome.GetHashCode() ) )
					{
						pc.ObjSet.Add( Biome.GetHashCode() );
						Biome.CalcMaxSize( pc );
					}
					else
					{
						pc.IncMax( 1 );
					}
				}
			}
			pc.MaxValue++;
		}
		/// <summary>
		/// When a ProgressCalc is given, the progress total is computed before saving. Save builds
		/// the data in memory and then writes the file; SaveStr hands the file name to the saver
		/// instead.
		/// </summary>
		public void Save( string fileName, ProgressCalc prg = null )
		{
			if( prg != null )
			{
				CalcMaxSize( prg );
			}
			byte[] data = null;
			using( FileStringSaver fs = new FileStringSaver( prg ) )
			{
				Save( fs, "BiomeData", "531AC464C906C0C1", ((uint)GetHashCode()).ToString(  ) );
				data = fs.ToArray(  );
			}
			File.WriteAllBytes( fileName, data );
		}
		public void SaveStr( string fileName, ProgressCalc prg = null )
		{
			if( prg != null )
			{
				CalcMaxSize( prg );
			}
			using( FileStringSaver fs = new FileStringSaver( fileName, prg ) )
			{
				Save( fs, "BiomeData", "531AC464C906C0C1", ((uint)GetHashCode()).ToString(  ) );
			}
		}
		/// <summary>
		/// Emits an 'O' item, then the Biome, then an 'E' item with the same objID, which ends the
		/// object for Load. An empty objID gives an 'O' item with no class or field ids. The Biome
		/// is written as a 'P' item with its static id, as a nested object the first time its hash
		/// is seen, or as a 'P' item carrying that hash.
		/// </summary>
		public void Save( FileStringSaver fs, string objName, string objID, string objHash, string key = "" )
		{
			if( objID != "" ) fs.Write( new FSItem( 'O' ) { Name = objName, FieldType = "Class", ClassID = "531AC464C906C0C1", FieldID = objID, KeyValue = key, Hash = objHash } );
			else fs.Write( new FSItem( 'O' ) { Name = objName, KeyValue = key, Hash = objHash } );
			
			if( Biome != null )
			{
				if( Biome.Biome_ObjectID != 0 )
				{
					fs.Write( new FSItem( 'P' ) { Name = "Biome", ClassID = "2B1D71CCE3058E53", FieldType = "Class", FieldID="074E291C1B66D6B7", StaticID = Biome.Biome_ObjectID.ToString() } );
				}
				else
				{
					if( !fs.ObjSet.Contains( Biome.GetHashCode() ) )
					{
						fs.ObjSet.Add( Biome.GetHashCode() );
						Biome.Save( fs, "Biome", "074E291C1B66D6B7", ((uint)Biome.GetHashCode()).ToString() );
					}
					else
					{
						fs.Write( new FSItem( 'P' ) { Name = "Biome", Hash = ((uint)Biome.GetHashCode()).ToString(), ClassID = "2B1D71CCE3058E53", FieldType = "Class", FieldID = "074E291C1B66D6B7" } );
					}
				}
			}
			
			fs.Write( new FSItem( 'E' ) { Name = objName, FieldID = objID } );
		}
		public void Load( string fileName, ProgressCalc prg = null )
		{
			if( File.Exists( fileName ) )
			{
				using( FileStringLoader fs = new FileStringLoader( File.ReadAllBytes( fileName ), prg ) )
				{
					Load( fs );
				}
			}
		}
		public void LoadStr( string fileName, ProgressCalc prg = null )
		{
			if( File.Exists( fileName ) )
			{
				using( FileStringLoader fs = new FileStringLoader( fileName, prg ) )
				{
					Load( fs );
				}
			}
		}
		/// <summary>
		/// Reads items until this object's 'E' item or the end of the file. Items whose FieldID is
		/// not the Biome field's id are ignored one at a time.
		/// </summary>
		public void Load( FileStringLoader sr )
		{
			while( !sr.EndFile )
			{
				FSItem it = sr.Read(  );
				if( it.Mode == 'E' )
				{
					break;
				}
				if( it.FieldID == "074E291C1B66D6B7" )
				{
					FSItem i = it;
					if( i.FieldType == "Class" && i.ClassID == "2B1D71CCE3058E53" )
					{
						if( !( ( i.Mode == 'E' ) && ( i.FieldID == "074E291C1B66D6B7" ) ) )
						{
							Int64 Static_ID = 0;
							UInt32 PointerID = 0;
							Biome obj = null;
							// The static id is checked first; only when it is zero or unregistered
							// does the loader fall back to the object hash.
							if( !String.IsNullOrEmpty( i.StaticID ) && i.StaticID != "0" )
							{
								Int64.TryParse( i.StaticID, out Static_ID );
							}
							if( Static_ID != 0    &&  ClassCreator.StaticObjects.ContainsKey( Static_ID ) )
							{
								obj = (Biome)ClassCreator.StaticObjects[Static_ID];
							}
							else
							{
								if( !String.IsNullOrEmpty( i.Hash ) && i.Hash != "0" )
								{
									UInt32.TryParse( i.Hash, out PointerID );
								}
								// A hash seen earlier reuses that object. A 'P' item with an
								// unknown hash leaves Biome null.
								if( PointerID != 0 && sr.Exists( PointerID ) )
								{
									obj = (Biome)sr.Objects[PointerID];
								}
								else if( i.Mode != 'P' )
								{
									obj = new Biome(  );
									if( PointerID != 0 )
									{
										// The new object is stored under its hash before its
										// nested items are loaded, so later 'P' items can find it.
										// obj.Load then consumes items up to the nested object's
										// own 'E'.
										sr.Objects[PointerID] = obj;
									}
									obj.Load( sr );
								}
							}
							Biome = obj;
						}
					}
					else
					{
						// A Biome item with an unexpected class is skipped by reading up to the
						// 'E' item that carries the Biome field id.
						if( ( ( i.Mode != 'E' ) || ( ( i.Mode == 'E' ) && ( i.FieldID != "074E291C1B66D6B7" ) ) ) )
						{
							do
							{
								i = sr.Read(  );
							}
							while( !sr.EndFile && !( ( i.Mode == 'E' ) && ( i.FieldID == "074E291C1B66D6B7" ) ) );
						}
					}
				}
			}
		}
		/// <summary>
		/// Applies the overlay only when a "BiomeData" object with at least one field is found. The
		/// root object is freed in finally whether or not the overlay throws.
		/// </summary>
		public void LoadMod( string data )
		{
			using( GStringReader sr = new GStringReader( data ) )
			{
				if( sr.RootObject != null )
				{
					ReadItem mr = sr.RootObject.ReadObject( "BiomeData" );
					try
					{
						if( ( mr != null ) && ( mr.Fields != null ) && ( mr.Fields.Count > 0 ) )
						{
							LoadMod( mr );
						}
					}
					catch( Exception e )
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free(  );
					}
				}
			}
		}
		/// <summary>
		/// Overlays values onto the existing object. A ValueID replaces the Biome with an entry
		/// from AllStaticObjects, and an unknown or zero id leaves it unchanged. Without a ValueID
		/// the nested item is passed to the current Biome's LoadMod, so the Biome must already be
		/// non-null.
		/// </summary>
		public void LoadMod( ReadItem sr )
		{
			if( sr == null )
			{
				return;
			}
			Int64 StaticObjectID = 0;
			ReadItem s = null;
			if( sr.Exists( "Biome" ) )
			{
				s = sr.ReadObject( "Biome" );
				if( s != null )
				{
					if( s.Exists( "ValueID" ) )
					{
						StaticObjectID = s.ReadInt64( "ValueID" );
						if( StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey( StaticObjectID ) )
						{
							Biome = (Biome)ClassCreator.AllStaticObjects[StaticObjectID];
						}
					}
					else
					{
						this.Biome.LoadMod( s );
					}
				}
			}
		}
		public void InitMod( string data )
		{
			using( GStringReader sr = new GStringReader( data ) )
			{
				if( sr.RootObject != null )
				{
					ReadItem mr = sr.RootObject.ReadObject( "BiomeData" );
					try
					{
						if( ( mr != null ) && ( mr.Fields != null ) && ( mr.Fields.Count > 0 ) )
						{
							InitMod( mr );
						}
					}
					catch( Exception e )
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free(  );
					}
				}
			}
		}
		/// <summary>
		/// Accepts only ValueID references into AllStaticObjects; any nested Biome data without a
		/// ValueID is ignored.
		/// </summary>
		public void InitMod( ReadItem sr )
		{
			if( sr == null )
			{
				return;
			}
			Int64 StaticObjectID = 0;
			ReadItem s = null;
			if( sr.Exists( "Biome" ) )
			{
				s = sr.ReadObject( "Biome" );
				if( s != null && s.Exists( "ValueID" ) )
				{
					StaticObjectID = s.ReadInt64( "ValueID" );
					if( StaticObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey( StaticObjectID ) )
					{
						Biome = (Biome)ClassCreator.AllStaticObjects[StaticObjectID];
					}
				}
			}
		}
		public string Serialize( string tag_name )
		{
			if( tag_name == "" )
			{
				tag_name = "BiomeData";
			}
			using( GStringWriter sw = new GStringWriter(  ) )
			{
				Serialize( sw, tag_name );
				return sw.ToString(  );
			}
		}
		/// <summary>
		/// Writes the tag, ClassID 0, and then either "Biome.ObjectID" for a Biome with a nonzero
		/// Biome_ObjectID, or "Biome.Hash" followed by a nested "Biome" object. The nested object
		/// is written only if this writer's ObjSet has not yet recorded that hash.
		/// </summary>
		public void Serialize( GStringWriter sw, string tag_name )
		{
			if( tag_name == "" )
			{
				tag_name = "BiomeData";
			}
			if( sw == null )
			{
				sw = new GStringWriter(  );
			}
			sw.WriteObject( tag_name );
			sw.WriteField( "ClassID", 0 );
			if( Biome != null )
			{
				if( Biome.Biome_ObjectID != 0 )
				{
					sw.WriteField( "Biome.ObjectID", Biome.Biome_ObjectID );
				}
				else
				{
					sw.WriteField( "Biome.Hash", Biome.GetHashCode(  ) );
					if( !sw.ObjSet.Contains( Biome.GetHashCode(  ) ) )
					{
						Biome.Serialize( sw, "Biome" );
						sw.ObjSet.Add( Biome.GetHashCode(  ) );
					}
				}
			}
			sw.WriteEndObject( tag_name );
		}
		/// <summary>
		/// Returns null when the data has no root or the tag is missing or empty. When the tag is
		/// present but its ClassID is not 0, a new object is returned with no fields filled.
		/// </summary>
		public static BiomeData Deserialize( string data, string tag_name, bool isStatic = false )
		{
			if( tag_name == "" )
			{
				tag_name = "BiomeData";
			}
			using( GStringReader sr = new GStringReader( data ) )
			{
				if( sr.RootObject != null )
				{
					ReadItem mr = sr.RootObject.ReadObject( tag_name );
					try
					{
						if( ( mr != null ) && ( mr.Fields != null ) && ( mr.Fields.Count > 0 ) )
						{
							BiomeData item = new BiomeData(  );
							if( mr.ReadInt64( "ClassID" ) == 0 )
							{
								item.Deserialize( mr, isStatic );
							}
							return item;
						}
					}
					catch( Exception e )
					{
						throw e;
					}
					finally
					{
						sr.RootObject.Free(  );
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Sets Biome to null first, so a missing field reads back as null. With isStatic set, this
		/// instance is registered under StaticObjectID in AllStaticObjects unless that id is
		/// already taken.
		/// </summary>
		public void Deserialize( ReadItem sr, bool isStatic = false )
		{
			Biome = null;
			if( sr != null )
			{
				Int32 PointerID = 0;
				Int64 StaticObjectID = 0;
				if( sr.Exists( "StaticObjectID" ) && isStatic )
				{
					BiomeData_ObjectID = sr.ReadInt64( "StaticObjectID" );
					if( BiomeData_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey( BiomeData_ObjectID ) )
					{
						ClassCreator.AllStaticObjects[BiomeData_ObjectID] = this;
					}
				}
				// A Biome.ObjectID is resolved against StaticObjects; when that id is zero or not
				// registered, Biome stays null.
				if( sr.Exists( "Biome.ObjectID" ) )
				{
					StaticObjectID = sr.ReadInt64( "Biome.ObjectID" );
					if( StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey( StaticObjectID ) )
					{
						Biome = (Biome)ClassCreator.StaticObjects[StaticObjectID];
					}
				}
				else if( sr.Exists( "Biome" ) || sr.Exists( "Biome.Hash" ) )
				{
					PointerID = sr.ReadInt32( "Biome.Hash" );
					// A hash already seen reuses that object. Otherwise the nested "Biome" object
					// is read and then stored under the hash, so later references to it share the
					// instance.
					if( PointerID != 0 && sr.StringReader.Exists( PointerID ) )
					{
						Biome = (Biome)sr.StringReader.Objects[PointerID];
					}
					else
					{
						Biome = new Biome(  );
						ReadItem SubObj = sr.ReadObject( "Biome" );
						Biome.Deserialize( SubObj, isStatic );
						if( PointerID != 0 )
						{
							sr.StringReader.Objects[PointerID] = Biome;
						}
					}
				}
			}
		}
	}
}
