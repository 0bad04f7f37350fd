/*
 * Turns an indexing-layer search result into a content-layer one, copying its bookmark, search
 * time and total hit count and converting its hits into Entity objects.
 */
using Connect.Indexing;

namespace Connect.Content
{
    public class SearchResult
    {
        #region Private Fields...

        /// <summary>
        /// If the internal parameterless constructor is used, every field keeps its default: null
        /// arrays and bookmark, and zero for both counts.
        /// </summary>
        private Entity[] m_hits;
        private long m_searchTime;
        private long m_totalHits;
        private string m_bookmark;
        /// <summary>
        /// Neither constructor fills this, so it stays null until a caller sets
        /// AdditionalSearchHits.
        /// </summary>
        private Entity[] m_additionSearchHits;

        #endregion

        #region Constructors...

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="results"></param>
        public SearchResult(Connect.Indexing.SearchResult results)
        {
            m_bookmark = results.Bookmark;
            m_searchTime = results.SearchTime;
            m_totalHits = results.TotalHits;
            // TotalHits is copied as given and is not worked out from this converted array.
            m_hits = Entity.ToEntities(results.Hits);
        }

        /// <summary>
        /// Added for serialization
        /// </summary>
        internal SearchResult()
        {
        }

        #endregion

        #region Public Properties...

        public Entity[] Hits
        {
            get { return m_hits; }
            set { m_hits = value; }
        }

        public long SearchTime
        {
            get { return m_searchTime; }
            set { m_searchTime = value; }
        }

        public long TotalHits
        {
            get { return m_totalHits; }
            set { m_totalHits = value; }
        }

        public string Bookmark
        {
            get { return m_bookmark; }
            set { m_bookmark = value; }
        }

        /// <summary>
        /// These are additional matches that wouldn't normally be shown
        /// because of security considerations
        /// </summary>
        public Entity[] AdditionalSearchHits
        {
            get { return m_additionSearchHits; }
            set { m_additionSearchHits = value; }
        }
        
        #endregion
    }
}
