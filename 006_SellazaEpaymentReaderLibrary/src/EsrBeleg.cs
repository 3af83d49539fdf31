namespace Sellaza.Epayment.Reader.Library
{
    using Sellaza.Epayment.Portable.FormatHandler;

    /// <summary>
    /// A payment slip (ESR) loaded from its code line.
    /// </summary>
    public class EsrBeleg
    {
        /// <summary>
        /// Gets the code line as read.
        /// </summary>
        public string CodeLine { get; private set; }

        /// <summary>
        /// Gets the parts of a valid code line, or null.
        /// </summary>
        public CodeLineData Data { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the code line is valid.
        /// </summary>
        public bool IsValid
        {
            get { return this.Data != null; }
        }

        /// <summary>
        /// Loads the slip from a code line.
        /// </summary>
        /// <param name="codeLine">The code line.</param>
        /// <returns><c>true</c> if the code line is valid.</returns>
        public bool LoadEsr(string codeLine)
        {
            this.CodeLine = (codeLine ?? string.Empty).Trim();
            this.Data = Portable.FormatHandler.CodeLine.IsValid(this.CodeLine)
                ? Portable.FormatHandler.CodeLine.ConvertToSplittedStrings(this.CodeLine)
                : null;
            return this.IsValid;
        }
    }
}
