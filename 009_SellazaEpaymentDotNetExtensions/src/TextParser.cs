namespace Sellaza.Epayment.DotNetExtensions
{
    using System;
    using System.Text;
    using System.Linq;
    using System.Globalization;

    /// <summary>
    /// A simple text parser with low level functions, used to build simple parsers
    /// for arbitrary grammars.
    /// </summary>
    public class TextParser
    {
        /// <summary>
        /// Hand-written cursor parser. pos is the current index and length is cached from text.
        /// lineNumber is 1-based. linePos is the index of the first char of the current line, so
        /// the column is pos - linePos.
        /// </summary>
        string text;
        string remarkSymbol;
        int pos;
        int length;
        int lineNumber;
        int linePos;

        /// <summary>
        /// One shared buffer, reset by each read method, so a TextParser must not be used from
        /// several threads at once.
        /// </summary>
        readonly StringBuilder temp = new StringBuilder();

        /// <summary>
        /// Constructs a parser without any text loaded.
        /// </summary>
        public TextParser()
        {
            // No text is loaded here; text stays null until Text is set.
            remarkSymbol = "";
        }

        /// <summary>
        /// Constructs a parser on a given text.
        /// </summary>
        /// <param name="text">The text to be parsed</param>
        /// <param name="remarkSymbol">Defines what remarks start with</param>
        public TextParser(string text, string remarkSymbol = null)
        {
            Text = text;
            RemarkSymbol = remarkSymbol;
        }

        /// <summary>
        /// Gets or sets the text to be parsed.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
                // Setting Text resets the cursor to the start, to line 1 and column 0.
                length = text.Length;
                pos = 0;
                lineNumber = 1;
                linePos = 0;
            }
        }

        /// <summary>
        /// Gets or sets remark symbol. Remarks end at the end of the line.
        /// </summary>
        public string RemarkSymbol
        {
            get
            {
                return remarkSymbol;
            }
            set
            {
                // Null or whitespace turns remarks off; an empty string is stored so that the
                // Length checks in SkipWhiteSpace work.
                if (value.IsInvisible())
                    remarkSymbol = "";
                else
                    remarkSymbol = value;
            }
        }

        /// <summary>
        /// Skips all whitespace and remarks.
        /// </summary>
        public bool SkipWhiteSpace()
        {
            while (pos < length)
            {
                // The first-char test avoids a Substring at most positions; the length test keeps
                // the Substring inside the text.
                if (RemarkSymbol.Length > 0 && text[pos] == RemarkSymbol[0] && pos+RemarkSymbol.Length <= length && text.Substring(pos,RemarkSymbol.Length) == RemarkSymbol)
                {
                    pos += RemarkSymbol.Length;
                    // The remark runs up to, but not including, the line break, so the next pass
                    // counts that break as whitespace.
                    while (pos < length)
                    {
                        char c = text[pos];
                        if (c == '\r' || c == '\n')
                            break;
                        pos++;
                    }
                }
                else
                {
                    if (!Char.IsWhiteSpace(text[pos]))
                        break;
                    else
                    {
                        // Only LF moves the line counter, so CR-only line breaks keep the line
                        // number unchanged.
                        if (text[pos] == '\n')
                        {
                            lineNumber++;
                            linePos = pos + 1;
                        }
                        pos++;
                    }
                }
            }

            // Returns true when content other than blanks and remarks remains.
            return pos < length;
        }

        /// <summary>
        /// Checks if an exact string appears at the current position. No whitespace skipping is done.
        /// </summary>
        /// <param name="str">The remaining string must match this</param>
        public bool Check(string str)
        {
            // Ordinal, case-sensitive match; a string longer than the rest gives false.
            return pos + str.Length <= length && text.Substring(pos, str.Length) == str;
        }

        /// <summary>
        /// Checks if a string appears at the current position. Any whitespace is skipped first.
        /// If success, the position is advanced beyond the checked string (Pos-property is advanced
        /// by the length of the passage String).
        /// </summary>
        /// <param name="symbol">A string consisting of non-whitespace characters</param>
        public bool CheckSymbol(string symbol)
        {
            SkipWhiteSpace();

            if (Check(symbol))
            {
                pos += symbol.Length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses a string and throws an exception if it's not present at the current position.
        /// Any whitespace is skipped first. Please remember that parsers are case-sensitive,
        /// so the string must match case-sensitively.
        /// </summary>
        /// <param name="symbol">Any symbol which doesn't consist of whitespace</param>
        public void Symbol(string symbol)
        {
            SkipWhiteSpace();
            Passage(symbol);
        }

        /// <summary>
        /// Parses a letter and throws an exception if the stream is at its end or if
        /// the character at the current position is not a letter (as defined by char.IsLetter)
        /// </summary>
        public void Letter()
        {
            AssertNotAtEnd("Letter expected");
            if (Char.IsLetter(text[pos]))
            {
                pos++;
            }
            else
                Exception("Letter expected");
        }

        /// <summary>
        /// Parses an identifier starting with a letter and containing any letters, numbers,
        /// underscore (_) and dot (.).
        /// </summary>
        public string Identifier()
        {
            // Letter checks the first char and moves past it; it is then read back at pos - 1 to
            // seed the buffer.
            SkipWhiteSpace();
            Letter();

            temp.Length = 1;
            temp[0] = text[pos - 1];

            while (pos < length)
            {
                char c = text[pos];
                // Identifier stops at a dot; QualifiedIdentifier below also accepts dots, so "a.b"
                // is read in full there.
                if (!c.IsIdentifierChar())
                    break;
                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Parses a qualified identifier starting with a letter and containing any letters, numbers,
        /// underscore (_) and dot (.).
        /// </summary>
        public string QualifiedIdentifier()
        {
            SkipWhiteSpace();
            Letter();

            temp.Length = 1;
            temp[0] = text[pos - 1];

            while (pos < length)
            {
                char c = text[pos];
                if (!c.IsIdentifierChar() && c != '.')
                    break;
                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Parses a C# string, which is double quoted and includes escape sequences with backslashes,
        /// i.e. \t, \r, \n, and \". Please note that this function returns null if it encounters the
        /// string "null". There is no such thing as a literal null, it can only be created verbally.
        /// </summary>
        public string String()
        {
            SkipWhiteSpace();

            // Word needs whitespace or the end after "null", so "nullable" is not read as null;
            // "null" with no quotes gives null, while "\"null\"" gives the text null.
            if (Word("null"))
            {
                pos += 4;
                return null;
            }

            Passage("\"");

            int startLine = lineNumber;
            // The start position is kept for the error message, because pos has moved by the time
            // the string turns out to be unclosed.
            int startColumn = pos - linePos;

            temp.Length = 0;

            while (true)
            {
                if (pos >= length)
                    Exception("String starting at line " + startLine + " column " + startColumn + " not closed");

                char c = text[pos];
                if (c == '"') // end of string
                {
                    pos++;
                    break;
                }
                else if (c == '\\') // start of escape
                {
                    pos++;
                    AssertNotAtEnd("Escape without follow char");

                    c = text[pos];
                    // Only n, r and t are translated; any other escaped char is taken as it is, so
                    // \" gives " and \\ gives \.
                    switch (c)
                    {
                        case 'n':
                            c = '\n';
                            break;
                        case 'r':
                            c = '\r';
                            break;
                        case 't':
                            c = '\t';
                            break;
                    }
                }
                else if (c == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }

                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Parses a C# string, which is double quoted. This is someone else's evil genius.
        /// It works like Excel uses its strings, with the double-quote is "escaped" by a
        /// double double-quote. Inbetween the quotes, anything goes, including backslashes,
        /// newlines and javascript. Please note that this function returns null if it
        /// encounters the string "null". There is no such thing as a literal null, it can
        /// only be created verbally.
        /// </summary>
        public string UnescapedString()
        {
            SkipWhiteSpace();

            if (Word("null"))
            {
                pos += 4;
                return null;
            }

            Passage("\"");

            int startLine = lineNumber;
            int startColumn = pos - linePos;

            temp.Length = 0;

            while (true)
            {
                if (pos >= length)
                    Exception("Unescaped string starting at line " + startLine + " column " + startColumn + " not closed");

                char c = text[pos];
                if (c == '\"') // first double-quote encountered
                {
                    pos++;
                    // A closing quote at the very end of the text ends the string.
                    if (pos >= length)
                        break;

                    c = text[pos];
                    // A doubled quote adds one quote: the second quote is appended and skipped, so
                    // "a""b" gives a"b.
                    if (c != '\"') // did not encounter second double-quote, so the string is closed
                        break;
                }
                else if (c == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }

                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Parses a CSV string. It can be double quoted (a double-quote inside is written as two
        /// double-quotes) or consist of all characters up until a delimiter character.
        /// </summary>
        /// <param name="delimiter">The character between two fields, most commonly ';' (excel), ',', ':', '\t'</param>
        /// <returns>The parsed string contents without enclosing quotes</returns>
        public string CsvString(char delimiter = ';')
        {
            SkipCsvBlanks(delimiter);

            // A field that starts with a quote is read as a quoted field; otherwise the raw text
            // up to the delimiter is read.
            if (Check("\""))
            {
                pos++;
                int startLine = lineNumber;
                int startColumn = pos - linePos;

                temp.Length = 0;

                while (true)
                {
                    if (pos >= length)
                        Exception("CSV string starting at line " + startLine + " column " + startColumn + " not closed");

                    char c = text[pos];
                    if (c == '"') // end of string
                    {
                        pos++;
                        if (pos >= length)
                            break;

                        c = text[pos];
                        if (c != '"') // * works also with CSVs from Excel where " is represented by ""
                        {
                            // Blanks after the closing quote are skipped, so pos ends at the
                            // delimiter. The delimiter itself is never consumed; the caller has to
                            // pass it.
                            SkipCsvBlanks(delimiter);
                            break;
                        }
                    }
                    else if (c == '\n')
                    {
                        lineNumber++;
                        linePos = pos + 1;
                    }

                    temp.Append(c);
                    pos++;
                }

                return temp.ToString();
            }
            else
            {
                temp.Length = 0;

                while (pos < length)
                {
                    char c = text[pos];
                    // Unquoted fields stop at the delimiter or at the end of the line.
                    if (c == delimiter || c == '\r' || c == '\n')
                        break;

                    temp.Append(c);
                    pos++;
                }

                // Leading blanks were skipped earlier and trailing ones are trimmed here, so " a b
                // ;" gives "a b".
                return temp.ToString().TrimEnd();
            }
        }

        private void SkipCsvBlanks(char delimiter)
        {
            if (!Char.IsWhiteSpace(delimiter))
            {
                SkipWhiteSpace();
                return;
            }

            while (pos < length && text[pos] != delimiter && Char.IsWhiteSpace(text[pos]))
            {
                if (text[pos] == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                pos++;
            }
        }

        /// <summary>
        /// Parses an SQL string, which is single quoted and escapes ' by doubling it.
        /// </summary>
        public string SqlString()
        {
            SkipWhiteSpace();
            Passage("'");

            int startLine = lineNumber;
            int startColumn = pos - linePos;

            temp.Length = 0;

            while (true)
            {
                if (pos >= length)
                    Exception("SQL string starting at line " + startLine + " column " + startColumn + " not closed");

                char c = text[pos];
                if (c == '\'') // end of string
                {
                    pos++;
                    if (pos >= length)
                        break;

                    c = text[pos];
                    // Same doubling rule as UnescapedString: 'it''s' gives it's.
                    if (c != '\'') // ' is represented by ''
                        break;
                }
                else if (c == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }

                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Checks if a passage string appears exactly at the current position.
        /// If success, the position is advanced beyond the checked string (Pos-property is advanced
        /// by the length of the passage String).
        /// </summary>
        public void Passage(string passage)
        {
            // Exact match with no whitespace skipping; callers that allow leading blanks call
            // SkipWhiteSpace first, as Symbol does.
            if (Check(passage))
                pos += passage.Length;
            else
                Exception("Symbol \"" + passage + "\" expected");
        }

        /// <summary>
        /// Reads a passage starting at the current position, including all whitespace until the
        /// first occurrence of any of the stopStrings is encountered. There are no limitations
        /// as to the contents of neither the passage nor the stopStrings.
        /// </summary>
        /// <param name="stopStrings">Strings which mark the end of the returned passage</param>
        /// <returns>Passage without whitespace-beautification</returns>
        public string ReadPassage(params string[] stopStrings)
        {
            // When no stop string is found, everything up to the end is returned.
            temp.Length = 0;

            while (pos < length)
            {
                bool stop = false;

                // Stop strings are tried in the order given at each position. The stop string is
                // left in place; ReadPassageAndSkipStop consumes it.
                foreach (string s in stopStrings)
                {
                    if (Check(s))
                    {
                        stop = true;
                        break;
                    }
                }

                if (stop)
                    break;

                char c = text[pos];

                if (c == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }

                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Parses an integer consisting of digits and an optional sign, as accepted by Int32.TryParse().
        /// </summary>
        public int Int()
        {
            SkipWhiteSpace();

            int startLine = lineNumber;
            int startColumn = pos - linePos;

            temp.Length = 0;

            while (true)
            {
                if (pos >= length)
                    break;

                char c = text[pos];
                // Only digits and signs are collected; int.TryParse then rejects misplaced signs
                // such as "1-2" and values out of the Int32 range.
                if (!((c >= '0' && c <= '9') ||
                     c == '-' || c == '+'))
                    break;

                temp.Append(c);
                pos++;
            }

            int result;
            // An empty capture, for example when the next char is a letter, fails TryParse and
            // raises a parse error at the start position.
            if (!int.TryParse(temp.ToString(), out result))
                Exception("Valid 'int' expected at line " + startLine + " column " + startColumn);

            return result;
        }

        /// <summary>
        /// Parses a decimal consisting of digits, a decimal point and an optional sign,
        /// as accepted by Decimal.TryParse().
        /// </summary>
        public decimal Decimal()
        {
            SkipWhiteSpace();

            int startLine = lineNumber;
            int startColumn = pos - linePos;
            temp.Length = 0;

            while (true)
            {
                if (pos >= length)
                    break;

                char c = text[pos];
                if (!((c >= '0' && c <= '9') ||
                     c == '-' || c == '.' || c == '+'))
                    break;

                temp.Append(c);
                pos++;
            }

            decimal result;
            // TryParse uses the invariant culture, so '.' is always read as the decimal separator.
            if (!decimal.TryParse(temp.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
                Exception("Valid 'decimal' expected at line " + startLine + " column " + startColumn);

            return result;
        }

        /// <summary>
        /// Reads a string beginning at the current position (no leading whitespace skipping
        /// will be performed) until one of the stopStrings is encountered. The optional stop
        /// string is skipped if any.
        /// </summary>
        /// <param name="stopStrings">Any stop strings. The first one which is encountered is removed.</param>
        public string ReadPassageAndSkipStop(params string[] stopStrings)
        {
            temp.Length = 0;

            while (pos < length)
            {
                bool stop = false;

                foreach (string s in stopStrings)
                {
                    if (Check(s))
                    {
                        stop = true;
                        // The first stop string that matches is consumed, but it is not part of
                        // the returned text.
                        pos += s.Length;
                        break;
                    }
                }

                if (stop)
                    break;

                char c = text[pos];
                if (c == '\n')
                {
                    lineNumber++;
                    linePos = pos + 1;
                }
                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Performs a whitespace skip and then reads a string beginning at the current position
        /// until one of the stopStrings is encountered. The optional stop string is skipped if any.
        /// </summary>
        /// <param name="stopStrings">Any stop strings. The first one which is encountered is removed.</param>
        public string ReadPassageWithoutBlanksAndSkipStop(params string[] stopStrings)
        {
            SkipWhiteSpace();
            return ReadPassageAndSkipStop(stopStrings);
        }

        /// <summary>
        /// Checks that a given word appears at the current position and followed directly by
        /// the end of the stream or a whitespace character
        /// </summary>
        /// <param name="word">A word without leading or trailing space</param>
        public bool Word(string word)
        {
            if (Check(word))
            {
                int newPos = pos + word.Length;
                // Only whitespace or the end counts as a terminator, so "null," does not match,
                // because the comma follows directly.
                return ((newPos == length) || Char.IsWhiteSpace(text[newPos])); // make sure that the word is terminated
            }
            else
                return false;
        }

        /// <summary>
        /// Reads all characters until the next whitespace character is encountered. The
        /// whitespace is not removed from the stream.
        /// </summary>
        public string Word()
        {
            // Reads at least nothing: if pos is already on whitespace, an empty string is returned
            // and pos does not move.
            temp.Length = 0;
            while (pos < length)
            {
                char c = text[pos];
                if (Char.IsWhiteSpace(c))
                    break;
                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Returns the rest of the current line at the next (CR and LF terminate lines). Does not
        /// skip whitespace, so the pos property might actually point to a CR or LF char upon return.
        /// </summary>
        public string RestOfLine()
        {
            temp.Length = 0;
            while (pos < length)
            {
                char c = text[pos];
                // Stops before CR or LF and does not consume it.
                if (c == '\r' || c == '\n')
                    break;
                temp.Append(c);
                pos++;
            }

            return temp.ToString();
        }

        /// <summary>
        /// Asserts that the parser is not at the end of its text.
        /// </summary>
        public void AssertNotAtEnd(string message = null)
        {
            if (pos >= length)
            {
                if (message == null)
                    message = "Unexpected end of input";
                Exception(message);
            }
        }

        /// <summary>
        /// Assert that the parser is at the end of its text. Please be aware that 
        /// unless you already issued come c.SkipWhiteSpace these asserts might
        /// return before the actual end if the remaining text is whitespace.
        /// </summary>
        /// <param name="message"></param>
        public void AssertAtEnd(string message = null)
        {
            if (pos < length)
            {
                if (message == null)
                    message = "Expected end of input";
                Exception(message);
            }
        }

        /// <summary>
        /// Throws a decently informative exception. Adds the line number and column to the specified message.
        /// </summary>
        /// <param name="message"></param>
        public void Exception(string message, params Argument[] arguments)
        {
            // The position, line and column are taken at the moment of throwing, so they point to
            // where parsing stopped.
            throw new Exceptions.ParseException(text, pos, lineNumber, ColumnNumber, message, arguments);
        }

        /// <summary>
        /// Gets or sets current parser index position relative to the text.
        /// </summary>
        public int Pos
        {
            get
            {
                return pos;
            }
            // Setting Pos does not update lineNumber or linePos, so columns reported after a jump
            // can be off.
            set
            {
                pos = value;
            }
        }

        /// <summary>
        /// Returns the full string length
        /// </summary>
        public int Length
        {
            get
            {
                return length;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the parser is at the end of its text.
        /// </summary>
        public bool IsAtEnd
        {
            get
            {
                return pos >= length;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the parser is at the end of its text. Ignores whitespace at the end.
        /// </summary>
        public bool IsAtEndIgnoringWhitespace
        {
            get
            {
                int pos1 = pos;
                // Only reads ahead; pos is not moved. Remarks count as content here.
                while (pos1 < length && Char.IsWhiteSpace(text[pos1]))
                    pos1++;
                return pos1 == length;
            }
        }

        public int LineNumber
        {
            get
            {
                return lineNumber;
            }
            set
            {
                lineNumber = value;
            }
        }

        public int ColumnNumber
        {
            get
            {
                // 0-based column: the first char of a line is column 0.
                return pos - linePos;
            }
        }

        public override string ToString()
        {
            // Shows up to 100 chars from the cursor; Mid clamps at the end of the text.
            return "Ln " + LineNumber + " Col " + ColumnNumber + ": \"" + Strings.Mid(text, pos, 100) + "\"";
        }
    }
}
