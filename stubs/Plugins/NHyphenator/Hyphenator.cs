// Stand-in for NHyphenator: its hyphenation pattern files are not here, so text comes back without hyphen marks.
namespace NHyphenator
{
    public enum HyphenatePatternsLanguage
    {
        RuRu,
    }

    /// <summary>Hyphenates words of text by inserting the hyphenate symbol; with no patterns loaded it inserts none.</summary>
    public class Hyphenator
    {
        public Hyphenator(NHyphenator.Loaders.IHyphenatePatternsLoader loader, string hyphenateSymbol) { }

        public string HyphenateText(string text)
        {
            return text;
        }
    }
}

namespace NHyphenator.Loaders
{
    public interface IHyphenatePatternsLoader
    {
    }

    /// <summary>Would read a language's pattern files (English when none is named); none are here.</summary>
    public class ResourceHyphenatePatternsLoader : IHyphenatePatternsLoader
    {
        public ResourceHyphenatePatternsLoader() { }
        public ResourceHyphenatePatternsLoader(HyphenatePatternsLanguage language) { }
    }
}
