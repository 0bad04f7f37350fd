namespace Connect.Indexing.Lucene
{
    using global::Lucene.Net.Search;

    /// <summary>
    /// Derives from BooleanClause to carry Property values.
    /// </summary>
    internal class SearchClause : BooleanClause
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public SearchClause()
            : this(null, null)
        {
        }

        /// <summary>
        /// Constructor that sets Clause with a Query and Occur instance.
        /// </summary>
        public SearchClause(Query query, Occur occur)
            : this(query, occur, false)
        {
        }

        /// <summary>
        /// Constructor that sets Clause with a Query and Occur instance and informs
        /// on the Invert operation required of clause.
        /// </summary>
        public SearchClause(Query query, Occur occur, bool invert)
            : base(query, occur)
        {
            // Invert is fixed at construction and has no public setter, so a clause must be
            // rebuilt to change it; the base constructor's Query and Occur are set independently
            // of this flag.
            this.Invert = invert;
        }

        /// <summary>
        /// Informs on operation required to invert a search clause.
        /// </summary>
        public bool Invert { get; private set; }
    }
}
