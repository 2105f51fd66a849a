/*
 * Holds the program's single Game instance as static state and saves or restores it in four
 * formats: plain binary, version-safe binary with a header per field, a record stream through
 * FileStringSaver and FileStringLoader, and tagged text through GStringWriter and GStringReader.
 * The binary formats also have compressed-file variants. Every format writes the Game either as a
 * static object ID, resolved on load through ClassCreator.StaticObjects, or as a key plus the full
 * object the first time that key is seen. A shared instance is therefore written once, and later
 * references reuse it. The OnBefore and OnAfter actions let callers hook in around saves and
 * loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;
using System.Diagnostics;

namespace LogicEngine
{
    public static class SM
    {
        /// <summary>
        /// Returns the directory of the running executable with a trailing backslash. When the path
        /// contains "file:\", the first six characters (the length of that prefix) are dropped.
        /// </summary>
        public static string SourcePath
        {
            get 
            {
                string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
                if (path.IndexOf(@"file:\") > -1)
                {
                    path = path.Substring(6);
                }

                return path;
            }
        }

        private delegate void DReadSMField(GBufferReader br);
        /// <summary>
        /// Maps a field key read from a version-safe stream to the reader that restores that field;
        /// fields with keys not found here are skipped by DeserializeFieldVersionSafe.
        /// </summary>
        private static Dictionary<string, DReadSMField> ReadField = new Dictionary<string, DReadSMField>();

        public static GameLogic GameLogic;
        public static Game Game = null;

        public static Action OnBeforeSerialize;
        public static Action OnAfterSerialize;
        public static Action OnBeforeDeserialize;
        public static Action OnAfterDeserialize;

        /// <summary>
        /// Registers the Game reader under both keys that SerializeBinVersionSafe writes for the
        /// field, so a stream can be matched by its ID key or, failing that, by its name key.
        /// </summary>
        static SM()
        {
            ReadField[Utils.GetHash("Game", "Game")] = ReadField[Utils.GetHash(5028383335366332273, 6276544531937014241)] = (GBufferReader br) =>
            {
                int classID = 0;
                classID = br.ReadInt32();
                // A class ID of -1 marks a null Game.
                if (classID == -1)
                {
                    Game = null;
                    return;

                }

                // A class ID of -2 is followed by a static object ID; an ID of 0, or one not
                // registered in ClassCreator.StaticObjects, leaves Game null.
                if (classID == -2)
                {
                    long sid = br.ReadInt64();
                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                    {
                        Game = (Game)ClassCreator.StaticObjects[sid];
                        return;
                    }

                    Game = null;
                    return;
                }

                // A class ID already read earlier in this stream refers to the same object, so
                // that object is reused instead of being read again.
                if (br.ContainReadObject(classID))
                {
                    Game = (Game)br.GetReadObject(classID);
                    return;

                }

                // Otherwise a type name follows. The object is created from it and registered
                // under its class ID before its own fields are read, so references back to it
                // inside those fields resolve to this instance. If creation fails or yields
                // another type, Game stays null and the object's fields are not read.
                Game = ClassCreator.Create(br.ReadString()) as Game;

                if (Game != null)
                {
                    br.AddToReadObject(classID, Game);
                    Game.DeserializeBinVersionSafe(br);
                }

                return;
            };
        }

        public static void InitValues()
        {
        }

        public static void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
        
        public static void Clear()
        {
            Game = null;
        }

        public static void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        public static void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        public static byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Writes the markers the readers expect: -1 for null, -2 plus the static ID, or the HashID
        /// followed by the object's data the first time that ID is saved by this writer. A repeat
        /// writes only the ID.
        /// </summary>
        public static void SerializeBin(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();

            //Game
            if (Game == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Game.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write((long)(Game.Static_ObjectID));
                }
                else
                {
                    int classID = Game.HashID;
                    bw.Write(classID);

                    if (!bw.ContainSavedObject(classID))
                    {
                        bw.AddToSaveObject(classID);
                        Game.SerializeBinVersionSafe(bw);
                    }
                }
            }

            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        public static void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        public static void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        public static byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Writes a field count of 1, then the Game field as ID key, name key, an end-position slot
        /// and the value. The slot is filled last with the absolute position after the value, so a
        /// reader that doesn't know the field can jump straight past it. For example, a slot at 40
        /// with the value ending at 57 receives 57, and the writer then returns to 57.
        /// </summary>
        public static void SerializeBinVersionSafe(GBufferWriter bw)
        {
            if (OnBeforeSerialize != null) OnBeforeSerialize();

            bw.Write(1);

            //Game
            bw.Write(Utils.GetHash(5028383335366332273, 6276544531937014241));
            bw.Write(Utils.GetHash("Game", "Game"));

            // The current position is written only to reserve the slot, which is overwritten once
            // the value's end is known.
            int writePos = bw.Position;
            bw.Write(writePos);

            if (Game == null)
            {
                bw.Write((int)(-1));
            }
            else
            {
                if (Game.Static_ObjectID != 0)
                {
                    bw.Write((int)(-2));
                    bw.Write((long)(Game.Static_ObjectID));
                }
                else
                {
                    int classID = Game.HashID;
                    bw.Write((int)classID);

                    if (!bw.ContainSavedObject(classID))
                    {
                        bw.AddToSaveObject(classID);
                        Game.SerializeBinVersionSafe(bw);
                    }
                }
            }

            // This holds the end position, not a length, which matches how
            // DeserializeFieldVersionSafe uses it as the next read position.
            int fieldSize = bw.Position;

            bw.Position = writePos;
            bw.Write((int)fieldSize);
            bw.Position = fieldSize;

            if (OnAfterSerialize != null) OnAfterSerialize();
        }

        /// <summary>
        /// A missing file is ignored and leaves Game unchanged; the same holds for the other file
        /// loaders below.
        /// </summary>
        public static void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public static void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads one Game entry in the plain binary layout. Unlike the version-safe reader, this
        /// method reads no field header and catches no errors.
        /// </summary>
        public static void DeserializeBin(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            int classID = 0;
            //Game
            classID = br.ReadInt32();
            if (classID == -1)
            {
                Game = null;

            }
            else if (classID == -2)
            {
                long sid = br.ReadInt64();
                if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                {
                    Game = (Game)ClassCreator.StaticObjects[sid];
                }
                else
                {
                    Game = null;
                }

            }
            else
            {

                if (br.ContainReadObject(classID))
                {
                    Game = (Game)br.GetReadObject(classID);

                }
                else
                {
                    Game = ClassCreator.Create(br.ReadString()) as Game;

                    if (Game != null)
                    {
                        br.AddToReadObject(classID, Game);
                        Game.DeserializeBinVersionSafe(br);
                    }
                }
            }

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        /// <summary>
        /// Returns false when any read throws and logs only the message. Fields read before the
        /// failure keep their new values, so Game may already have been replaced.
        /// </summary>
        public static bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool result = true;
            try
            {
                int fieldCount = br.ReadInt32();

                int curField = 0;
                while (curField < fieldCount)
                {
                    DeserializeFieldVersionSafe(br);
                    curField++;
                }
            }
            catch (Exception e)
            {
                result = false;
                Error.AddError(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Reads a field header and dispatches by the ID key, then by the name key. A field that
        /// neither key matches is skipped by moving to the saved end position. The OnBefore and
        /// OnAfter deserialize actions fire once per field here, not once per stream.
        /// </summary>
        private static void DeserializeFieldVersionSafe(GBufferReader br)
        {
            if (OnBeforeDeserialize != null) OnBeforeDeserialize();

            string hashID = br.ReadString();
            string hashName = br.ReadString();
            int nextReadPos = br.ReadInt32();

            if (ReadField.ContainsKey(hashID))
            {
                ReadField[hashID](br);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID SM." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName](br);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName SM." + hashName + " not found. Goto next field.");
                    br.Position = nextReadPos;
                }
            }

            if (OnAfterDeserialize != null) OnAfterDeserialize();
        }

        public static void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        public static void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        public static void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                DeserializeBinVersionSafe(br);
            }
        }
        
        public static void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Adds to the progress maximum the number of records Save will write: one each for the
        /// opening and closing records, and one for a static or repeated Game. The first time a
        /// Game's hash code is seen, whatever Game.CalcMaxSize adds is counted instead. pc.ObjSet
        /// is filled the same way Save fills fs.ObjSet, so both skip the same repeats.
        /// </summary>
        private static void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Game != null)
            {
                if (Game.Game_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Game.GetHashCode()))
                    {
                        pc.ObjSet.Add(Game.GetHashCode());
                        Game.CalcMaxSize(pc);
                            }
                    else
                    {
                        pc.IncMax(1);
                    }
                }
            }
            pc.MaxValue++;
        }

        /// <summary>
        /// Computes the progress maximum first when a progress object is given, builds the whole
        /// record stream in memory, then writes the file in one call. SaveStr instead hands the
        /// file name to the saver.
        /// </summary>
        public static void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] saveData = null;

            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "SM", "2FC867FA71010F31");
                saveData = fs.ToArray();
            }
            File.WriteAllBytes(fileName, saveData);
        }

        public static void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "SM", "2FC867FA71010F31");
            }
        }

        /// <summary>
        /// Writes an 'O' record that opens the object, then the Game field, then an 'E' record that
        /// closes it. The Game is written as a 'P' reference with its static ID, as a full nested
        /// object keyed by its hash code the first time that code is seen, or afterwards as a 'P'
        /// reference carrying only that hash.
        /// </summary>
        public static void Save(FileStringSaver fs, string objName, string objID, string key = "")
        {
            fs.Write(new FSItem('O') { Name = objName, FieldID = objID, ListType = "None", FieldType = "Dynamic", ClassID = "2FC867FA71010F31", KeyValue = key });
            if (Game != null)
            {
                if (Game.Game_ObjectID != 0)
                {
                    fs.Write(new FSItem('P') { Name = "Game", ClassID = "571AC3FF4B06B1E1", FieldType = "Class", FieldID = "45C8680083010F71", StaticID = Game.Game_ObjectID.ToString() });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Game.GetHashCode()))
                    {
                        fs.ObjSet.Add(Game.GetHashCode());
                        // The hash code is cast to uint, so the key text is never negative and
                        // matches the uint parsing in Load.
                        Game.Save(fs, "Game", "45C8680083010F71", ((uint)Game.GetHashCode()).ToString());
                            }
                    else
                    {
                        fs.Write(new FSItem('P') { Name = "Game", Hash = ((uint)Game.GetHashCode()).ToString(), ClassID = "571AC3FF4B06B1E1", FieldType = "Class", FieldID = "45C8680083010F71" });
                    }
                }
            }
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fl = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(fl);
                }
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }

        /// <summary>
        /// Reads records until end of file or the first 'E' record and acts only on the Game field
        /// ID; records for other fields are passed over one at a time.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {

                FSItem obj = sr.Read();
                if (obj.Mode == 'E') return;

                string fieldID = obj.FieldID;

                if (fieldID == "45C8680083010F71")
                {
                    FSItem prop = obj;

                    // Resolves the Game from the static ID first, then from an object already
                    // loaded under the same hash, and finally by reading a new Game from the
                    // following records. A 'P' record that matches neither lookup creates nothing,
                    // so Game becomes null.
                    if (obj.FieldType == "Class" && obj.ClassID == "571AC3FF4B06B1E1")
                    {
                        if (prop.Mode == 'E' && prop.FieldID == "45C8680083010F71") continue;

                        long objID = 0;
                        uint hashID = 0;
                        Game fieldValue = null;

                        // A missing or unparsable ID leaves objID or hashID at 0, which skips the
                        // matching lookup.
                        if (!string.IsNullOrEmpty(prop.StaticID) && prop.StaticID != "0")
                        {
                            long.TryParse(prop.StaticID, out objID);
                        }

                        if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
                        {
                            fieldValue = (Game)ClassCreator.StaticObjects[objID];

                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(prop.Hash) && prop.Hash != "0")
                            {
                                uint.TryParse(prop.Hash, out hashID);
                            }

                            if (hashID != 0 && sr.Exists(hashID))
                            {
                                fieldValue = (Game)sr.Objects[hashID];
                            }
                            else
                            {
                                if (prop.Mode != 'P')
                                {
                                    fieldValue = new Game();

                                    // Registering the object before Load lets records inside it
                                    // that refer back to the same hash reuse this instance.
                                    if (hashID != 0)
                                    {
                                        sr.Objects[hashID] = fieldValue;
                                            }

                                    fieldValue.Load(sr);
                                }
                            }
                        }

                        Game = fieldValue;
                        continue;
                        }
                    else if (prop.Mode != 'E' || (prop.Mode == 'E' && prop.FieldID != "45C8680083010F71"))
                    {
                    // A Game field of an unexpected type is skipped by reading up to its closing
                    // 'E' record or to the end of file.
                    do
                        {
                        prop = sr.Read();
                        if (prop.Mode == 'E' && prop.FieldID == "45C8680083010F71")
                        {
                            break;
                        }

                        if (sr.EndFile) break;
                    } while (true);
                    }
                }
            }
        }

        public static string Serialize()
        {
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, "SM");
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the tag, then either Game.ObjectID for a static Game, or Game.Hash followed by
        /// the nested object the first time that hash code appears in sw.ObjSet. An empty tag name
        /// falls back to "SM".
        /// </summary>
        public static void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "SM";
            }

            if (sw == null)
            {
                sw = new GStringWriter();
            }

            sw.WriteObject(tag_name);


            if (Game != null)
            {
                if (Game.Game_ObjectID != 0)
                {
                    sw.WriteField("Game.ObjectID", Game.Game_ObjectID);
                }
                else
                {
                    sw.WriteField("Game.Hash", Game.GetHashCode());
                    if (!sw.ObjSet.Contains(Game.GetHashCode()))
                    {
                        Game.Serialize(sw, "Game");
                        sw.ObjSet.Add(Game.GetHashCode());
                    }
                }
            }


            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses the text, finds the "SM" object and reads it only when it has at least one field;
        /// the root object is freed even if reading throws.
        /// </summary>
        public static void Deserialize(string data)
        {
            using (GStringReader gSr = new GStringReader(data))
            {
                if (gSr.RootObject != null)
                {
                    ReadItem sr = gSr.RootObject.ReadObject("SM");
                    try
                    {
                        if (sr != null)
                        {
                            if (sr.Fields != null)
                            {
                                if (sr.Fields.Count > 0)
                                {
                                    SM.Deserialize(sr, false);
                                }
                            }
                        }
                    }
                    finally
                    {
                        gSr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// A static ID that isn't registered falls through and leaves Game unchanged, and so does a
        /// node with neither key. With a hash, an object already read under it is reused. Otherwise
        /// a new Game is read from the "Game" node and registered under the hash once it has been
        /// read.
        /// </summary>
        public static void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr == null) return;

            int hashID = 0;
            long staticID = 0;

            if (sr.Exists("Game.ObjectID"))
            {
                staticID = (long)(sr.ReadInt64("Game.ObjectID"));
                if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey((long)staticID))
                {
                    Game = (Game)ClassCreator.StaticObjects[(long)staticID];
                    return;
                }
            }
            else if (sr.Exists("Game") || sr.Exists("Game.Hash"))
            {
                hashID = sr.ReadInt32("Game.Hash");
                if (hashID != 0 && sr.StringReader.Exists(hashID))
                {
                    Game = (Game)sr.StringReader.Objects[hashID];
                    return;
                }

                Game = new Game();
                ReadItem node = sr.ReadObject("Game");
                Game.Deserialize(node, isStatic);

                if (hashID != 0)
                {
                    sr.StringReader.Objects[hashID] = Game;
                        }
                        }

        }

    }
}
