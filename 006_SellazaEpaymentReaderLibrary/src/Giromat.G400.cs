namespace Sellaza.Epayment.Reader.Library
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using Sellaza.Epayment.Reader.Library.Readers.Helper;

    /// <summary>
    ///     Allows operations on a Giromat G400.
    /// </summary>
    [DataContract]
    public class GiromatG400 : Giromat
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GiromatG400" /> class.
        /// </summary>
        /// <param name="theReaderApplicationSettings">The reader application settings.</param>
        public GiromatG400(ReaderApplicationSettings theReaderApplicationSettings)
            : base(theReaderApplicationSettings)
        {
        }

        #region interface methods

        /// <summary>
        ///     Gets the name of the G400 reader.
        /// </summary>
        public override string Name => "Giromat G400";

        /// <summary>
        ///     Gets the type of the active reader.
        /// </summary>
        protected override ActiveReaderTypes ActiveReaderType => ActiveReaderTypes.Giromat;

        /// <summary>
        ///     Initializes the specific reader.
        /// </summary>
        public override void InitializeSpecificReader()
        {
            if (!LsAPIWrapper.LsAPIWrapper.IsInitialized)
            {
                this.lsApiWrapper = new LsAPIWrapper.LsAPIWrapper();
                this.IsConnected = false;
                base.InitializeSpecificReader();
            }
        }

        /// <summary>
        ///     Loads the basic data of the Giromat G400 Reader.
        /// </summary>
        public override void LoadBasicData()
        {
            var operationModes = new List<PicklistItem>
                                          {
                                              new PicklistItem(
                                                  PayPenOperationMode.BANK.ToString(),
                                                  Resources.StringResources.OperationModeBanking)
                                          };
              this.OperationModeList =
                new ObservableCollection<PicklistItem>(operationModes.OrderBy(i => i.Value));
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="convertToSmall">if set to <c>true</c> convert to small.</param>
        /// <returns>The image.</returns>
        public override FileInfos GetImage(bool convertToSmall)
        {
            return Files.GetGiromatImageFileByte(convertToSmall);
        }

        #endregion
    }
}
