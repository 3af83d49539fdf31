namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using Sellaza.Epayment.Reader.Library.Resources;

    /// <summary>
    /// The reading pens (PayPen, InpayPen, PAY SCAN): their settings lists and keys. The device
    /// input of a pen is not part of this library, so a pen is reported as not connected.
    /// </summary>
    [DataContract]
    public class PayPen : Reader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PayPen" /> class.
        /// </summary>
        /// <param name="theReaderApplicationSettings">The reader application settings.</param>
        public PayPen(ReaderApplicationSettings theReaderApplicationSettings)
            : base(theReaderApplicationSettings)
        {
            this.SetDefaults(default(StreamingContext));
        }

        public override string Name => StringResources.ReaderPayPen;

        [DataMember]
        public string ReaderLanguageKey { get; set; }

        [DataMember]
        public string TextSeparatorKey { get; set; }

        [DataMember]
        public string FunctionButtonKey { get; set; }

        [DataMember]
        public string BarcodeSeparatorKey { get; set; }

        [DataMember]
        public string FunctionButtonOutputText { get; set; }

        [DataMember]
        public bool IsOutputTextSeperated { get; set; }

        [DataMember]
        public ObservableCollection<PayPenOperationMode> ModeSelectedList { get; set; }

        public IEnumerable<PicklistItem> ReaderLanguageList { get; private set; }

        public IEnumerable<PicklistItem> TextSeparatorList { get; private set; }

        public IEnumerable<PicklistItem> FunctionButtonList { get; private set; }

        public IEnumerable<PicklistItem> BarcodeSeparatorList { get; private set; }

        /// <summary>
        /// Gets the pen kind chosen in the settings.
        /// </summary>
        protected override ActiveReaderTypes ActiveReaderType =>
            (ActiveReaderTypes)Enum.Parse(typeof(ActiveReaderTypes), this.settings.ActiveReaderKey);

        /// <summary>
        /// Loads the pick lists of the pen.
        /// </summary>
        public override void LoadBasicData()
        {
            this.OperationModeList = new ObservableCollection<PicklistItem>
            {
                new PicklistItem(PayPenOperationMode.BANK.ToString(), StringResources.OperationModeBanking),
                new PicklistItem(PayPenOperationMode.PAYING.ToString(), StringResources.OperationModePaying)
            };
            this.ReaderLanguageList = Enum.GetNames(typeof(ProgramLanguage)).Select(l => new PicklistItem(l, l)).ToList();
            this.TextSeparatorList = new List<PicklistItem>
            {
                new PicklistItem(TextSeparator.RETURN.ToString(), StringResources.TextSeparatorReturn),
                new PicklistItem(TextSeparator.SPACE.ToString(), StringResources.TextSeparatorSpace),
                new PicklistItem(TextSeparator.TAB.ToString(), StringResources.TextSeparatorTab)
            };
            this.BarcodeSeparatorList = this.TextSeparatorList;
            this.FunctionButtonList = new List<PicklistItem>
            {
                new PicklistItem(FunctionButton.OutputFromPayPen.ToString(), StringResources.FunctionButtonOutputFromPayPen),
                new PicklistItem(FunctionButton.InsertText.ToString(), StringResources.FunctionButtonInsertText)
            };
        }

        /// <summary>
        /// The defaults of a new pen, and of the keys an older settings file lacks.
        /// </summary>
        [OnDeserializing]
        private void SetDefaults(StreamingContext context)
        {
            this.OperationModeKey = PayPenOperationMode.BANK.ToString();
            this.ReaderLanguageKey = ProgramLanguage.Deutsch.ToString();
            this.TextSeparatorKey = TextSeparator.RETURN.ToString();
            this.FunctionButtonKey = FunctionButton.OutputFromPayPen.ToString();
            this.BarcodeSeparatorKey = TextSeparator.RETURN.ToString();
            this.FunctionButtonOutputText = string.Empty;
            this.ModeSelectedList = new ObservableCollection<PayPenOperationMode> { PayPenOperationMode.BANK, PayPenOperationMode.PAYING };
        }
    }
}
