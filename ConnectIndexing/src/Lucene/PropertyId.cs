namespace Connect.Indexing.Lucene
{
    /// <summary>
    /// Provides definition of Property identifier.
    /// </summary>
    public class PropertyId
    {
        /// <summary>
        /// Constructor with provider and moniker identifier.
        /// </summary>
        public PropertyId(string providerId, string moniker)
        {
            // Both values are stored as given, including null, and cannot be changed after
            // construction.
            this.ProviderId = providerId;
            this.Moniker = moniker;
        }

        /// <summary>
        /// Provider identifier.
        /// </summary>
        public string ProviderId { get; private set; }

        /// <summary>
        /// Query expression identifier or full query to be executed.
        /// </summary>
        public string Moniker { get; private set; }
    }
}
