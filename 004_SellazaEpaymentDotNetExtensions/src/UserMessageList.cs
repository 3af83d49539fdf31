using System;
using System.Collections.Generic;
using System.Collections;

namespace Sellaza.Epayment.DotNetExtensions
{
	/// <summary>
	/// List filled with user messages
	/// </summary>
	public class UserMessageList : ObservableList<UserMessage>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UserMessageList(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Returns whether the list has errors
		/// </summary>
		public bool HasErrors
		{
			get
			{
				// Only Error type messages count; other message types never make this true.
				UserMessage m = Find(delegate(UserMessage item) { return (item.Type == MessageType.Error); });
				return (m != null);
			}
		}

		/// <summary>
		/// Listens to list changed events
		/// </summary>
		protected override void OnListChanged(object sender, ObservableListChangedEventArgs e)
		{
			base.OnListChanged(sender, e);
		}

		/// <summary>
		/// Returns whether the list has a fatal error of the passed issuer
		/// </summary>
		public bool HasFatalErrorsOfIssuer(object issuer)
		{
			// The issuer is matched by reference, not by Equals.
			UserMessage m = Find(delegate (UserMessage item) { return (item.Issuer == issuer && item.Type == MessageType.Error); });
			return (m != null);
		}

		/// <summary>
		/// Remove all messages of the given issuer
		/// </summary>
		public void RemoveAllOfIssuer(object issuer)
		{
			RemoveAll(delegate(UserMessage item) { return item.Issuer == issuer; });
		}

		/// <summary>
		/// Adds a message to the list, but just if list does not already contain the message
		/// </summary>
		public override int Add(UserMessage item)
		{
			// Duplicates are detected with Contains, so equality follows UserMessage's own
			// comparison; -1 signals that nothing was added.
			if (!Contains(item))
			{
				return base.Add(item);
			}
			return -1;
		}

		/// <summary>
		/// Conver this list into text
		/// </summary>
		public string ToText()
		{
			// Messages are joined with the platform newline, one per line.
			return IEnumerables.ToString((IEnumerable)this, Environment.NewLine);
		}

		/// <summary>
		/// Conver this list into text for the passed issuer
		/// </summary>
		public string ToText(object issuer)
		{
			return IEnumerables.ToString((IEnumerable)FindAll(message => (message.Issuer == issuer)), Environment.NewLine);
		}
	}
}
