/*
 * Declares a password source with plain and secure values, a strength-calculation switch and a
 * strength callback. It also declares the contract of a model that holds such a source.
 */
using System;
using System.Security;
using Sellaza.Epayment.DotNetExtensions;
using Strings = Sellaza.Epayment.Common.PresentationModel.Extensions.Strings;
using EnvironmentVariables = System.Environment;

namespace Sellaza.Epayment.Common.PresentationModel {
  public interface IHavePassword {
    string Password { get; set; }
    SecureString SecurePassword { get; }
    bool CalcStrength { get; set; }
    StrengthChanged OnStrengthChanged { get; set; }
  }

  public interface IPasswordHandler {
    IHavePassword PasswordHandler { get; set; }
  }



}
