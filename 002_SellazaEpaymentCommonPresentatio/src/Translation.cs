using System;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sellaza.Epayment.Common.PresentationModel
{
    public static class Translation
    {
        private static CultureInfo targetCulture;
        private static Boolean showTranslationKeys;

        /// <summary>
        /// TargetCulture contains a value of type System.Globalization.CultureInfo
        /// </summary>
        public static CultureInfo TargetCulture
        {
            get { return targetCulture; }
            set
            {
                // Assigning the same culture again neither touches the thread nor raises
                // PropertyChanged.
                if (value != targetCulture)
                {
                    targetCulture = value;
                    // Only the calling thread is switched; other threads keep their own culture.
                    Thread.CurrentThread.CurrentCulture = value; // Format dates, numbers, currency, and so on
                    Thread.CurrentThread.CurrentUICulture = value; // Retrieve resources
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// ShowTranslationKeys contains a value of type System.Boolean
        /// </summary>
        public static Boolean ShowTranslationKeys
        {
            get { return showTranslationKeys; }
            set
            {
                if (value != showTranslationKeys)
                {
                    showTranslationKeys = value;
                    NotifyPropertyChanged();
                }
            }
        }

        static Translation()
        {
            // Starts from the UI culture, so the first change to another culture is always
            // reported.
            targetCulture = Thread.CurrentThread.CurrentUICulture;
        }

        // Disable false positive that ReSharper cannot detect. The event IS used: do not remove it!
        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once EventNeverSubscribedTo.Global
        public static event PropertyChangedEventHandler PropertyChanged;

        public static void NotifyPropertyChanged([CallerMemberName] String propertyName = null)
        {
            // Without subscribers the event is null, and raising it would throw.
            if (PropertyChanged != null)
            {
                // The sender is the type itself, since a static class has no instance.
                PropertyChanged(typeof(Translation), new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
