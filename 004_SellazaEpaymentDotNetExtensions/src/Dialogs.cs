using System;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.DotNetExtensions
{
  public static class Dialogs
  {
    #region Properties
    /// <summary>
    /// Gets or sets the caption of the dialog window.
    /// </summary>
    public static string Caption = ApplicationHelper.Title;

    /// <summary>
    /// Gets or sets the reason for an error.
    /// </summary>
    public static string Reason = "Reason";
    #endregion

    #region Error

    /// <summary>
    /// Delegate for errors
    /// </summary>
    /// <param name="text">Error text</param>
    /// <param name="helpKey">Key to specify the help</param>
    public delegate void ErrorDelegate(string text, string helpKey);

    /// <summary>
    /// Gets or sets the delegate which is used to display errors in the application.
    /// When no delegate is given, then a standard message box is displayed.
    /// </summary>
    public static ErrorDelegate ShowErrorDelegate = StandardShowError;

    /// <summary>
    /// Show an error
    /// </summary>
    /// <param name="text">The error text</param>
    /// <param name="helpKey">To specify which topic has to be shown in context help</param>
    /// <param name="textArguments">String arguments the message depends on</param>
    public static void Error(string text, string helpKey, params object[] textArguments)
    {
      // Assertion
      Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate);

      // Format the text
      string messageText = String.Format(text, textArguments);

      // Return the result
      ShowErrorDelegate(messageText, helpKey);
    }

    /// <summary>
    /// Show an error... this overload of Dialogs.Error builds a more defined error message which includes an
    /// exception (e.g. UserStorage.Create() failed". It will show the message in following form: 
    /// "UserStorage.Create() failed: File not found"
    /// </summary>
    /// <param name="text">The error text</param>
    /// <param name="ex">The error returned by an exception</param>
    /// <param name="helpKey">To specify which topic has to be shown in context help</param>
    /// <param name="textArguments">String arguments the message depends on</param>
    public static void Error(string text, Exception ex, string helpKey, params object[] textArguments)
    {
      // Assertion
      Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate);

      // Format the text
      string messageText = String.Format(text, textArguments);
      string errorText = Strings.Join(". " + Reason + ": ", messageText, Exceptions.Exceptions.ToUserText(ex));

      // Return the result
      ShowErrorDelegate(errorText, helpKey);
    }

    /// <summary>
    /// Show an error (exception)
    /// </summary>
    /// <param name="ex">Error returned by an exception</param>
    /// <param name="helpKey">To specify wich topic has to be shown in context help</param>
    public static void Error(Exception ex, string helpKey)
    {
      // Assertion
      Assertions.CheckObject("ShowErrorDelegate", ShowErrorDelegate);

      // Return the result
      ShowErrorDelegate(Exceptions.Exceptions.ToUserText(ex), helpKey);
    }

    //--- StandardShowError ---
    private static void StandardShowError(string text, string helpKey)
    {
      MessageBox.Show(text, Caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
    }
    #endregion

    #region Ask
    /// <summary>
    /// Delegate for question
    /// </summary>
    /// <param name="text">Question text</param>
    /// <param name="canCancel"></param>
    /// <param name="helpKey">Key to specify the help</param>
    /// <param name="cancelled">True, if the dialog was cancelled (but not for Yes/No)</param>
    /// <returns>true if the user answered the question with Yes</returns>
    public delegate bool QuestionDelegate(string text, bool canCancel, string helpKey, out bool cancelled);

    /// <summary>
    /// Gets or sets the delegate which is used to display question-dialogs in the application.
    /// When no delegate is given, then a standard message box is displayed.
    /// </summary>
    public static QuestionDelegate AskQuestionDelegate = StandardAskQuestion;

    /// <summary>
    /// Show a question with "Yes" and "No"
    /// </summary>
    /// <param name="text">The question text</param>
    /// <param name="helpKey">To specify which topic has to be shown in context help</param>
    /// <param name="cancelled">True, if the dialog was cancelled (but not for Yes/No)</param>
    /// <param name="textArguments">String arguments the message depends on</param>
    /// <returns>true if the user answered the question with Yes</returns>
    public static bool Ask(string text, string helpKey, out bool cancelled, params object[] textArguments)
    {
      // Assertion
      Assertions.CheckObject("AskQuestionDelegate", AskQuestionDelegate);

      // Format the text
      string messageText = String.Format(text, textArguments);

      // Return the result
      return AskQuestionDelegate(messageText, true, helpKey, out cancelled);
    }

    /// <summary>
    /// Show a question with "Yes" and "No" (short form)
    /// </summary>
    /// <param name="text">The question text</param>
    /// <param name="helpKey">To specify which topic has to be shown in context help</param>
    /// <param name="textArguments">String arguments the message depends on</param>
    /// <returns>true if the user answered the question with Yes</returns>
    public static bool Ask(string text, string helpKey, params object[] textArguments)
    {
      // Format the text
      string messageText = String.Format(text, textArguments);

      // Assertion
      Assertions.CheckObject("AskQuestionDelegate", AskQuestionDelegate);

      // Return the result
      bool cancelled;
      return AskQuestionDelegate(messageText, false, helpKey, out cancelled);
    }

    private static bool StandardAskQuestion(string text, bool canCancel, string helpKey, out bool cancelled)
    {
      if (canCancel) 
      {
        MessageBoxResult result = MessageBox.Show(text, Caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
        cancelled = (result == MessageBoxResult.Cancel);
        return (result == MessageBoxResult.Yes);
      }
      else
      {
        MessageBoxResult result = MessageBox.Show(text, Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
        cancelled = false;
        return (result == MessageBoxResult.Yes);
      }
    }
    #endregion

    #region Info
    /// <summary>
    /// Delegate for information messages
    /// </summary>
    /// <param name="text">The information text</param>
    /// <param name="helpKey">Key to specify the context help</param>
    public delegate void InfoDelegate(string text, string helpKey);

    /// <summary>
    /// Gets or sets the delegate which is used to display information-dialogs in the application.
    /// When no delegate is given, then a standard message box is shown.
    /// </summary>
    public static InfoDelegate ShowInfoDelegate = StandardShowInfo;

    /// <summary>
    /// Show an information
    /// </summary>
    /// <param name="text">The information text</param>
    /// <param name="helpKey">To specify which topic has to be shown in context help</param>
    /// <param name="textArguments">String arguments the message depends on</param>
    public static void Info(string text, string helpKey, params object[] textArguments)
    {
      // Assertion
      Assertions.CheckObject("ShowInfoDelegate", ShowInfoDelegate);

      // Format the text
      string messageText = String.Format(text, textArguments);

      // Return the result
      ShowInfoDelegate(messageText, helpKey);
    }

    private static void StandardShowInfo(string text, string helpKey)
    {
      MessageBox.Show(text, Caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
    }
    #endregion

    #region BrowseForFile

    private static string lastUsedDirectory;

    public delegate bool BrowseForFileDelegate(ref string pathName, bool mustExist, bool mustNotExist, string defaultExtension, string title = "Specify a path to a file", string filterExpression = "", Window owner = null);

    public static BrowseForFileDelegate BrowseForFile = StandardBrowseForFile;

    /// <summary>
    /// Standard implemenation of BrowseFor file. Can be overwritten by a different implementation of choice.
    /// </summary>
    /// <param name="pathName">FileName</param>
    /// <param name="title">Title of Dialog</param>
    /// <param name="filterExpression">Expression for defined File extenstions</param>
    /// <param name="defaultExtension">Default Extension w/o .</param>
    /// <param name="owner">The parent owner window</param>
    /// <returns></returns>
    public static bool StandardBrowseForFile(ref string pathName, bool mustExist, bool mustNotExist, string defaultExtension, string title = "Specify a path to a file", string filterExpression = "", Window owner = null)
    {
      // Assertion
      string preparedPathName = Paths.PreparePathName(pathName);

      // Process the task
      if (mustExist)
      {
        // Create the open file dialog
        Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
        dialog.CheckFileExists = mustExist;
        dialog.CheckPathExists = mustExist;
        dialog.DefaultExt = defaultExtension;
        dialog.Filter = filterExpression;
        dialog.Multiselect = false;
        dialog.RestoreDirectory = false;
        dialog.Title = title;

        // Set the initial file and path, if the filename is visible
        if (Strings.IsVisible(preparedPathName))
        {
          try
          {
            dialog.InitialDirectory = Path.GetDirectoryName(preparedPathName);
            dialog.FileName = Path.GetFileName(preparedPathName);
          }
          catch (Exception ex) // exception not allowed (but may be occur)
          {
            // Last used directory
            dialog.InitialDirectory = lastUsedDirectory;
            dialog.FileName = pathName;
          }
        }

        // Show the dialog and retrieve the selected path
        bool? result;
        if (owner != null)
          result = dialog.ShowDialog(owner);
        else
          result = dialog.ShowDialog();

        if (result == true)
        {
          // Store the file and the path
          pathName = dialog.FileName;
          lastUsedDirectory = Path.GetDirectoryName(dialog.FileName);

          // Return 'true' to indicate that the operation has been successful
          return true;
        }
      }
      else
      {
        while (true)
        {
          // Create the save file dialog
          Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
          dialog.OverwritePrompt = true;
          dialog.DefaultExt = defaultExtension;
          dialog.Filter = filterExpression;
          dialog.RestoreDirectory = false;
          dialog.Title = title;

          // Set the initial file and path, if the filename is visible
          if (Strings.IsVisible(preparedPathName))
          {
            try
            {
              dialog.InitialDirectory = Path.GetDirectoryName(preparedPathName);
              dialog.FileName = Path.GetFileName(preparedPathName);
            }
            catch (Exception ex) // exception not allowed (but may be occur)
            {
              // Last used directory
              dialog.InitialDirectory = lastUsedDirectory;
              dialog.FileName = pathName;
            }
          }

          // Show the dialog and retrieve the selected path
          bool? result;
          if (owner != null)
            result = dialog.ShowDialog(owner);
          else
            result = dialog.ShowDialog();

          if (result == true)
          {
            // Store the file and the path
            pathName = dialog.FileName;
            lastUsedDirectory = Path.GetDirectoryName(dialog.FileName);

            // Check if a file does not exist
            if (mustNotExist)
            {
              if (File.Exists(pathName))
              {
                // Delete file
                try
                {
                  File.Delete(pathName);
                }
                catch (Exception ex) // exception not allowed (but may be occur)
                {
                  // Indicate that something has gone wrong
                  ex.AddData("PathName", pathName);
                  Error("{0}", "SelectFile.Overwrite", ex.ToUserText());
                  continue;
                }
              }
            }
            else // Can write the file?
            {
              // Open the file for writing...
              try
              {
                bool existed = File.Exists(pathName);   // the user's file is kept
                FileStream fs = new FileStream(pathName, FileMode.OpenOrCreate, FileAccess.Write);  // to see, if it works
                fs.Dispose();
                if (!existed) File.Delete(pathName);    // delete a new one immediately
              }
              catch (Exception ex) // exception not allowed (but may be occur)
              {
                // Indicate that something has gone wrong
                ex.AddData("PathName", pathName);
                Error("{0}", "SelectFile.CreateNew", ex.ToUserText());
                continue;
              }
            }

            // Return 'true' to indicate that the operation has been successful
            return true;
          }

          break;
        }
      }

      // Return false to indicate that the operation has failed
      return false;
    }
    #endregion
  }
}
