/*
 * Exercises the general helpers one Fact at a time: TextParser reading tokens and CSV fields,
 * property paths with type switches, string and CSV formatting, exception rendering as text, user
 * text and XML with and without a Cryptographer, exceptions that keep their arguments in Data, XML
 * serialization with known types, and the TimeSpan and Time parsers. The nested Selection, Node
 * and Leaf types give these calls values to work on. The facts share no state.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Sellaza.Epayment.DotNetExtensions;
    using Sellaza.Epayment.DotNetExtensions.Exceptions;
    using Xunit;

    public class DotNetExtensionsTests
    {
        /// <summary>
        /// Enum used to show that ArgumentedException stores an enum argument in Data with its own
        /// type.
        /// </summary>
        public enum Selection { First, Second }

        /// <summary>
        /// Small object graph for the property-path and XML tests; Child stays null unless set,
        /// which gives a path a missing link.
        /// </summary>
        public class Node { public string Name { get; set; } public Node Child { get; set; } }
        public class Leaf : Node { public int Size { get; set; } }

        [Fact]
        public void TextParserReadsTokensUpToTheEndAndReportsWhereItFails()
        {
            // The spaces in "width = 42" are passed over between Identifier, Symbol and Int, and
            // IsAtEnd is true once 42 is taken.
            var parser = new TextParser("width = 42", null);
            Assert.Equal("width", parser.Identifier());
            parser.Symbol("=");
            Assert.Equal(42, parser.Int());
            Assert.True(parser.IsAtEnd);

            // Symbol(".") at the very start meets 'a', so it throws, and the ToText of the
            // ParseException quotes the parsed input.
            var wrong = Assert.Throws<ParseException>(() => new TextParser("a.b", null).Symbol("."));
            Assert.Contains("a.b", wrong.ToText(false, true));
        }

        [Fact]
        public void CsvFieldsEndAtTheDelimiterOrTheLineEnd()
        {
            // Without an argument CsvString stops before ';' and leaves it for Symbol, and "y"
            // ends at the line break, which the next read passes over. With '\t' a field stops
            // before the tab, so after Passage takes one tab the second tab ends an empty field.
            var parser = new TextParser("x;y\nz\t\tw", null);
            Assert.Equal("x", parser.CsvString());
            parser.Symbol(";");
            Assert.Equal("y", parser.CsvString());
            Assert.Equal("z", parser.CsvString('\t'));
            parser.Passage("\t");
            Assert.Equal("", parser.CsvString('\t'));
        }

        [Fact]
        public void PropertyPathsFollowDotsAndTypeSwitches()
        {
            var root = new Node { Name = "root", Child = new Leaf { Name = "leaf", Size = 7 } };
            Assert.Equal("leaf", root.GetPropertyValueByPath("Child.Name"));
            // The switch tests the runtime type of the current object: Child is a Leaf, giving
            // Size 7, while root is a plain Node, so the else branch yields null.
            Assert.Equal(7, root.GetPropertyValueByPath("Child.(Leaf: Size | else: null)"));
            Assert.Null(root.GetPropertyValueByPath("(Leaf: Size | else: null)"));
            // A null Child ends the path with null instead of throwing; a space where a dot
            // belongs is a parse error.
            Assert.Null(new Node().GetPropertyValueByPath("Child.Name"));
            Assert.Throws<ParseException>(() => root.GetPropertyValueByPath("Child Name"));
        }

        [Fact]
        public void StringsQuoteClipAndJoin()
        {
            // Quote adds the outer quotes and escapes the inner quote and the line break with a
            // backslash.
            Assert.Equal("\"a\\\"b\\n\"", "a\"b\n".Quote());
            // Mid clips to the string: from index 4, ten characters leave "ef", and a range of
            // length 2 from -5 lies wholly before the start, giving an empty string.
            Assert.Equal("ef", "abcdef".Mid(4, 10));
            Assert.Equal("", "abc".Mid(-5, 2));
            // Clip(4) keeps "ab" and ends with a single ellipsis character.
            Assert.Equal("ab…", "abcdef".Clip(4));
            // Join drops the null and the blank item and writes 3 as text.
            Assert.Equal("a,3", Strings.Join(",", "a", null, " ", 3));
            // With (2, 8), one leading tab becomes two spaces and two tabs become six.
            Assert.Equal("  x\n      y", "\tx\n\t\ty".ChangeIndentation(2, 8));
            Assert.Equal("\"s\"", "s".ToSymbolString());
        }

        [Fact]
        public void ExceptionToTextListsTypesDataAndInnerExceptions()
        {
            Exception ex;
            // Throwing and catching gives the exception a stack trace, which a merely constructed
            // one lacks.
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception caught) { ex = caught; }
            ex.AddData("key", 5);
            // A second AddData under a used key keeps 5 and stores 6 under key1.
            ex.AddData("key", 6);

            string text = ex.ToText(true, true);
            Assert.Contains("Type: InvalidOperationException", text);
            Assert.Contains("key = 5 [Int32]", text);
            Assert.Contains("key1 = 6 [Int32]", text);
            Assert.Contains("Type: ArgumentException", text);
            Assert.Contains("---> InvalidOperationException", text);
            Assert.DoesNotContain("=====", ex.ToText(false, false));
            // ToUserText lists only the messages, with the inner one on a new line indented by two
            // spaces.
            Assert.Equal("outer" + Environment.NewLine + "  inner", ex.ToUserText());
        }

        [Fact]
        public void AggregateExceptionToTextWritesEachInnerExceptionOnce()
        {
            var ex = new AggregateException(new ArgumentException("first"), new FormatException("second"));

            string text = ex.ToText(false, false);
            // Two parts from Split mean "Type: ArgumentException" occurs exactly once, although
            // AggregateException also exposes its first inner exception through InnerException.
            Assert.Equal(2, text.Split("Type: ArgumentException").Length);
            Assert.Contains("Type: FormatException", text);
        }

        [Fact]
        public void ExceptionToXmlEncryptsMessagesAndReadsThemBack()
        {
            var crypt = new Cryptographer("pass", "saltsalt", 10);
            var ex = new InvalidOperationException("secret", new ArgumentException("inner"));
            ex.AddData("id", 3);

            // With a Cryptographer the message is written encrypted, while Data stays a plain key
            // and value pair.
            string xml = ex.ToXml(crypt, null);
            Assert.DoesNotContain("secret", xml);
            Assert.Contains("key=\"id\" value=\"3\"", xml);

            // Reading back with the same Cryptographer restores the message. Elements are named
            // after the full type name with dots turned into underscores, and the inner exception
            // nests as a child element.
            var read = new ExceptionXElement(XElement.Parse(xml), crypt);
            Assert.Equal("System_InvalidOperationException", read.Name.LocalName);
            Assert.Equal("secret", read.Element("Message").Value);
            Assert.Equal("inner", read.Element("System_ArgumentException").Element("Message").Value);
            // Without a Cryptographer the message is written plain and marked encrypt="false".
            Assert.Contains("<Message encrypt=\"false\">secret</Message>", ex.ToXml(null, null));
        }

        [Fact]
        public void ArgumentedExceptionKeepsSerializableArgumentsAsTheyAre()
        {
            // The enum keeps its type in Data, null is stored as the text "<null>", and Node,
            // which has no Serializable attribute, is stored as text ending in its type name.
            var ex = new ArgumentedException("m", new Argument("Selection", Selection.Second), new Argument("Empty", null), new Argument("Node", new Node()));
            Assert.True(ex.Data["Selection"] is Selection);
            Assert.Equal(Selection.Second, ex.Data["Selection"]);
            Assert.Equal("<null>", ex.Data["Empty"]);
            Assert.EndsWith("(Type = Node)", (string)ex.Data["Node"]);
        }

        [Fact]
        public void XmlSerializersRoundTripThroughKnownTypes()
        {
            // The root element is named after the declared type Node. Passing Leaf as a known type
            // lets the Leaf instance be written and read back as a Leaf.
            string xml = XmlSerializers.SerializeObject<Node>(new Leaf { Name = "n", Size = 2 }, true, true, new[] { typeof(Leaf) });
            Assert.StartsWith("<Node", xml);
            var back = Assert.IsType<Leaf>(XmlSerializers.DeSerializeObject<Node>(xml, new[] { typeof(Leaf) }));
            Assert.Equal(2, back.Size);
            Assert.Null(XmlSerializers.SerializeObject<Node>(null, true, true, null));
            Assert.Equal("a &lt;b&gt; &amp; c", XmlSerializers.ConvertForBody("a <b> & c"));
        }

        [Fact]
        public void CsvQuotesFieldsWithSeparatorsByDoublingQuotes()
        {
            Assert.Equal("plain", CSV.ToString("plain"));
            // A field holding ';' or a quote is wrapped in quotes, with each inner quote doubled;
            // null gives an empty field.
            Assert.Equal("\"x;\"\"y\"", CSV.ToString("x;\"y"));
            Assert.Equal("", CSV.ToString(null));
        }

        [Fact]
        public void TimeSpansParseTheirOwnFormat()
        {
            // Each span, including ones with days and milliseconds, must read back equal from its
            // own Format text, which also serves as the failure message.
            foreach (var span in new[] { new TimeSpan(0, 0, 1, 5), new TimeSpan(0, 2, 3, 4, 500), new TimeSpan(1, 2, 3, 4), new TimeSpan(3, 0, 0, 0, 7) })
            {
                var parsed = TimeSpan.Zero;
                Assert.True(TimeSpans.TryParse(span.Format(null), ref parsed), span.Format(null));
                Assert.Equal(span, parsed);
            }
            var sevenDigits = TimeSpan.Zero;
            // Seven fraction digits are read to whole milliseconds, so 1.1234567 seconds comes out
            // as 1123 ms.
            Assert.True(TimeSpans.TryParse("0:00:01.1234567", ref sevenDigits));
            Assert.Equal(TimeSpan.FromMilliseconds(1123), sevenDigits);
            // Format leaves out a zero hour part.
            Assert.Equal("1:05", new TimeSpan(0, 1, 5).Format(null));
            var unchanged = TimeSpan.FromSeconds(9);
            // A failed parse returns false and leaves the ref value at nine seconds.
            Assert.False(TimeSpans.TryParse("1:x", ref unchanged));
            Assert.Equal(TimeSpan.FromSeconds(9), unchanged);
        }

        [Fact]
        public void TimeReadsItsCompactFormsAndOrdersNullFirst()
        {
            // "7.5" reads as Time(7, 0, 0, 500), and "12:30" reads as Time(12, 30).
            Assert.True(Time.TryParse("7.5", out Time time));
            Assert.Equal(new Time(7, 0, 0, 500), time);
            Assert.True(Time.TryParse("12:30", out time));
            Assert.Equal(new Time(12, 30), time);
            // CompareTo against null returns 1, so null sorts first.
            Assert.Equal(1, new TimeClass(8, 0, 0, 0).CompareTo((TimeClass)null));
        }
    }
}
