/*
 * Rewrites outgoing properties through a table of per-moniker rewriters whose keys are lower-cased
 * invariantly, so lookup ignores case. Properties without an entry are returned as they are.
 */
using System;
using System.Collections.Generic;
using Connect.Shared.ResourcesAndLocale;

namespace Connect.Content
{
    public static class OutboundPropertyMapper
    {
        static Dictionary<string, RewriteProperty> m_rewritersByMoniker = new Dictionary<string, RewriteProperty>()
        {
            { Shared.ResourcesAndLocale.Properties.SysProp_AcDbHandle_PropertyMoniker.ToLowerInvariant(), RewriteProperty_AcDbHandle }
        };

        delegate Entity.Property RewriteProperty(Entity.Property prop);

        public static Entity.Property Rewrite(Entity.Property prop)
        {
            if (m_rewritersByMoniker.ContainsKey(prop.Moniker.ToLowerInvariant()))
                prop = m_rewritersByMoniker[prop.Moniker.ToLowerInvariant()](prop);
            return prop;
        }

        static Entity.Property RewriteProperty_AcDbHandle(Entity.Property prop)
        {
            // Rechecks the moniker so a direct call with any other property returns it untouched.
            if (string.Compare(prop.Moniker, Shared.ResourcesAndLocale.Properties.SysProp_AcDbHandle_PropertyMoniker, true) != 0)
                return prop;

            // The AcDbHandle property is replaced by a system-provider ApplicationData property
            // with the same value, and the original object is left unchanged.
            prop = new Entity.Property(Providers.SYSTEM_PROPERTY_PROVIDER_ID, Properties.SysProp_ApplicationData_PropertyMoniker, Properties.SysProp_ApplicationData_PropertyName, prop.Value, Entity.PropertyDef.ValueActionTypes.None);

            return prop;
        }
    }
}
