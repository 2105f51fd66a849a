namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Reads the whole file into memory and hands the bytes to the loader-based Load overload;
        /// a missing file is skipped silently, without an exception.
        /// </summary>
        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                // The using block disposes the loader once Load returns or throws.
                using (FileStringLoader loader = new FileStringLoader(System.IO.File.ReadAllBytes(fileName), prg))
                    Load(loader);
            }
        }

        public static void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                // Unlike Load, this passes the path itself rather than the file's bytes.
                using (FileStringLoader loader = new FileStringLoader(fileName, prg))
                    Load(loader);
            }
        }
    }
}
