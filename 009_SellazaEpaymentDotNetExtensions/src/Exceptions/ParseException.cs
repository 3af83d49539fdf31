namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// Parse exception.
    /// <seealso cref="GenericException"/>
    /// <seealso cref="ArgumentedException"/>
    /// </summary>
    public class ParseException : ArgumentedException
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ParseException"/> class.
        /// </summary>
        /// <param name="arguments">Arguments.</param>
        public ParseException(params Argument[] arguments) : base("Parsing error", arguments)
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ParseException"/> class.
        /// </summary>
        /// <param name="text">The text that could not be interpreted.</param>
        /// <param name="pos">The position at which the text is wrong.</param>
        /// <param name="arguments">Arguments.</param>
        public ParseException(string text, int pos, params Argument[] arguments) : base("Parsing error in text \"" + Strings.Clip(text, 200) + "\" at position " + pos, arguments)
        {
            // The message clips the text to 200 characters, but Data keeps the full text and
            // position.
            Data.Add(nameof(text), text);
            Data.Add(nameof(pos), pos);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ParseException"/> class.
        /// </summary>
        /// <param name="text">The text that could not be interpreted.</param>
        /// <param name="pos">The position at which the text is wrong.</param>
        /// <param name="addText">The additional text.</param>
        /// <param name="arguments">Arguments.</param>
        public ParseException(string text, int pos, string addText, params Argument[] arguments) : base("Parsing error in text \"" + Strings.Clip(text, 200) + "\" at position " + pos + ": " + addText, arguments)
        {
            // Like the two-argument form, with addText shown after a colon.
            Data.Add(nameof(text), text);
            Data.Add(nameof(pos), pos);
            Data.Add(nameof(addText), addText);
        }

        /// <summary>
        /// Reports line and column together with the absolute position, e.g. "at position 57 (line
        /// 3 column 12): ...".
        /// </summary>
        public ParseException(string text, int pos, int lineNumber, int columnNumber, string addText, params Argument[] arguments) : base("Parsing error in text \"" + Strings.Clip(text, 200) + "\" at position " + pos + " (line " + lineNumber + " column " + columnNumber + "): " + addText, arguments)
        {
            Data.Add(nameof(text), text);
            Data.Add(nameof(pos), pos);
            Data.Add(nameof(lineNumber), lineNumber);
            Data.Add(nameof(columnNumber), columnNumber);
            Data.Add(nameof(addText), addText);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="ParseException"/> class.
        /// </summary>
        /// <param name="pathName">The path name of the file in which the problem occured.</param>
        /// <param name="lineNumber">Line number.</param>
        /// <param name="columnNumber">Column number.</param>
        /// <param name="message">The message.</param>
        /// <param name="arguments">Arguments.</param>
        public ParseException(string pathName, int lineNumber, int columnNumber, string message, params Argument[] arguments) : base("Parsing error in file '" + pathName + "' at line " + lineNumber + " column " + columnNumber + ": " + message, arguments)
        {
            // Here the first string is a file path, not the parsed text, so it is neither clipped
            // nor stored under "text".
            Data.Add(nameof(pathName), pathName);
            Data.Add(nameof(lineNumber), lineNumber);
            Data.Add(nameof(columnNumber), columnNumber);
            Data.Add(nameof(message), message);
        }
    }

}
