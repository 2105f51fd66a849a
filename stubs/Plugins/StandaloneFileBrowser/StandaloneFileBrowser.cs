// Stand-in for the Standalone File Browser (SFB): there is no desktop file dialog here, so every dialog returns as cancelled
// unless a test has set the path it answers with (PathForTest).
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
        /// <summary>Test hook: the path every dialog answers with (null: cancelled).</summary>
        public static string PathForTest;

        /// <summary>No dialog: PathForTest, or no file chosen (empty array).</summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            return PathForTest == null ? new string[0] : new[] { PathForTest };
        }

        /// <summary>No dialog: PathForTest, or no path chosen (empty string).</summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return PathForTest ?? "";
        }
    }
}
