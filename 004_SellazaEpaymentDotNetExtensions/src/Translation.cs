using System.Threading;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// Static property changed event container for translation classes
	/// </summary>
	static public class Translation
	{
		/// <summary>
		/// Target target culture for translations. If a change is done a PropertyChanged event is raised.
		/// Default value is the UI culture.
		/// </summary>
		public static CultureInfo TargetCulture
		{
			get
			{
				return targetCulture;
			}
			set
			{
				// Setting the same culture raises no event and leaves the thread cultures
				// untouched.
				if (value != targetCulture)
				{
					targetCulture = value;
					// Only the calling thread's cultures are changed; other threads keep theirs.
					Thread.CurrentThread.CurrentCulture = value;
					Thread.CurrentThread.CurrentUICulture = value;
					// Subscribers are notified only after the field and thread cultures are
					// updated, so handlers see the new culture.
					NotifyPropertyChanged("TargetCulture");
				}
			}
		}
		static private CultureInfo targetCulture;

		/// <summary>
		/// If set to true any translation will show its resource key rather
		/// than the text in the target language
		/// </summary>
		public static bool ShowTranslationKeys
		{
			get
			{
				return showTranslationKeys;
			}
			set
			{
				if(value != showTranslationKeys)
				{
					showTranslationKeys = value;
					NotifyPropertyChanged("ShowTranslationKeys");
				}
			}
		}
		private static bool showTranslationKeys;

		/// <summary>
		/// Constructor
		/// </summary>
		static Translation()
		{
			// The default comes from the UI culture of whichever thread first touches this class.
			targetCulture = Thread.CurrentThread.CurrentUICulture;
		}


		/// <summary>
		/// Event to raise propety changed events.
		/// </summary>
		public static event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notify to raise a PropertyChanged event. The propertyName can be omitted if setter of property calls this method like
		/// this: NotifyPropertyChanged()
		/// </summary>
		/// <param name="propertyName">Name of the changed property. Can be omitted if NotifyPropertyChanged() is called within the setter of this property</param>
		public static void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The event is static, so handlers stay referenced until they unsubscribe.
			if (PropertyChanged != null)
			{
				// The sender is the Translation type, since there is no instance.
				PropertyChanged(typeof(Translation), new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
