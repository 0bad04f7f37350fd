/*
 * Supplies a Lucene analyzer whose token streams all come from a WordNumTokenizer over the given
 * reader, ignoring the field name.
 */
using Lucene.Net.Analysis;

namespace Connect.Indexing.Lucene
{
    /// <summary>
    /// <see cref="Analyzer"/> for Indexing and Querying for Words, Numbers, alphanumeric codes
    /// </summary>
    public sealed class elraRoAnalyzer : global::Lucene.Net.Analysis.Analyzer
    {
        public override TokenStream TokenStream(string fieldName, System.IO.TextReader reader)
        {
            return new WordNumTokenizer(reader);
        }

        /// <summary>
        /// This overload and the next are not Analyzer overrides, so callers reach them only
        /// through an elraRoAnalyzer reference; this one passes the extra characters to the
        /// tokenizer.
        /// </summary>
        public TokenStream TokenStream(string fieldName, System.IO.TextReader reader, char[] extraWordChars)
        {
            return new WordNumTokenizer(reader, extraWordChars);
        }

        /// <summary>
        /// Passes the wildcard flag straight to the tokenizer.
        /// </summary>
        public TokenStream TokenStream(string fieldName, System.IO.TextReader reader, bool tokenizeWildcards)
        {
            return new WordNumTokenizer(reader, tokenizeWildcards);
        }
    }   
}
