// Stand-in for the CsvLib CSV library's CsvLib.CsvStreamReader: reads a whole CSV text (RFC 4180 quoting) into rows.
using System.Collections;
using System.IO;
using System.Text;

namespace CsvLib
{
    /// <summary>
    /// Reads a CSV text at construction: fields split on commas, quoted fields may hold commas, line breaks
    /// and doubled quotes, blank lines are skipped, UTF-8 with or without a BOM. Row 0 is the header row.
    /// </summary>
    public class CsvStreamReader
    {
        private readonly ArrayList rows = new ArrayList();
        private int colCount;

        /// <summary>Reads the CSV file at path (UTF-8, BOM optional).</summary>
        public CsvStreamReader(string path)
        {
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8, true))
            {
                Parse(reader.ReadToEnd());
            }
        }

        /// <summary>Reads everything the reader holds now; the reader may be closed afterwards.</summary>
        public CsvStreamReader(TextReader reader)
        {
            Parse(reader.ReadToEnd());
        }

        /// <summary>Number of rows, the header row included.</summary>
        public int RowCount
        {
            get { return rows.Count; }
        }

        /// <summary>Number of fields of the header row; every row holds at least this many.</summary>
        public int ColCount
        {
            get { return colCount; }
        }

        /// <summary>The rows, each an ArrayList of string fields.</summary>
        public ArrayList GetRawData()
        {
            return rows;
        }

        private void Parse(string text)
        {
            // A BOM that the reader did not strip (e.g. a StreamReader over bytes without detection).
            if (text.Length > 0 && text[0] == '\uFEFF')
            {
                text = text.Substring(1);
            }

            ArrayList row = new ArrayList();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            bool rowHasContent = false;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i += 2;
                            continue;
                        }
                        inQuotes = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                    i++;
                    continue;
                }

                if (c == '"')
                {
                    inQuotes = true;
                    rowHasContent = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Length = 0;
                    rowHasContent = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (rowHasContent || field.Length > 0)
                    {
                        row.Add(field.ToString());
                        rows.Add(row);
                    }
                    row = new ArrayList();
                    field.Length = 0;
                    rowHasContent = false;
                }
                else
                {
                    field.Append(c);
                    rowHasContent = true;
                }
                i++;
            }
            if (rowHasContent || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }

            colCount = rows.Count > 0 ? ((ArrayList)rows[0]).Count : 0;
            foreach (ArrayList r in rows)
            {
                while (r.Count < colCount)
                {
                    r.Add(string.Empty);
                }
            }
        }
    }
}
