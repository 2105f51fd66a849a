// Stand-in for the Standalone File Browser (SFB): there is no desktop file dialog here, so every dialog returns as cancelled.
namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>No dialog: no file chosen (empty array).</summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            return new string[0];
        }

        /// <summary>No dialog: no path chosen (empty string).</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return "";
        }
    }
}
