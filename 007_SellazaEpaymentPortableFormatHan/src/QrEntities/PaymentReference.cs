namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the payment reference in the QR-Code.
    /// </summary>
    public class PaymentReference : GroupBase
    {
        /// <summary>
        /// Property name for the <see cref="ReferenceType"/> property.
        /// </summary>
        public const string REFERENCE_TYPE = "ReferenceType";
        
        /// <summary>
        /// Property name for the <see cref="Reference"/> property.
        /// </summary>
        public const string REFERENCE = "Reference";

        /// <summary>
        /// The <see cref="ReferenceType"/> value for a creditor reference.
        /// </summary>
        public const string CREDITOR_REFERENCE_TYP = "SCOR";

        /// <summary>
        /// The <see cref="ReferenceType"/> value for a QRR reference.
        /// </summary>
        public const string QR_REFERENCE_TYPE = "QRR";

        /// <summary>
        /// The <see cref="ReferenceType"/> value for no reference.
        /// </summary>
        public const string NO_REFERENCE_TYPE = "NON";

        /// <summary>
        /// The maximum length for a creditor reference.
        /// </summary>
        public const int CREDITOR_REFERENCE_MAX_LENGTH = 25;

        /// <summary>
        /// The length fo a QRR reference.
        /// </summary>
        public const int QR_REFERENCE_LENGTH = 27;

        /// <summary>
        /// The maximum length for a unstructured message.
        /// </summary>
        public const int MAX_UNSTRUCTURED_MSG_LINE_LENGTH = 60;


        /// <summary>
        /// Gets or sets the type of the reference.
        /// </summary>
        /// <value>
        /// The type of the reference. For all <see cref="ReferenceType"/> constants view the remarks.
        /// </value>
        public string ReferenceType
        {
            get
            {
                return this.GetPropertyValue(REFERENCE_TYPE);
            }
            set
            {
                this.SetProperty(REFERENCE_TYPE, value);
            }
        }

        /// <summary>
        /// Gets or sets the payment reference.
        /// </summary>
        /// <value>
        /// The payment reference.
        /// </value>
        public string Reference
        {
            get
            {
                return this.GetPropertyValue(REFERENCE);
            }
            set
            {
                this.SetProperty(REFERENCE, value);
            }
        }

        /// <summary>
        /// Gets the formatted reference.
        /// </summary>
        /// <value>
        /// The formatted reference.
        /// </value>
        public string FormattedReference
        {
            get
            {
                if (this.ReferenceType == QR_REFERENCE_TYPE)
                {
                    return PaymentReferenceFunc.GetQrReferenceDisplayFormat(this.Reference);
                }
                else
                {
                    return PaymentReferenceFunc.GetCreditorReferenceDisplayFormat(this.Reference);
                }
            }
        }

        /// <summary>
        /// A protected property. Override this property in an inheriting class
        /// and call GroupRule.AddPropertyRule to add rules to the group.
        /// </summary>
        protected override GroupRule Rules
        {
            get
            {
                return singletonGroupRule;
            }
        }

        private static GroupRule singletonGroupRule;

        protected override void InitializeRules()
        {
            if (singletonGroupRule == null)
            {
                singletonGroupRule = new GroupRule(this.GetType().Name, false);
                singletonGroupRule.AddPropertyRule(REFERENCE_TYPE, @"^(QRR|SCOR|NON)$");
                // Accepts either exactly 27 digits or 0 to 25 alphanumeric characters; which one
                // is allowed depends on the reference type, checked in GetBrokenRules.
                singletonGroupRule.AddPropertyRule(REFERENCE, string.Format("^({0}|{1})$",
                                                                            RegexPatterns.GetNumeric(QR_REFERENCE_LENGTH), 
                                                                            RegexPatterns.GetAlphaNumeric(0, CREDITOR_REFERENCE_MAX_LENGTH)),
                                                                      isOptional: true);
            }
        }

        protected override List<string> GetBrokenRules()
        {
            var result = base.GetBrokenRules();

            // The cross checks only run when both values passed their own patterns.
            if (!result.Contains(REFERENCE_TYPE) && !result.Contains(REFERENCE))
            {
                if (this.ReferenceType == CREDITOR_REFERENCE_TYP)
                {
                    if (this.Reference.Length == 0 || this.Reference.Length > CREDITOR_REFERENCE_MAX_LENGTH)
                    {
                        result.Add(REFERENCE);
                    }
                }
                else if (this.ReferenceType == QR_REFERENCE_TYPE)
                {
                    // A QRR reference needs 27 digits with a valid check digit as computed by
                    // ESRFunc.Modulo10.
                    if (this.Reference.Length != QR_REFERENCE_LENGTH || !ESRFunc.Modulo10(this.Reference))
                    {
                        result.Add(REFERENCE);
                    }
                }
                else if (this.ReferenceType == NO_REFERENCE_TYPE && this.Reference.Length > 0)
                {
                    result.Add(REFERENCE);
                }
            }

            return result;
        }
    }
}
