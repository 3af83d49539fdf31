using Sellaza.Epayment.DotNetExtensions.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Sellaza.Epayment.DotNetExtensions
{
    /// <summary>
    /// Culture related utilities
    /// </summary>
    public static class Cultures
    {
		[ThreadStatic] private static Stack<ThreadCultures> cultureStack;

		/// <summary>
		/// Singleton of en-US culture
		/// </summary>
        public static CultureInfo UsCulture { get { if (usCulture == null) usCulture = new CultureInfo("en-US"); return usCulture; } }

		/// <summary>
		/// Singleton of "de-CH" culture
		/// </summary>
		public static CultureInfo SwissGermanCulture { get { if (swissGermanCulture == null) swissGermanCulture = new CultureInfo("de-CH"); return swissGermanCulture; } }

		/// <summary>
		/// Singleton of "fr-CH" culture
		/// </summary>
		public static CultureInfo SwissFrenchCulture { get { if (swissFrenchCulture == null) swissFrenchCulture = new CultureInfo("fr-CH"); return swissFrenchCulture; } }

		/// <summary>
		/// Singleton of "it-CH" culture
		/// </summary>
		public static CultureInfo SwissItalianCulture { get { if (swissItalianCulture == null) swissItalianCulture = new CultureInfo("it-CH"); return swissItalianCulture; } }

		private static CultureInfo usCulture;
		private static CultureInfo swissGermanCulture;
		private static CultureInfo swissFrenchCulture;
		private static CultureInfo swissItalianCulture;

        /// <summary>
        /// Temporarily change the culture to a different one. The culture and UI culture need to be popped together.
        /// 
        /// If no UI culture name is given, the UI culture is set to the same culture.
        /// </summary>
		/// <param name="cultureName">The culture name, such as "de-CH"</param>
        public static void PushAndSetNewThreadCultures(string cultureName, string uiCultureName = null)
        {
            if(cultureStack == null)
            {
                cultureStack = new Stack<ThreadCultures>();
            }

            cultureStack.Push(new ThreadCultures { Culture = Thread.CurrentThread.CurrentCulture, UICulture = Thread.CurrentThread.CurrentUICulture });

			CultureInfo newCulture = new CultureInfo(cultureName);
			Thread.CurrentThread.CurrentCulture = newCulture;
			if (uiCultureName != null)
			{
				CultureInfo newUICulture = new CultureInfo(uiCultureName);
				Thread.CurrentThread.CurrentUICulture = newUICulture;
			}
			else
			{
				Thread.CurrentThread.CurrentUICulture = newCulture;
			}
        }

        /// <summary>
        /// Pop the thread cultures to restore the culture and UI culture.
        /// </summary>
        public static void PopThreadCultures()
        {
            Assertions.Assert(cultureStack != null && cultureStack.Count > 0, "A culture was pushed on the stack");

            ThreadCultures cultures = cultureStack.Pop();

            Thread.CurrentThread.CurrentCulture = cultures.Culture;
            Thread.CurrentThread.CurrentUICulture = cultures.UICulture;
        }

		private class ThreadCultures
        {
            public CultureInfo Culture;
            public CultureInfo UICulture;
        }
    }
}
