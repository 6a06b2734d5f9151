using System;
using System.Text;
using System.Collections.Generic; 
using System.IO;

/// <summary>
/// Helper class to aid with the reading/writing of CSV files.
/// </summary>
public class CSVHelper
{
  /// <summary>
  /// Class to write CSV files.
  /// </summary>
  public class Writer
  {
    ///<summary>
    /// Specifies the line ending on CSV files.
    /// </summary>
    public enum LineEndingType
    {
      /// <summary>
      /// Will generate CSV files with a single LF (\n) line ending.
      /// </summary>
      LF,

      /// <summary>
      /// Will generate CSV files with a CR plus LF (\r\n) line endings.
      /// </summary>
      CRLF
    }

    private string file;
    /// <summary>
    /// Always overwritten by the constructor; CRLF is also the constructor's default.
    /// </summary>
    private string lineEnd = "\r\n";

    /// <summary>
    /// Constructs a CSV writer with the specified file name and line ending format.
    /// </summary>
    /// <param name="file">The name of the CSV file to be written.</param>
    /// <param name="lineEndType">The line ending format.</param>
    public Writer(string file, LineEndingType lineEndType = LineEndingType.CRLF)
    {
      this.file = file;
      this.lineEnd = lineEndType == LineEndingType.CRLF ? "\r\n" : "\n";
    }

    /// <summary>
    /// Quotes a field only when it holds a comma or a double quote, and doubles any inner quotes.
    /// For example, a"b,c is written as "a""b,c". The field must not be null.
    /// </summary>
    private string escapeField(string field)
    {
      bool needQuotes = false;
      string retVal = field;

      // Check to see if the field contains a comma.
      if (retVal.Contains(","))
      {
        needQuotes = true;
      }

      // Check to see if the field contains a quote.
      if (retVal.Contains("\""))
      {
        // Doubling comes before wrapping, so the outer quotes stay single.
        retVal = retVal.Replace("\"", "\"\"");
        needQuotes = true;
      }

      // If field has commas or quotes, wrap it
      // with quotes.
      if (needQuotes)
      {
        retVal = "\"" + retVal + "\"";
      }

      return retVal;
    }

    /// <summary>
    /// Writes out the specified list to CSV file.
    /// </summary>
    /// <param name="entries">List of CVS entries. Each member 
    /// of the list is also a list. Make sure all of the member
    /// lists have the same number of entries. The empty string 
    /// can be used to fill in positions with no value.</param>
    public void Write(List<List<string>> entries)
    {
      // Use a StringBuilder (versus a string) to iteratively append
      // to the final result.
      StringBuilder str = new StringBuilder();

      // Each row is written as given, with no padding to a common width. An empty row writes only
      // a line ending.
      foreach (var entry in entries)
      {
        // As we're looping through all of the entries appending them
        // to the string, we need to keep track of the index.

        for (int i = 0; i < entry.Count; i++)
        {
          // Avoid quoting field as much as possible.
          str.Append(escapeField(entry[i]));

          // If the current entry index is less than the end of the entry
          // list, append a comma to delineate the field.
          if (i < entry.Count - 1)
          {
            // A comma goes only between fields, never after the last one.
            str.Append(",");
          }
        }

        // Add the line ending at the end of the line.
        str.Append(lineEnd);
      }

      // Write out the actual file.
      File.WriteAllText(this.file, str.ToString());
    }
  }

  /// <summary>
  /// Class to read CSV files.
  /// </summary>
  public class Reader
  {
    private string csvText;
    private int idx;
    private int lastIdx;

    /// <summary>
    /// Constructs a CSV reader with the specified file name.
    /// </summary>
    /// <param name="file">The name of the CSV file to be read.</param>
    public Reader(string file)
    {
      // The whole file is read up front. For an empty file lastIdx is -1, so Parse returns an
      // empty list.
      csvText = File.ReadAllText(file);
      lastIdx = csvText.Length - 1;
    }

    private void SkipWhitespace()
    {
      // Stops at a line end because Char.IsWhiteSpace is true for \r and \n, which must stay for
      // SkipLineEndings.
      while (!AtLineEnd() && Char.IsWhiteSpace(csvText[idx]))
      {
        idx++;
      }
    }

