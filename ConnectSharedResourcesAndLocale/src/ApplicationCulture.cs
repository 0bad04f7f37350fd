/*
 * Holds one process-wide UI culture and copies it onto threads, either as the UI culture with
 * culture-independent number formatting, or as both cultures.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Connect.Shared.ResourcesAndLocale
{
	public class ApplicationCulture
	{

		/// <summary>
		/// Starts as the UI culture of whichever thread first touches this class.
		/// </summary>
		private static CultureInfo _appUICulture = Thread.CurrentThread.CurrentUICulture;

		public static string CurrentUICulture
		{
			set
			{
				_appUICulture = new CultureInfo(value);
			}

			get
			{
				return _appUICulture.Name;
			}
		}

		public static void SetThreadCulture(Thread t)
		{
			if (!t.CurrentUICulture.Name.Equals(_appUICulture.Name, StringComparison.InvariantCultureIgnoreCase))
				t.CurrentUICulture = (CultureInfo)_appUICulture.Clone();

			// Clone gives a writable copy, since assigning NumberFormat to a read-only culture
			// would throw; a new NumberFormatInfo formats numbers culture-independently.
			var newCulture = (CultureInfo)t.CurrentCulture.Clone();
			newCulture.NumberFormat = new NumberFormatInfo();
			t.CurrentCulture = newCulture;

		}
		public static void SetThreadCulture()
		{
			SetThreadCulture(Thread.CurrentThread);
		}
		public static void SetThreadCultures(Thread t)
		{
			t.CurrentUICulture = (CultureInfo)_appUICulture.Clone();
			t.CurrentCulture = t.CurrentUICulture;
		}
		public static void SetThreadCultures()
		{
			SetThreadCultures(Thread.CurrentThread);
		}
	}
}
