/*
 * Validates an e-mail address field: once the inherited checks pass, the text is trimmed and
 * written back, and a value that passes IsVisible but fails the e-mail test gets an input error.
 */
using System;
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Common.PresentationModel.Extensions;
using StringExtensions = Sellaza.Epayment.Common.PresentationModel.Extensions.Strings;
using StringResources = Sellaza.Epayment.Common.PresentationModel.Resources.StringResources;
using Strings = Sellaza.Epayment.Common.PresentationModel.Extensions.Strings;

namespace Sellaza.Epayment.Common.PresentationModel.ControlModels {
  public class EmailAddressControlModel: StandardControlModel {
    public EmailAddressControlModel() {
    }

    public override void ValidateControlModel() {
      base.ValidateControlModel();
      // Returning here keeps any error set by the base validation.
      if(!IsValid) return;
      Text = Text.ToNonNullString().Trim();
      if(Text.IsVisible() && !Text.IsEmail()) {
        ErrorText = StringResources.InvalidEmailAddress;
        ErrorHeaderText = StringResources.InputError;
      }
    }
  }
}