    /// <summary>
    /// Also true past the end of the text, so every loop that tests it ends at end of file.
    /// </summary>
    private bool AtLineEnd()
    {
      if (idx <= lastIdx)
      {
        if (csvText[idx] == '\n' || csvText[idx] == '\r')
        {
          return true;
        }
      }
      return idx > lastIdx;
    }

    /// <summary>
    /// Consumes any run of \r and \n, so \r\n, a lone \r or \n, and blank lines all count as one
    /// row break.
    /// </summary>
    private bool SkipLineEndings()
    {
      bool retVal = false;
      while (idx <= lastIdx && (csvText[idx] == '\n' || csvText[idx] == '\r'))
      {
        retVal = true;
        idx++;
      }

      return retVal || idx > lastIdx;
    }

    /// <summary>
    /// Expects idx on the opening quote and leaves it just past the closing one. Without a closing
    /// quote it takes the rest of the text, line breaks included.
    /// </summary>
    private string parseQuoted()
    {
      // The current character is a quote mark so advance by one.
      idx++;

      // Use a StringBuilder to build up result string.
      StringBuilder retVal = new StringBuilder(string.Empty);

      while (idx <= lastIdx)
      {
        if (csvText[idx] == '"')
        {
          if (idx + 1 <= lastIdx && csvText[idx + 1] == '"')
          {
            // This is a quoted (i.e. doubled up) quote so strip
            // one quote and append.
            retVal.Append('"');
            idx += 2;
          }
          else
          {
            // Determined that we've find a closing quote and can
            // close out the quoted string.
            idx++;
            break;
          }
        }
        else
        {
          // Currently not am embedded quote so just add to value.
          retVal.Append(csvText[idx]);
          idx++;
        }
      }

      return retVal.ToString();
    }

    /// <summary>
    /// Leading whitespace is always skipped. Text after a closing quote is appended, so "a"b yields
    /// ab.
    /// </summary>
    private string parseField()
    {
      SkipWhitespace();
      StringBuilder retVal = new StringBuilder(string.Empty);
      bool sawQuoted = false;

      // Stops on a comma without consuming it; parseEntry skips it.
      while (idx <= lastIdx && csvText[idx] != ',')
      {
        if (AtLineEnd())
        {
          break;
        }

        if (csvText[idx] == '"')
        {
          retVal.Append(parseQuoted());
          SkipWhitespace();
          sawQuoted = true;
        }
        else
        {
          retVal.Append(csvText[idx]);
          idx++;
        }
      }

      // If this field is unquoted right trim it.
      if (!sawQuoted)
      {
        // Walks back over trailing whitespace, so "abc  " becomes "abc". Quoted fields keep their
        // spaces.
        int start = retVal.Length - 1;
        for (; start >= 0 && Char.IsWhiteSpace(retVal[start]); start--) ;
        if (start < retVal.Length - 1)
        {
          retVal.Length = start + 1;
        }
      }

      return retVal.ToString();
    }

    private List<string> parseEntry()
    {
      List<string> retVal = new List<string>();

      // The loop below consumes a comma before each field, so a leading comma needs this explicit
      // empty field. For example, ",b" gives ["", "b"] and "a,,b" gives ["a", "", "b"].
      if (idx <= lastIdx && csvText[idx] == ',')
      {
        // Found entry that starts with empty field.
        retVal.Add(string.Empty);
      }

      while (!AtLineEnd())
      {
        // This code path indicates we've seen a
        // previous field.
        if (idx <= lastIdx && csvText[idx] == ',')
        {
          // skip delimiting comma
          idx++;
        }

        // Read in actual field.
        string field = parseField();
        retVal.Add(field);
      }

      return retVal;
    }

    /// <summary>
    /// Parses the contents of the file specified in the constructor.
    /// </summary>
    /// <returns>A list representing the contents of the CSV file.
    /// Each member of the list is also a list representing an entry in the
    /// file.</returns> 
    public List<List<string>> Parse()
    {
      // Resetting idx lets Parse run again on the same text.
      idx = 0;

      List<List<string>> retVal = new List<List<string>>();

      // Skip to first actual chars.
      SkipLineEndings();

      while (idx <= lastIdx)
      {
        List<string> entry = parseEntry();
        if (entry.Count > 0)
        {
          retVal.Add(entry);
        }
        // Moves past the row break so the next entry starts on real content.
        SkipLineEndings();
      }

      return retVal;
    }
  }
}
