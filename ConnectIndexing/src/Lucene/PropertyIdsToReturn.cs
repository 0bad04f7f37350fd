using System.Collections.Generic;

namespace Connect.Indexing.Lucene
{
    //<summary>
    //This class is a wrapper around the list of properties to return in a search result
    //This class has one purpose for Lucene indexing, as a result of having to wrap the search result.
    //</summary>
    public class PropertyIdsToReturn
    {
        private List<string> m_propIdsToReturn = new List<string>();
        //<summary>
        //Constructor for the class
        //</summary>
        //<param name="propsToGet"> The property ids to return, or null to return all properties</param>
        public PropertyIdsToReturn(PropertyId[] propsToGet)
        {
            // Null means return everything and leaves the list empty. An empty array is different:
            // nothing is flagged and no ids are listed.
            if (propsToGet == null)
            {
                ReturnAllProperties = true;
                return;
            }
            foreach (PropertyId prop in propsToGet)
            {
                // Each id is stored as "Moniker@ProviderId".
                m_propIdsToReturn.Add(prop.Moniker + "@" + prop.ProviderId);
            }
        }

        public bool ReturnAllProperties
        {
            get;
            private set;
        }

        public List<string> PropertyIdsAsStrings
        {
            get
                {
                  // Returns the internal list itself, so changes by callers change this object.
                  return m_propIdsToReturn;
                }
        }
    }
}
