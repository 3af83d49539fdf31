/*
 * Reads a text file one logical line at a time for a line-oriented parser, and collects CSV-style
 * log messages keyed by line and column. The constructor opens the file and calls Next, so Line
 * already holds the first kept line. Each later Next strips a remark, trims, measures the indent,
 * skips empty lines, and stops at the end mark or at end of file. Error closes the reader and
 * throws ParseException with the current position, and WriteLog saves the log next to the input
 * file.
 */
using System;
using System.IO;
using System.Text;

namespace Sellaza.Epayment.DotNetExtensions
{
  public class LineReader : IDisposable
  {
    private string path;
    private StreamReader reader;
    private string line;
    private int lineNumber;
    private bool trimStart;
    private bool trimEnd;
    private bool skipEmptyLines;
    private int indent;
    private string remarkStart;
    private string endMark;
    private bool end;

    private StringBuilder logText;
    private bool isDisposed = false;

    public LineReader(string path, Encoding encoding, bool trimStart = true, bool trimEnd = true, bool skipEmptyLines = true, string remarkStart = "//", string endMark = "END")
    {
      this.path = Path.GetFullPath(path);

      this.trimStart = trimStart;
      this.trimEnd = trimEnd;
      this.skipEmptyLines = skipEmptyLines;
      this.remarkStart = remarkStart;
      this.endMark = endMark;

      this.lineNumber = 0;
      this.end = false;

      this.reader = new StreamReader(path, encoding);
      this.logText = new StringBuilder();

      this.Next();
    }

    public LineReader(string path,
      bool trimStart = true, bool trimEnd = true, bool skipEmptyLines = true,
      string remarkStart = "//", string endMark = "END") : this(path, Encoding.UTF8, trimStart, trimEnd, skipEmptyLines, remarkStart, endMark)
    {
    }

    public string PathName
    {
      get { return path; }
    }

    public bool TrimStart
    {
      get { return trimStart; }
      set { trimStart = value; }
    }

    public bool TrimEnd
    {
      get { return trimEnd; }
      set { trimEnd = value; }
    }

    public bool SkipEmptyLines
    {
      get { return skipEmptyLines; }
      set { skipEmptyLines = value; }
    }

    public string RemarkStart
    {
      get { return remarkStart; }
      set { remarkStart = value; }
    }

    public string EndMark
    {
      get { return endMark; }
      set { endMark = value; }
    }

    public bool End
    {
      get { return end; }
    }

    public string Line
    {
      get { return line; }
    }

    public int LineNumber
    {
      get { return lineNumber; }
    }

    public int Indent
    {
      get { return indent; }
    }

    public virtual void Next()
    {
      if (end) return;

      while (true)
      {
        // read the next line

        line = reader.ReadLine();
        // This count rises even when ReadLine returns null, so at end of file LineNumber is one
        // past the last line.
        lineNumber++;
        indent = 0;
        if (line == null)
        {
          end = true;
          break;
        }

        // check remark        

        if (Strings.IsVisible(remarkStart))
        {
          // Everything from the first occurrence of the remark marker is dropped, so with "//" the
          // line "a = 1 // x" becomes "a = 1 ".
          int remarkIndex = line.IndexOf(remarkStart);
          if (remarkIndex != -1)
          {
            line = Strings.Left(line, remarkIndex);
          }
        }

        // process trimStart and compute indentation    
        
        if (trimStart)
        {
          int length = line.Length;
          line = line.TrimStart();
          // Indent is the number of leading whitespace characters removed, measured after the
          // remark cut: "   abc" gives 3, and with trimStart off it stays 0.
          indent = length - line.Length;
        }

        // process trimEnd

        if (trimEnd)
        {
          line = line.TrimEnd();
        }

        if (skipEmptyLines && line.Length == 0)
        {
          // skip
        }
        else
        {
          // check stop

          if (line == endMark)
          {
            // The end mark itself is never returned, and Line becomes null just as at end of file.
            line = null;
            indent = 0;
            end = true;
          }
          break;
        }
      }
    }

    public StringBuilder LogText
    {
      get
      {
        return logText;
      }
    }

    public virtual void Log(int lineNumber, int columnNumber, string message)
    {
      if (logText.Length == 0)
      {
        // The header row is written only before the first entry, while the builder is still empty.
        logText.AppendLine("LineNumber;ColumnNumber;Message");
      }

      // A value of -1 leaves the line or column field empty, so Log(-1, 5, msg) yields a row
      // starting ";5;".
      if (lineNumber != -1)
      {
        logText.Append(lineNumber);
      }
      logText.Append(";");

      if (columnNumber != -1)
      {
        logText.Append(columnNumber);
      }
      logText.Append(";");

      logText.AppendLine(CSV.ToString(message));
    }    

    public virtual void LogNewLine()
    {
      this.Log(-1, -1, string.Empty);
    }

    public void Log(string message)
    {
      this.Log(-1, -1, message);
    }

    public void LogLine(string message)
    {
      this.Log(this.lineNumber, -1, message);
    }

    public void LogLineColumn(int columnNumber, string message)
    {
      this.Log(this.lineNumber, columnNumber, message);
    }

    public void WriteLog()
    {
      // For "data.txt" this writes "data.log" beside it, overwriting any existing file.
      string logPath = Path.ChangeExtension(this.path, "log");
      File.WriteAllText(logPath, logText.ToString());
    }

    public void Error(string message)
    {
      // The file is closed before the exception propagates, and a later Dispose sees null and
      // skips the reader.
      reader.Dispose();
      reader = null;
      throw new Exceptions.ParseException(path, lineNumber, 0, message);
    }

    public void Error(int columnNumber, string message)
    {
      reader.Dispose();
      reader = null;
      throw new Exceptions.ParseException(path, lineNumber, columnNumber, message);
    }

    public override string ToString()
    {
      return "File '" + Strings.Quote(PathName) + " Ln " + LineNumber + ": " + Line;
    }

    ~LineReader()
    {
      Dispose(false);
    }

    private void Dispose(bool disposing)
    {
      // The isDisposed flag makes repeat calls do nothing, and the reader is released only when
      // called from Dispose, not from the finalizer.
      if (!isDisposed)
      {
        if (disposing)
        {
          if (reader != null)
          {
            reader.Dispose();
            reader = null;
          }
        }
        isDisposed = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
