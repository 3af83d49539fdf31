/*
 * Backs a password field whose value lives in an attached IHavePassword handler instead of in the
 * model. The plain password is read and written synchronously on the application dispatcher
 * thread. Without a handler, reads return null and writes are dropped. Validation only checks that
 * a required password is filled, then wipes its temporary copy.
 */
using System;
using Sellaza.Epayment.Common.Constants;
using Sellaza.Epayment.Common.PresentationModel.Extensions;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.DotNetExtensions.Exceptions;
using System.Security;
using System.Windows;
using Strings = Sellaza.Epayment.Common.PresentationModel.Extensions.Strings;
using StringResources = Sellaza.Epayment.Common.PresentationModel.Resources.StringResources;
using EnvironmentVariables = System.Environment;


namespace Sellaza.Epayment.Common.PresentationModel.ControlModels {
  public class PasswordControlModel : StandardControlModel, IPasswordHandler {
    public IHavePassword PasswordHandler { get; set; }

    public string Password {
      get {
        if(PasswordHandler != null) {
          return Application.Current.Dispatcher.Invoke(() => PasswordHandler.Password);
        }
        else return null;
      }
      set {
        if(PasswordHandler != null) {
          SetPropertyAssigned("Password");
          Application.Current.Dispatcher.Invoke(new Action(() => PasswordHandler.Password = value));
          HandleNotifications(value,"Password");
        }
      }
    }

    public SecureString SecurePassword {
      get {
        if(PasswordHandler != null) return PasswordHandler.SecurePassword;
        else return null;
      }
    }


    public PasswordControlModel() {
    }

    public override void ValidateControlModel() {
      // Clears any earlier error; unlike the other field models, this one does not run the base
      // validation.
      ErrorText = "";
      if(MustBeFilled) {
        string pwd = null;
        try {
          pwd = Password;
          if(pwd.IsInvisible()) {
            ErrorHeaderText = StringResources.FieldMustBeFilledHeader;
            ErrorText = StringResources.FieldMustBeFilled;
          }
        }
        finally {
          // The finally block wipes the local copy even when reading or checking the password
          // throws.
          Strings.Wipe(pwd);
        }
      }
    }

  }
}
