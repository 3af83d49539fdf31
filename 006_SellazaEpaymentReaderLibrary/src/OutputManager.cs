namespace Sellaza.Epayment.Reader.Library
{
    /// <summary>
    /// Types slips and text into the window that has the cursor, for the payment software chosen.
    /// </summary>
    public class OutputManager
    {
        /// <summary>
        /// Gets or sets the slip to type.
        /// </summary>
        public EsrBeleg ESRBeleg { get; set; }

        /// <summary>
        /// Gets or sets the payment software that receives the slip.
        /// </summary>
        public Kreditor Kreditor { get; set; }

        /// <summary>
        /// Types the slip's code line and confirms it with Enter, the way the payment software
        /// takes a code line into its payment form.
        /// </summary>
        public void SendStrToWindow()
        {
            if (this.ESRBeleg == null || string.IsNullOrEmpty(this.ESRBeleg.CodeLine))
            {
                return;
            }

            OutputToCursor.SendText(this.ESRBeleg.CodeLine);
            OutputToCursor.SendKey(OutputToCursor.VK.VK_RETURN);
        }

        /// <summary>
        /// Types the text as it is.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SendTextToWindow(string text)
        {
            OutputToCursor.SendText(text);
        }
    }
}
