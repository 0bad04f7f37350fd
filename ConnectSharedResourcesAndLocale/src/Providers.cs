/*
 * Static readonly, so callers read these ids at run time, not compile time.
 */
namespace Connect.Shared.ResourcesAndLocale
{
	public class Providers
	{
		public static readonly string SYSTEM_PROPERTY_PROVIDER_ID = "system";
		public static readonly string ACAD_PROPERTY_PROVIDER_ID = "AutoCAD";
    }

}
