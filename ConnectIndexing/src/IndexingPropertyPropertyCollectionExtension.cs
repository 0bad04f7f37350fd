/*
 * Copies an indexing provider property collection into a dictionary from each property's name to
 * its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Connect.Indexing
{
    public static class IndexingPropertyPropertyCollectionExtension
    {
        public static Dictionary<string, string> ToDictionary(this IndexingProviderPropertyCollection propColl)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>(propColl.Count);
            for(int i=0;i< propColl.Count;i++)
            {
                // Indexer assignment rather than Add means a repeated name keeps its last value
                // instead of throwing.
                dic[propColl[i].Name] = propColl[i].Value;
            }
            return dic;
        }
    }
}
