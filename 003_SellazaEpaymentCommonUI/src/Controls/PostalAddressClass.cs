/*
 * Holds one postal address as a set of string fields plus a contact type, with change notification
 * inherited from the Notifier base class. Each property setter stores its value and then calls
 * NotifyPropertyChanged with the property's own name. ToString builds a one-line summary, and the
 * contact type decides which name fields go into it. The address parts themselves are not checked
 * or validated here.
 */
using System;
using Sellaza.Epayment.Common.Constants;

namespace Sellaza.Epayment.Common.UI.Controls {
  public class PostalAddressClass : Sellaza.Epayment.DotNetExtensions.Notifier {
    /// <summary>
    /// Id and OriginalPostalAddressId are public fields, not properties, so assigning them never
    /// calls NotifyPropertyChanged.
    /// </summary>
    public Guid Id;
    public Guid OriginalPostalAddressId;
    /// <summary>
    /// New instances start as Company, so ToString shows Company, ZipCode and City until
    /// ContactType is set to something else.
    /// </summary>
    private ContactType contactType = ContactType.Company;
    private string name;
    private string firstName;
    private string company;
    private string street;
    private string buildingNumber;
    private string location;
    private string postOfficeBox;
    private string postOfficeBoxNumber;
    private string zipCode;
    private string city;
    private string countryCode;
    private string purposeCode;
    private string comment;

    public ContactType ContactType {
      get {
        return this.contactType;
      }
      set {
        // Only a real change is stored and notified, and assigning the current value does nothing.
        // The string setters below differ: they notify on every assignment, even when the value is
        // equal.
        if (this.contactType != value) {
          this.contactType = value;
          this.NotifyPropertyChanged(nameof (ContactType));
        }
      }
    }

    public string Name {
      get {
        return this.name;
      }
      set {
        this.name = value;
        this.NotifyPropertyChanged(nameof (Name));
      }
    }

    public string FirstName {
      get {
        return this.firstName;
      }
      set {
        this.firstName = value;
        this.NotifyPropertyChanged(nameof (FirstName));
      }
    }

    public string Company {
      get {
        return this.company;
      }
      set {
        this.company = value;
        this.NotifyPropertyChanged(nameof (Company));
      }
    }

    public string Street {
      get {
        return this.street;
      }
      set {
        this.street = value;
        this.NotifyPropertyChanged(nameof (Street));
      }
    }

    public string BuildingNumber {
      get {
        return this.buildingNumber;
      }
      set {
        this.buildingNumber = value;
        this.NotifyPropertyChanged(nameof (BuildingNumber));
      }
    }

    public string Location {
      get {
        return this.location;
      }
      set {
        this.location = value;
        this.NotifyPropertyChanged(nameof (Location));
      }
    }

    public string PostOfficeBox {
      get {
        return this.postOfficeBox;
      }
      set {
        this.postOfficeBox = value;
        this.NotifyPropertyChanged(nameof (PostOfficeBox));
      }
    }

    public string PostOfficeBoxNumber {
      get {
        return this.postOfficeBoxNumber;
      }
      set {
        this.postOfficeBoxNumber = value;
        this.NotifyPropertyChanged(nameof (PostOfficeBoxNumber));
      }
    }

    public string ZipCode {
      get {
        return this.zipCode;
      }
      set {
        this.zipCode = value;
        this.NotifyPropertyChanged(nameof (ZipCode));
      }
    }

    public string City {
      get {
        return this.city;
      }
      set {
        this.city = value;
        this.NotifyPropertyChanged(nameof (City));
      }
    }

    public string CountryCode {
      get {
        return this.countryCode;
      }
      set {
        this.countryCode = value;
        this.NotifyPropertyChanged(nameof (CountryCode));
      }
    }

    public string PurposeCode {
      get {
        return this.purposeCode;
      }
      set {
        this.purposeCode = value;
        this.NotifyPropertyChanged(nameof (PurposeCode));
      }
    }

    public string Comment {
      get {
        return this.comment;
      }
      set {
        this.comment = value;
        this.NotifyPropertyChanged(nameof (Comment));
      }
    }

    public override string ToString() {
      // Person uses Name and FirstName, while Dispatcher, BankInConnectionWithPayment,
      // OtherPartyInConnectionWithPayment and Company all use Company. Every listed case then adds
      // ZipCode and City, joined with a comma and a space.
      switch (this.contactType) {
        case ContactType.Person:
          return Sellaza.Epayment.DotNetExtensions.Strings.Join(", ", this.name, this.firstName, this.zipCode, this.city);
        case ContactType.Dispatcher:
          // For these types, any text in Name or FirstName is left out of the summary. Street,
          // building and post office box fields never appear in it for any contact type.
          return Sellaza.Epayment.DotNetExtensions.Strings.Join(", ", this.company, this.zipCode, this.city);
        case ContactType.BankInConnectionWithPayment:
          return Sellaza.Epayment.DotNetExtensions.Strings.Join(", ", this.company, this.zipCode, this.city);
        case ContactType.OtherPartyInConnectionWithPayment:
          return Sellaza.Epayment.DotNetExtensions.Strings.Join(", ", this.company, this.zipCode, this.city);
        case ContactType.Company:
          return Sellaza.Epayment.DotNetExtensions.Strings.Join(", ", this.company, this.zipCode, this.city);
        default:
          // Any other ContactType value, including a number cast to the enum that it does not
          // define, falls through to the base ToString.
          return base.ToString();
      }
    }
  }
}
