/*
 * Validates a file path field against optional rules: the file must exist, must not exist and be
 * creatable, or must not exceed a byte size. Once the inherited checks pass, the text is
 * normalised by Paths.PreparePathName and the rules are checked in that order. The first failing
 * rule sets the error and returns, leaving Text untouched. Otherwise the prepared name is written
 * back to Text, including when a check throws and the exception's user text becomes the error.
 */
using System;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using Sellaza.Epayment.Common.PresentationModel.Extensions;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Common.PresentationModel.Resources;

namespace Sellaza.Epayment.Common.PresentationModel.ControlModels {
  public class PathNameControlModel: StandardControlModel {

    private bool fileMustExist = false;
    public bool FileMustExist {
      get { return fileMustExist; }
      set { if(value != fileMustExist) { fileMustExist = value; NotifyPropertyChanged("FileMustExist"); } }
    }

    private bool fileMustNotExist = false;
    public bool FileMustNotExist {
      get { return fileMustNotExist; }
      set { if(value != fileMustNotExist) { fileMustNotExist = value; NotifyPropertyChanged("FileMustNotExist"); } }
    }

    /// <summary>
    /// The value -1 disables the size check; any other value is the largest allowed file size in
    /// bytes.
    /// </summary>
    private long maxLength = -1;
    public long MaxLength {
      get { return maxLength; }
      set { if(value != maxLength) { maxLength = value; NotifyPropertyChanged("MaxLength"); } }
    }

    private string defaultExtension;
    public string DefaultExtension {
      get { return defaultExtension; }
      set { if(value != defaultExtension) { defaultExtension = value; NotifyPropertyChanged("DefaultExtension"); } }
    }

    private string filterExpression;
    public string FilterExpression {
      get { return filterExpression; }
      set { if(value != filterExpression) { filterExpression = value; NotifyPropertyChanged("FilterExpression"); } }
    }


    public PathNameControlModel() {
    }

    public override void ValidateControlModel() {
      base.ValidateControlModel();
      if(!IsValid) return;
      string name = Paths.PreparePathName(Text);
      try {
        if(name.IsVisible() && FileMustExist) {
          if(!System.IO.File.Exists(name)) {
            ErrorHeaderText = StringResources.InputError;
            ErrorText = StringResources.FileNotFound;
            return;
          }
        }
        if(name.IsVisible() && FileMustNotExist) {
          if(System.IO.File.Exists(name)) {
            ErrorHeaderText = StringResources.InputError;
            ErrorText = StringResources.FileExistsAlready;
            return;
          }
          // Creates an empty file and deletes it to prove the path can be written; any failure
          // reports that the file can't be created.
          try {
            using(System.IO.File.Create(name)) {
            }
            System.IO.File.Delete(name);
          }
          catch {
            ErrorHeaderText = StringResources.InputError;
            ErrorText = StringResources.FileCantBeCreated;
            return;
          }
        }
        // File.Exists returns false for an empty or invalid name, so the size check needs no
        // visibility test.
        if(MaxLength != -1 && System.IO.File.Exists(name)) {
          var file = new System.IO.FileInfo(name);
          if(file.Length > MaxLength) {
            // The limit is shown in whole kilobytes, truncated: a MaxLength of 50000 gives 48.83,
            // which is reported as 48.
            var kByte = (int)(MaxLength / 1024.0);
            ErrorHeaderText = StringResources.InputError;
            ErrorText = String.Format(StringResources.FileTooLong, kByte.ToString());
            return;
          }
        }
      }
      catch(Exception ex) {
        ErrorHeaderText = StringResources.InputError;
        ErrorText = ex.ToUserText();
      }
      Text = name;
    }
  }
}
