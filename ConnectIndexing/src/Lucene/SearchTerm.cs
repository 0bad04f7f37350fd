namespace Connect.Indexing.Lucene
{
    using global::Lucene.Net.Search;

    /// <summary>
    /// Carries term objects.
    /// </summary>
    internal class SearchTerm
    {
        /// <summary>
        /// Carries Term instance.
        /// </summary>
        public object Term { get; set; }

        /// <summary>
        /// Operator for term evaluation.
        /// </summary>
        public BooleanClause.Occur Operator { get; set; }

        /// <summary>
        /// Informs whether to invert term results.
        /// </summary>
        public bool Invert { get; set; }
    }
}
