// Stand-in for NHyphenator: its hyphenation pattern files are not here, so text comes back without hyphen marks.
namespace NHyphenator
{
    public enum HyphenatePatternsLanguage
    {
        EnUs,
        RuRu,
    }

    /// <summary>Hyphenates words of text by inserting the hyphenate symbol; with no patterns loaded it inserts none.</summary>
    public class Hyphenator
    {
        readonly NHyphenator.Loaders.IHyphenatePatternsLoader loader;
        readonly string hyphenateSymbol;

        public Hyphenator(NHyphenator.Loaders.IHyphenatePatternsLoader loader, string hyphenateSymbol = "&shy;")
        {
            this.loader = loader;
            this.hyphenateSymbol = hyphenateSymbol;
        }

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
        HyphenatePatternsLanguage Language { get; }
    }

    /// <summary>Would read the language's pattern files from the library's resources (American English by default).</summary>
    public class ResourceHyphenatePatternsLoader : IHyphenatePatternsLoader
    {
        public HyphenatePatternsLanguage Language { get; private set; }

        public ResourceHyphenatePatternsLoader() : this(HyphenatePatternsLanguage.EnUs) { }

        public ResourceHyphenatePatternsLoader(HyphenatePatternsLanguage language)
        {
            Language = language;
        }
    }
}
