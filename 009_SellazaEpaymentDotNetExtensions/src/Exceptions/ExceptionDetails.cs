/*
 * Turns a WCF ExceptionDetail chain into text in one of three forms: XML through
 * ExceptionXElement, a full diagnostic dump, or a short message for users. ToText hands the chain
 * to DumpException, which recurses from the outer detail to the inner ones. It writes each level's
 * properties into one builder and its stack trace into another, then joins them behind a separator
 * line. ToUserText walks the same chain in a loop.
 */
namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Xml.Serialization;
	using Interfaces;
    using System.ServiceModel;
	
	public static class ExceptionDetails
	{
		public static string ToXml(this ExceptionDetail exception, ICryptographer crypt)
		{
			if (exception == null)
				return string.Empty;

			return new ExceptionXElement(exception, false, crypt).ToString();
		}

		public static string ToText(this ExceptionDetail exception, bool showStackTrace = true)
		{
			if (exception == null)
				return string.Empty;

			var messages = new StringBuilder();
			var stackTrace = new StringBuilder();

			// StackTrace and InnerException are left out of the reflection dump because traces and
			// inner levels are written separately; Data and ExtensionData are excluded as well.
			var excludedProperties = new StringList("Data", "InnerException", "StackTrace", "ExtensionData");

			DumpException(exception, showStackTrace, messages, stackTrace, excludedProperties);

			if (showStackTrace)
			{
				messages.AppendLine();
				messages.AppendLine("=========================================================");
				messages.AppendLine();
				messages.Append(stackTrace.ToString());
			}

			return messages.ToString();
		}

		private static void DumpException(ExceptionDetail exception, bool showStackTrace, StringBuilder messages, StringBuilder stackTrace, StringList excludedProperties)
		{
			if (exception == null) return;

			// The dash line separates each level from the one before it; the first level finds the
			// builder empty and gets none.
			if (messages.Length > 0)
			{
				messages.AppendLine("-------------------------------------------------------------------------------------------------------------------------");
			}

			messages.AppendLine("Type" + ": " + exception.Type);
			var exceptionText = Reflections.DumpObject(exception, excludedProperties);
			messages.AppendLine(exceptionText.ChangeIndentation(2, 4));

			if (showStackTrace)
			{
				// Each level is inserted at the front, so traces come out innermost first: for
				// outer A over inner B, the text reads ---> B, B's trace, ---> A, A's trace.
				stackTrace.Insert(0, Environment.NewLine);
                stackTrace.Insert(0, exception.StackTrace);
                stackTrace.Insert(0, Environment.NewLine);
                stackTrace.Insert(0, exception.Type);
				stackTrace.Insert(0, "---> ");
			}

			if (exception.InnerException != null)
			{
				DumpException(exception.InnerException, showStackTrace, messages, stackTrace, excludedProperties);
			}
		}

		public static string ToUserText(this ExceptionDetail exception)
		{
			if (exception == null)
				return string.Empty;

			var message = new StringBuilder(exception.Message);

			var ex = exception;
			// Each inner level adds a new line indented by two spaces, holding its message or,
			// when that is not visible, its type.
			while (ex.InnerException != null)
			{
                if (ex.Type == "VistaDB.Diagnostic.VistaDBException")
                {
                    // No need to dig into exception messages any further:
                    // VistaDB uses a meaningless message about Remoting Proxy.
                    break;
                }
				ex = ex.InnerException;

				message.AppendLine();
                if (ex.Message.IsVisible())
                {
                    message.Append("  " + ex.Message);
                }
                else
                {
                    message.Append("  " + ex.Type);
                }
			}

			return message.ToString();
		}
    }
}
