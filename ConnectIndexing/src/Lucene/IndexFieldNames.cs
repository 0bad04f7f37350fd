namespace Connect.Indexing.Lucene
{
    using global::Lucene.Net.Documents;
    using System.Collections.Generic;

    /// <summary>
    /// Provides access to standard provider field names that can be used with this provider.
    /// The rules for field names embedded in this provider are that they are formatted in
    /// all lower-case letters, using the short - not fully-qualified - name of the provider
    /// property.
    /// </summary>
    internal static class IndexFieldNames
    {
        /// <summary>
        /// Returns the field name formatted to this provider standard.
        /// </summary>
        /// <param name="propName">The unformatted property name.</param>
        /// <returns>The formatted property name.</returns>
        public static string Format(string propName)
        {
            // ToLower uses the current culture, so the same property name can format differently
            // on machines with different culture settings; a null name throws here.
            return propName.ToLower();
        }

        public static string FormatId(Indexable.Property property)
        {
            return property.Id;
        }

        /// <summary>
        /// Adds the Property assumed to be serialized in the field name, unless it is already listed.
        /// </summary>
        public static void UnformatProperty(Field f, List<Indexable.Property> properties)
        {
            // Matching ignores case, so a field named "Title" and a property with Id "title" count
            // as the same entry and no duplicate is added.
            Indexable.Property p = properties.Find(new System.Predicate<Indexable.Property>((Indexable.Property p1) =>
                {
                    return string.Compare(p1.Id, f.Name(), true) == 0;
                }));

            if (p == null)
            {
                // The field's stored string value and its tokenized flag are passed through, so
                // the rebuilt property reflects how the field was indexed.
                p = Indexable.Property.CreateFromId(f.Name(), f.StringValue(), f.IsTokenized());
                // A null result is skipped, so fields that do not map to a property leave the list
                // unchanged.
                if (p != null)
                    properties.Add(p);
            }
        }
    }
}
