using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;

namespace LogicEngine
{
    public static class Utils
    {
        private const ulong FnvOffset = 14695981039346656037;
        private const ulong FnvPrime = 1099511628211;

        private static ulong fnv(ulong h, byte b)
        {
            return (h ^ b) * FnvPrime;
        }

        private static ulong fnv(ulong h, long v)
        {
            for (int i = 0; i < 8; i++)
                h = fnv(h, (byte)(v >> (i * 8)));
            return h;
        }

        private static ulong fnv(ulong h, string s)
        {
            foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
                h = fnv(h, b);
            return h;
        }

        /// <summary>
        /// Key of a field in the version-safe binary format from its name and C# type, e.g.
        /// GetHash("ID", "long"): 16 hex digits of a 64-bit FNV-1a hash. Deterministic, so the key
        /// written by SerializeBinVersionSafe finds the reader registered in ReadField.
        /// </summary>
        public static string GetHash(this string name, string type)
        {
            ulong h = fnv(FnvOffset, (byte)'S');
            h = fnv(h, name);
            h = fnv(h, (byte)0);
            h = fnv(h, type);
            return h.ToString("X16");
        }

        /// <summary>
        /// Key of a field from its numeric field hash and type code (1 int, 3 bool, 4 string,
        /// 6 DateTime, 8 long, 10 float, else the class hash of the declared type).
        /// </summary>
        public static string GetHash(this long fieldID, long type)
        {
            ulong h = fnv(FnvOffset, (byte)'L');
            h = fnv(h, fieldID);
            h = fnv(h, type);
            return h.ToString("X16");
        }

        public static byte[] CompressData(this byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress, true))
                    zip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] DecompressData(this byte[] data)
        {
            using (MemoryStream input = new MemoryStream(data))
            using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>
        /// Directory of the application, ending in a separator (callers append file names).
        /// </summary>
        public static string GetCurrAppDir()
        {
            string dir = AppContext.BaseDirectory;
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !dir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                dir += Path.DirectorySeparatorChar;
            return dir;
        }

        public static string String1310Encode(string s)
        {
            return IO.String1310Encode(s);
        }

        public static string Base64Decode(string s)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }

        /// <summary>
        /// Every frame of the exception, e.g. " Method: Foo Line=12 Pos=5 ; ". Line and column read
        /// as 0 without debug symbols.
        /// </summary>
        public static string GetLineNum(this Exception ex)
        {
            StackFrame[] frames = new StackTrace(ex, true).GetFrames();
            string s = "";
            if (frames != null)
                foreach (StackFrame sf in frames)
                    s += " Method: " + sf.GetMethod()?.Name + " Line=" + sf.GetFileLineNumber() + " Pos=" + sf.GetFileColumnNumber() + " ; ";
            return s;
        }

        /// <summary>
        /// "Type.Method()" of the caller; empty when it cannot be found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            try
            {
                var method = new StackFrame(1, false).GetMethod();
                return method.ReflectedType.Name + "." + method.Name + "()";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
