/*
 * Scans a string left to right with one cursor, reading identifiers, quoted strings in backslash,
 * doubled-quote, CSV and SQL forms, integers, decimals and delimited passages. Each reading method
 * starts at the cursor and advances it past what it consumed. Along the way it keeps a line
 * counter and the index where the current line starts, so errors can report a line and column.
 * Most token readers first call SkipWhiteSpace, which also drops remarks that run from
 * RemarkSymbol to the end of a line; the raw readers (Check, Passage, Word, ReadPassage,
 * RestOfLine) do not. Failures go through Exception, which throws a ParseException. The reading
 * methods share one StringBuilder, so an instance must not be used by two threads at once.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
    using System;
    using System.Globalization;
    using System.Text;
    using Exceptions;

    public class TextParser
    {
        /// <summary>
        /// Scratch buffer shared by the reading methods. Each one resets it first and returns a new
        /// string built from it, so earlier results stay valid after later calls.
        /// </summary>
        private readonly StringBuilder temp = new StringBuilder();
        private string text;
        private string remarkSymbol;
        /// <summary>
        /// Cursor: the index of the next unread character, from 0 to length.
        /// </summary>
        private int pos;
        /// <summary>
        /// Cached Text.Length, set only by the Text setter.
        /// </summary>
        private int length;
        /// <summary>
        /// 1-based line of the cursor. It is raised only when a '\n' is consumed, so \r\n counts
        /// once and a lone '\r' not at all.
        /// </summary>
        private int lineNumber;
        /// <summary>
        /// Index of the first character of the current line. ColumnNumber is pos minus this value,
        /// so the first column is 0.
        /// </summary>
        private int linePos;

        /// <summary>
        /// Text stays null and lineNumber stays 0, so Text must be assigned before any reading.
        /// </summary>
        public TextParser()
        {
            this.remarkSymbol = string.Empty;
        }

        public TextParser(string text, string remarkSymbol = null)
        {
            this.Text = text;
            this.RemarkSymbol = remarkSymbol;
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
                this.length = this.text.Length;
                this.pos = 0;
                this.lineNumber = 1;
                this.linePos = 0;
            }
        }

        public string RemarkSymbol
        {
            get
            {
                return this.remarkSymbol;
            }

            // When Strings.IsInvisible(value) holds, the symbol is stored as empty, which turns
            // off remark skipping in SkipWhiteSpace.
            set
            {
                if (Strings.IsInvisible(value))
                {
                    this.remarkSymbol = string.Empty;
                }
                else
                {
                    this.remarkSymbol = value;
                }
            }
        }

        /// <summary>
        /// Advances over whitespace and remarks and returns whether any character is left. A remark
        /// runs from RemarkSymbol up to, but not including, the next '\r' or '\n'; the line break
        /// is left for the whitespace branch, which counts it. Example with remark "//" on "  //
        /// x\n y": the spaces are skipped, the remark jumps to the '\n', that '\n' raises
        /// lineNumber to 2 and sets linePos after it, and the loop stops at 'y'.
        /// </summary>
        public bool SkipWhiteSpace()
        {
            while (this.pos < this.length)
            {
                // Testing the first character before calling Substring avoids building a substring
                // at every position. The length guard keeps Substring in range near the end of the
                // text.
                if (this.RemarkSymbol.Length > 0 && this.text[this.pos] == this.RemarkSymbol[0] && this.pos + this.RemarkSymbol.Length <= this.length && this.text.Substring(this.pos, this.RemarkSymbol.Length) == this.RemarkSymbol)
                {
                    this.pos += this.RemarkSymbol.Length;
                    while (this.pos < this.length && this.text[this.pos] != '\r' && this.text[this.pos] != '\n')
                    {
                        this.pos++;
                    }
                }
                else
                {
                    if (!char.IsWhiteSpace(this.text[this.pos]))
                    {
                        break;
                    }

                    if (this.text[this.pos] == '\n')
                    {
                        this.lineNumber++;
                        this.linePos = this.pos + 1;
                    }

                    this.pos++;
                }
            }

            return this.pos < this.length;
        }

        /// <summary>
        /// Ordinal match of str at the cursor, without skipping blanks and without moving. The
        /// length test keeps Substring from throwing when str would run past the end. An empty str
        /// matches at any position once Text is set.
        /// </summary>
        public bool Check(string str)
        {
            return this.pos + str.Length <= this.length && this.text.Substring(this.pos, str.Length) == str;
        }

        /// <summary>
        /// Optional token. It consumes symbol after the blanks and returns true, or returns false
        /// and leaves the cursor just after the skipped blanks.
        /// </summary>
        public bool CheckSymbol(string symbol)
        {
            this.SkipWhiteSpace();

            if (this.Check(symbol))
            {
                this.pos += symbol.Length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Required token: works like CheckSymbol, but throws a ParseException through Passage when
        /// symbol is missing.
        /// </summary>
        public void Symbol(string symbol)
        {
            this.SkipWhiteSpace();
            this.Passage(symbol);
        }

        /// <summary>
        /// Consumes exactly one char.IsLetter character at the cursor, without skipping blanks. It
        /// throws at the end of the text or on any other character, so a leading digit or
        /// underscore fails here.
        /// </summary>
        public void Letter()
        {
            this.AssertNotAtEnd("Letter expected");
            if (char.IsLetter(this.text[this.pos]))
            {
                this.pos++;
            }
            else
            {
                this.Exception("Letter expected");
            }
        }

        /// <summary>
        /// Skips blanks, then reads one letter followed by a run of Chars.IsIdentifierChar
        /// characters. The cursor stops on the first character that does not qualify.
        /// </summary>
        public string Identifier()
        {
            this.SkipWhiteSpace();
            this.Letter();
            char ch;
            // Letter has just consumed the first character, which sits at pos - 1. Setting Length
            // to 1 and overwriting index 0 clears the buffer and stores that character in one
            // step.
            this.temp.Length = 1;
            this.temp[0] = this.text[this.pos - 1];
            while (this.pos < this.length)
            {
                ch = this.text[this.pos];
                if (!Chars.IsIdentifierChar(ch))
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Same as Identifier, except that '.' is also accepted after the first letter, so a dotted
        /// name comes back as one string.
        /// </summary>
        public string QualifiedIdentifier()
        {
            this.SkipWhiteSpace();
            this.Letter();
            char ch;
            this.temp.Length = 1;
            this.temp[0] = this.text[this.pos - 1];
            while (this.pos < this.length)
            {
                ch = this.text[this.pos];
                if (!Chars.IsIdentifierChar(ch) && ch != '.')
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Reads a double-quoted string with backslash escapes, or returns null for the bare word
        /// null, but only when null is followed by whitespace or the end of the text. The escapes
        /// \n, \r and \t become control characters. A backslash before any other character, s
        /// included, keeps that character, so a quote preceded by a backslash adds a plain quote.
        /// Line breaks inside the string are counted. An unclosed string throws and reports where
        /// it began.
        /// </summary>
        public string String()
        {
            this.SkipWhiteSpace();
            if (this.Word("null"))
            {
                // Word only looked ahead, so the four characters of null are consumed here.
                this.pos += 4;
                return null;
            }

            this.Passage("\"");
            // Captured after the opening quote, so the error for an unclosed string points at its
            // first character rather than at the end of the text.
            int startLine = this.lineNumber;
            int startColumn = this.pos - this.linePos;
            this.temp.Length = 0;
            char ch;
            while (true)
            {
                if (this.pos >= this.length)
                {
                    this.Exception("String starting at line " + startLine + " column " + startColumn + " not closed");
                }

                ch = this.text[this.pos];
                if (ch == '"')
                {
                    this.pos++;
                    break;
                }

                if (ch == '\\')
                {
                    this.pos++;
                    // A backslash that is the last character of the text throws here instead of
                    // indexing past the end.
                    this.AssertNotAtEnd("Escape without follow char");
                    ch = this.text[this.pos];
                    switch (ch)
                    {
                        case 'n':
                            ch = '\n';
                            break;
                        case 'r':
                            ch = '\r';
                            break;
                        case 't':
                            ch = '\t';
                            break;
                        case 's':
                            break;
                    }
                }
                else if (ch == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Reads a double-quoted string with no backslash escapes, where a doubled quote stands for
        /// one quote. The bare word null returns null, as in String.
        /// </summary>
        public string UnescapedString()
        {
            this.SkipWhiteSpace();
            if (this.Word("null"))
            {
                this.pos += 4;
                return null;
            }

            this.Passage("\"");
            int startLine = this.lineNumber;
            int startColumn = this.pos - this.linePos;
            this.temp.Length = 0;
            char ch;
            while (true)
            {
                if (this.pos >= this.length)
                {
                    this.Exception("Unescaped string starting at line " + startLine + " column " + startColumn + " not closed");
                }

                ch = this.text[this.pos];
                // A quote either closes the string or, when another quote follows it, is kept as
                // one character. For example, on "a""b" the pair adds one quote, giving a"b. A
                // quote at the very end of the text also closes the string.
                if (ch == '"')
                {
                    this.pos++;
                    if (this.pos >= this.length)
                    {
                        break;
                    }

                    ch = this.text[this.pos];
                    if (ch != '"')
                    {
                        break;
                    }
                }
                else if (ch == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Reads one CSV field and leaves the cursor on the delimiter or line break that follows;
        /// the caller must consume it. Quoted fields use doubled quotes like UnescapedString and
        /// then skip blanks up to the delimiter. Unquoted fields run to the delimiter or a line
        /// break and have trailing whitespace trimmed. For example, after reading a from "a;;b" and
        /// passing the first ';', the next call returns an empty string.
        /// </summary>
        public string CsvString(char delimiter = ';')
        {
            this.SkipCsvBlanks(delimiter);
            if (this.Check("\""))
            {
                this.pos++;
                int startLine = this.lineNumber;
                int startColumn = this.pos - this.linePos;
                this.temp.Length = 0;
                char ch;
                while (true)
                {
                    if (this.pos >= this.length)
                    {
                        this.Exception("CSV string starting at line " + startLine + " column " + startColumn + " not closed");
                    }

                    ch = this.text[this.pos];
                    if (ch == '"')
                    {
                        this.pos++;
                        if (this.pos >= this.length)
                        {
                            break;
                        }

                        ch = this.text[this.pos];
                        if (ch != '"')
                        {
                            // Skipping blanks after the closing quote leaves the cursor on the
                            // delimiter, so spaces between the quote and the delimiter are
                            // allowed.
                            this.SkipCsvBlanks(delimiter);
                            break;
                        }
                    }
                    else if (ch == '\n')
                    {
                        this.lineNumber++;
                        this.linePos = this.pos + 1;
                    }

                    this.temp.Append(ch);
                    this.pos++;
                }

                return this.temp.ToString();
            }

            this.temp.Length = 0;
            while (this.pos < this.length)
            {
                char ch = this.text[this.pos];
                if (ch == delimiter || ch == '\r' || ch == '\n')
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            // Leading blanks were already skipped by SkipCsvBlanks, so trimming the end yields a
            // field without surrounding whitespace.
            return this.temp.ToString().TrimEnd();
        }

        /// <summary>
        /// With a visible delimiter such as ';', this is just SkipWhiteSpace, which also passes
        /// line breaks and remarks. With a whitespace delimiter such as '\t', it skips only other
        /// whitespace and does not skip remarks. That way "a\t\tb" still yields an empty field
        /// between the two tabs.
        /// </summary>
        private void SkipCsvBlanks(char delimiter)
        {
            if (!char.IsWhiteSpace(delimiter))
            {
                this.SkipWhiteSpace();
                return;
            }

            while (this.pos < this.length && this.text[this.pos] != delimiter && char.IsWhiteSpace(this.text[this.pos]))
            {
                if (this.text[this.pos] == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.pos++;
            }
        }

        /// <summary>
        /// Reads a single-quoted string where a doubled quote stands for one quote, so 'it''s'
        /// yields it's. There is no null form, and a missing opening quote throws.
        /// </summary>
        public string SqlString()
        {
            this.SkipWhiteSpace();
            this.Passage("'");
            int startLine = this.lineNumber;
            int startColumn = this.pos - this.linePos;
            this.temp.Length = 0;
            char ch;
            while (true)
            {
                if (this.pos >= this.length)
                {
                    this.Exception("SQL string starting at line " + startLine + " column " + startColumn + " not closed");
                }

                ch = this.text[this.pos];
                if (ch == '\'')
                {
                    this.pos++;
                    if (this.pos >= this.length)
                    {
                        break;
                    }

                    ch = this.text[this.pos];
                    if (ch != '\'')
                    {
                        break;
                    }
                }
                else if (ch == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Consumes passage exactly at the cursor without skipping blanks, or throws "Symbol ...
        /// expected".
        /// </summary>
        public void Passage(string passage)
        {
            if (this.Check(passage))
            {
                this.pos += passage.Length;
            }
            else
            {
                this.Exception("Symbol " + passage.Quote() + " expected");
            }
        }

        /// <summary>
        /// Returns the text from the cursor up to the first place where any stop string begins, and
        /// leaves the cursor on that stop string. If nothing matches, it returns the rest of the
        /// text. An empty stop string matches at once and yields an empty result. Line breaks that
        /// are read are counted.
        /// </summary>
        public string ReadPassage(params string[] stopStrings)
        {
            this.temp.Length = 0;
            while (this.pos < this.length)
            {
                bool stopStringReached = false;
                foreach (string stopString in stopStrings)
                {
                    if (this.Check(stopString))
                    {
                        stopStringReached = true;
                        break;
                    }
                }

                if (stopStringReached)
                {
                    break;
                }

                char ch = this.text[this.pos];
                if (ch == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Collects the run of digits, '+' and '-' at the cursor and parses it with int.TryParse
        /// under the current culture. Signs are collected anywhere in the run, so "12-3" is taken
        /// whole and rejected, while "-42)" yields -42 and stops at ')'. Values outside the int
        /// range also fail. With nothing read at the end of the text, the message says Invalid.
        /// With nothing read before a non-numeric character, the empty run fails parsing and gives
        /// the "Valid ... expected" message.
        /// </summary>
        public int Int()
        {
            this.SkipWhiteSpace();
            int startLine = this.lineNumber;
            int startColumn = this.pos - this.linePos;
            this.temp.Length = 0;
            char ch;
            bool isInt;
            while (true)
            {
                if (this.pos >= this.length)
                {
                    if (this.temp.Length == 0)
                    {
                        this.Exception("Invalid 'int' starting at line " + startLine + " column " + startColumn);
                    }

                    break;
                }

                ch = this.text[this.pos];
                isInt = true;
                switch (ch)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case '+':
                    case '-':
                        break;
                    default:
                        isInt = false;
                        break;
                }

                if (!isInt)
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            int num;
            // On failure the cursor has already moved past the run; the message reports where the
            // number started.
            if (!int.TryParse(this.temp.ToString(), out num))
            {
                this.Exception("Valid 'int' expected at line " + startLine + " column " + startColumn);
            }

            return num;
        }

        /// <summary>
        /// Like Int, but '.' is collected too, and parsing uses NumberStyles.Number with the
        /// invariant culture, so "1.5" yields 1.5 in every culture. Commas and exponents are not
        /// collected, so "1,000" stops at the comma and yields 1.
        /// </summary>
        public decimal Decimal()
        {
            this.SkipWhiteSpace();
            int startLine = this.lineNumber;
            int startColumn = this.pos - this.linePos;
            this.temp.Length = 0;
            char ch;
            bool isNumberChar;
            while (true)
            {
                if (this.pos >= this.length)
                {
                    if (this.temp.Length == 0)
                    {
                        this.Exception("Invalid 'decimal' starting at line " + startLine + " column " + startColumn);
                    }

                    break;
                }

                ch = this.text[this.pos];
                isNumberChar = true;
                switch (ch)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case '+':
                    case '-':
                    case '.':
                        break;
                    default:
                        isNumberChar = false;
                        break;
                }

                if (!isNumberChar)
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            decimal num;
            if (!decimal.TryParse(this.temp.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out num))
            {
                this.Exception("Valid 'decimal' expected at line " + startLine + " column " + startColumn);
            }

            return num;
        }

        /// <summary>
        /// Like ReadPassage, but the first matching stop string in array order is also consumed.
        /// Order matters when one stop string is a prefix of another: with {"&lt;", "&lt;&lt;"} on
        /// "a&lt;&lt;b" it returns "a" and consumes only one '&lt;'.
        /// </summary>
        public string ReadPassageAndSkipStop(params string[] stopStrings)
        {
            this.temp.Length = 0;
            while (this.pos < this.length)
            {
                bool stopStringReached = false;
                foreach (string stopString in stopStrings)
                {
                    if (this.Check(stopString))
                    {
                        stopStringReached = true;
                        this.pos += stopString.Length;
                        break;
                    }
                }

                if (stopStringReached)
                {
                    break;
                }

                char ch = this.text[this.pos];

                if (ch == '\n')
                {
                    this.lineNumber++;
                    this.linePos = this.pos + 1;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Skips blanks and remarks before the passage. Blanks just before the stop string stay in
        /// the result.
        /// </summary>
        public string ReadPassageWithoutBlanksAndSkipStop(params string[] stopStrings)
        {
            this.SkipWhiteSpace();
            string str = this.ReadPassageAndSkipStop(stopStrings);
            return str;
        }

        /// <summary>
        /// Looks ahead without moving. It returns true when word is at the cursor and is followed
        /// by whitespace or the end of the text, so "null" matches in "null x" but not in
        /// "nullable" or "null,".
        /// </summary>
        public bool Word(string word)
        {
            if (this.Check(word))
            {
                int p = this.pos + word.Length;
                return p == this.length || char.IsWhiteSpace(this.text[p]);
            }

            return false;
        }

        /// <summary>
        /// Reads up to the next whitespace without skipping leading blanks, so it returns an empty
        /// string when the cursor is on whitespace or at the end.
        /// </summary>
        public string Word()
        {
            this.temp.Length = 0;
            while (this.pos < this.length)
            {
                char ch = this.text[this.pos];
                if (char.IsWhiteSpace(ch))
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Reads up to, but not including, '\r' or '\n'. The line break is left for a later
        /// SkipWhiteSpace, which counts the line.
        /// </summary>
        public string RestOfLine()
        {
            this.temp.Length = 0;
            while (this.pos < this.length)
            {
                char ch = this.text[this.pos];
                if (ch == '\r' || ch == '\n')
                {
                    break;
                }

                this.temp.Append(ch);
                this.pos++;
            }

            return this.temp.ToString();
        }

        /// <summary>
        /// Tests the raw cursor, so pending blanks do not count as the end.
        /// </summary>
        public void AssertNotAtEnd(string message = null)
        {
            if (this.pos >= this.length)
            {
                this.Exception(message ?? "Unexpected end of input");
            }
        }

        /// <summary>
        /// Fails even when only trailing whitespace remains; IsAtEndIgnoringWhitespace is the
        /// lenient test.
        /// </summary>
        public void AssertAtEnd(string message = null)
        {
            if (this.pos < this.length)
            {
                this.Exception(message ?? "Expected end of input");
            }
        }

        /// <summary>
        /// Throws unconditionally with the whole text, the cursor and its line and column. The
        /// string readers' loops depend on control never coming back from this call.
        /// </summary>
        public void Exception(string message, params Argument[] arguments)
        {
            throw new ParseException(this.text, this.pos, this.lineNumber, this.ColumnNumber, message, arguments);
        }

        /// <summary>
        /// Setting Pos updates neither LineNumber nor the line start. ColumnNumber keeps measuring
        /// from the last line start seen and can be negative after moving back, so restore
        /// LineNumber together with a saved Pos.
        /// </summary>
        public int Pos
        {
            get
            {
                return this.pos;
            }

            set
            {
                this.pos = value;
            }
        }

        public int Length
        {
            get
            {
                return this.length;
            }
        }

        public bool IsAtEnd
        {
            get
            {
                return this.pos >= this.length;
            }
        }

        /// <summary>
        /// Looks ahead without moving the cursor. Unlike SkipWhiteSpace, it does not treat remarks
        /// as blank.
        /// </summary>
        public bool IsAtEndIgnoringWhitespace
        {
            get
            {
                int i = this.pos;
                while (i < this.length && char.IsWhiteSpace(this.text[i]))
                {
                    i++;
                }

                return i == this.length;
            }
        }

        public int LineNumber
        {
            get
            {
                return this.lineNumber;
            }

            set
            {
                this.lineNumber = value;
            }
        }

        public int ColumnNumber
        {
            get
            {
                return this.pos - this.linePos;
            }
        }

        /// <summary>
        /// Returns the location plus a quoted snippet from Strings.Mid, starting at the cursor with
        /// 100 as its length argument.
        /// </summary>
        public override string ToString()
        {
            return "Ln " + this.LineNumber + " Col " + this.ColumnNumber + ": " + Strings.Mid(this.text, this.pos, 100).Quote();
        }
    }
}
