/*
 * Routes user-facing error, information and question messages, and file path selection, through
 * replaceable static delegates that default to WPF message boxes and Microsoft.Win32 file dialogs.
 * The public Error, Info and Ask methods format their text with string.Format and then call
 * whichever delegate is installed at that moment, so a host can change the presentation by
 * assigning its own handler. Caption and Reason are shared mutable statics read each time a
 * message is built or shown. The file browser keeps the last chosen folder in a static field, and
 * for save targets it reopens the dialog after reporting any error in preparing the chosen path.
 */
using Sellaza.Epayment.Common.Module;
using Sellaza.Epayment.Common.PresentationModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using System.IO;
using Strings = Sellaza.Epayment.DotNetExtensions.Strings;

namespace Sellaza.Epayment.Common.UI.Extensions
{
    public static class Dialogs
    {
        public delegate void ErrorDelegate(string text, string helpKey);

        public delegate void InfoDelegate(string text, string helpKey);

        /// <summary>
        /// The answer is returned as a task, so a replacement handler may complete it
        /// asynchronously; canCancel asks for a third Cancel choice besides Yes and No.
        /// </summary>
        public delegate Task<DialogButton> QuestionDelegate(string text, bool canCancel, string helpKey);

        /// <summary>
        /// pathName is both the suggested starting path and, on success, the chosen path.
        /// </summary>
        public delegate bool BrowseForFileDelegate(ref string pathName, bool mustExist, bool mustNotExist,
                                                   string defaultExtension, string title = "Specify a path to a file", string filterExpression = "",
                                                   Window owner = null);

        /// <summary>
        /// Taken once when the class is initialized, so a later change to ApplicationHelper.Title
        /// is only seen if this field is reassigned.
        /// </summary>
        public static string Caption = ApplicationHelper.Title;
        /// <summary>
        /// Used in the separator that Error passes to Strings.Join between the formatted message
        /// and the exception text.
        /// </summary>
        public static string Reason = "Reason";
        /// <summary>
        /// Each default handler can be replaced; every public method checks the current handler
        /// with Assertions.CheckObject before calling it.
        /// </summary>
        public static ErrorDelegate ShowErrorDelegate = StandardShowError;
        public static QuestionDelegate AskQuestionDelegate = StandardAskQuestion;
        public static InfoDelegate ShowInfoDelegate = StandardShowInfo;
        public static BrowseForFileDelegate BrowseForFile = StandardBrowseForFile;

        /// <summary>
        /// text is a composite format string, e.g. "File {0} missing" with argument "a.txt" becomes
        /// "File a.txt missing"; literal braces must be doubled or string.Format throws
        /// FormatException.
        /// </summary>
        public static void Error(string text, string helpKey, params object[] textArguments)
        {
            Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate, null);
            var formatted = string.Format(text, textArguments);
            ShowErrorDelegate(formatted, helpKey);
        }

        /// <summary>
        /// The formatted message and the exception's user text are combined into a single message,
        /// so the handler shows both in one dialog.
        /// </summary>
        public static void Error(string text, Exception ex, string helpKey, params object[] textArguments)
        {
            Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate, null);
            var formatted = string.Format(text, textArguments);
            var message = Strings.Join(". " + Reason + ": ", formatted, Exceptions.ToUserText(ex));
            ShowErrorDelegate(message, helpKey);
        }

        /// <summary>
        /// Shows only the exception's user text, with no caller message in front of it.
        /// </summary>
        public static void Error(Exception ex, string helpKey)
        {
            Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate, null);
            ShowErrorDelegate(Exceptions.ToUserText(ex), helpKey);
        }

        /// <summary>
        /// Shows a modal box titled with Caption, with the error icon and a single OK button;
        /// MessageBox.Show blocks until it is closed.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "2#")]
        static void StandardShowError(string text, string helpKey)
        {
            MessageBox.Show(text, Caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
        }

        /// <summary>
        /// Ask always passes canCancel as false, so the default handler offers only Yes and No.
        /// </summary>
        public static async Task<DialogButton> Ask(string text, string helpKey, params object[] textArguments)
        {
            var formatted = string.Format(text, textArguments);
            Assertions.CheckObject("AskQuestionDelegate", AskQuestionDelegate, null);
            return await AskQuestionDelegate(formatted, false, helpKey);
        }

        /// <summary>
        /// MessageBox.Show blocks, so the returned task is already complete when the caller gets
        /// it; with canCancel, No is the preselected button.
        /// </summary>
        static async Task<DialogButton> StandardAskQuestion(string text, bool canCancel, string helpKey)
        {
            MessageBoxResult res;
            if (canCancel)
            {
                res = MessageBox.Show(text, Caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question,
                                      MessageBoxResult.No);
            }
            else
            {
                res = MessageBox.Show(text, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            // OK and Yes both count as Yes, No stays No, and every other result, including Cancel
            // and None, maps to Cancel.
            switch (res)
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    return DialogButton.Yes;
                case MessageBoxResult.No:
                    return DialogButton.No;
                default:
                    return DialogButton.Cancel;
            }
        }

        public static void Info(string text, string helpKey, params object[] textArguments)
        {
            Assertions.CheckObject("ShowInfoDelegate", ShowInfoDelegate, null);
            var formatted = string.Format(text, textArguments);
            ShowInfoDelegate(formatted, helpKey);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "2#")]
        static void StandardShowInfo(string text, string helpKey)
        {
            MessageBox.Show(text, Caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// Shared by all calls: it starts as null, is updated after each successful selection, and
        /// is used only when the suggested path cannot be split into folder and file name.
        /// </summary>
        static string lastUsedDirectory;

        /// <summary>
        ///   Select path of a file using appropriate dialog box.
        /// </summary>
        /// <returns>
        ///   true when a path is selected, false otherwise. If an error is encountered while preparing a file to save, the error will be displayed on the screen and the dialog will be shown again.
        /// </returns>
        /// <paramref name="pathName"/> When <see langword="true"/> is returned, contains the selected path; otherwise not altered.
        /// <paramref name="mustExist"/> When <see langword="true"/> will select a file that exists; otherwise will select a file to save.
        /// <paramref name="defaultExtension"/> The default extension, for example "txt"
        /// <paramref name="filterExpression"/> The filter expression, for example "Text Files (*.txt)|*.txt|All Files (*.*)|*.*"
        public static bool StandardBrowseForFile(ref string pathName, bool mustExist, bool mustNotExist, string defaultExtension,
                                                 string title = "Specify a path to a file", string filterExpression = "",
                                                 Window owner = null)
        {
            // Although named as a directory, this value is used as a full path and split below
            // into the dialog's folder and file name.
            var initialDirectory = Paths.PreparePathName(pathName);
            if (mustExist)
            {
                // This branch runs only when mustExist is true, so both existence checks are on
                // and mustNotExist plays no part here.
                var dialog = new OpenFileDialog
                {
                    CheckFileExists = mustExist,
                    CheckPathExists = mustExist,
                    DefaultExt = defaultExtension,
                    Filter = filterExpression,
                    Multiselect = false,
                    RestoreDirectory = false,
                    Title = title,
                };
                if (Strings.IsVisible(initialDirectory))
                {
                    // For example, "C:\data\out.txt" presets folder "C:\data" and file "out.txt";
                    // if splitting throws, the dialog falls back to the last used folder and the
                    // raw pathName.
                    try
                    {
                        dialog.InitialDirectory = System.IO.Path.GetDirectoryName(initialDirectory);
                        dialog.FileName = System.IO.Path.GetFileName(initialDirectory);
                    }
                    catch
                    {
                        dialog.InitialDirectory = lastUsedDirectory;
                        dialog.FileName = pathName;
                    }
                }

                bool? result;
                // With an owner, the dialog is modal to that window; otherwise it is shown without
                // one.
                if (owner != null) result = dialog.ShowDialog(owner);
                else result = dialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only true counts; false or null skips to
                // the final return false and leaves pathName unchanged.
                if (result == true)
                {
                    pathName = dialog.FileName;
                    // The chosen folder becomes the fallback start folder for later calls.
                    lastUsedDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                    return true;
                }
            }
            else
            {
                // Each pass builds a fresh dialog, preset from the same initialDirectory that was
                // computed before the loop, until the user either cancels or picks a path that
                // passes the checks below.
                while (true)
                {
                    // OverwritePrompt makes the dialog ask for confirmation before it returns an
                    // existing file.
                    var dialog = new SaveFileDialog
                    {
                        OverwritePrompt = true,
                        DefaultExt = defaultExtension,
                        Filter = filterExpression,
                        RestoreDirectory = false,
                        Title = title
                    };
                    if (Strings.IsVisible(initialDirectory))
                    {
                        try
                        {
                            dialog.InitialDirectory = System.IO.Path.GetDirectoryName(initialDirectory);
                            dialog.FileName = System.IO.Path.GetFileName(initialDirectory);
                        }
                        catch
                        {
                            dialog.InitialDirectory = lastUsedDirectory;
                            dialog.FileName = pathName;
                        }
                    }

                    bool? result;
                    if (owner != null) result = dialog.ShowDialog(owner);
                    else result = dialog.ShowDialog();
                    if (result == true)
                    {
                        pathName = dialog.FileName;
                        lastUsedDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                        // With mustNotExist, an existing file the user agreed to overwrite is
                        // deleted at once; if the delete fails, the error is reported with the
                        // path attached and the dialog opens again.
                        if (mustNotExist)
                        {
                            if (File.Exists(pathName))
                            {
                                try
                                {
                                    File.Delete(pathName);
                                }
                                catch (Exception ex)
                                {
                                    Exceptions.AddData(ex, "PathName", pathName);
                                    Error(ex, "SelectFile.Overwrite");
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // Proves the location is writable by opening the file for writing; an
                            // existing file is kept as it is, a new one is removed again.
                            try
                            {
                                bool existed = File.Exists(pathName);
                                using (new FileStream(pathName, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                }
                                if (!existed) File.Delete(pathName);
                            }
                            catch (Exception ex)
                            {
                                // Whether the file is locked, read-only or in a folder without
                                // write access, the error is shown under its own help key and the
                                // loop continues, so the user chooses again instead of receiving
                                // an unusable path.
                                Exceptions.AddData(ex, "PathName", pathName);
                                Error(ex, "SelectFile.CreateNew");
                                continue;
                            }
                        }

                        // Reached only after the check for the chosen mode has succeeded.
                        return true;
                    }

                    // The user cancelled the save dialog, so the loop ends and the method returns
                    // false.
                    break;
                }
            }

            return false;
        }
    }
}
