// Stand-in for the CsvLib CSV library's CsvLib.CsvStreamWriter: writes object lists as CSV that CsvStreamReader reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace CsvLib
{
    /// <summary>
    /// Collects rows in memory and writes them as CSV on Save. Fields holding a comma, a quote or a line
    /// break are quoted, with quotes doubled.
    /// </summary>
    public class CsvStreamWriter
    {
        private readonly List<List<string>> rows = new List<List<string>>();

        public CsvStreamWriter()
        {
            FileEncoding = Encoding.UTF8;
        }

        /// <summary>Encoding of the saved file.</summary>
        public Encoding FileEncoding { get; set; }

        /// <summary>
        /// Writes a header row of the type's readable public properties (minus notWriteCol) at row startRow
        /// (1-based), then one row per object of list below it.
        /// </summary>
        public void AddData(IList list, Type type, int startRow, List<string> notWriteCol)
        {
            List<PropertyInfo> columns = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties())
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (notWriteCol != null && notWriteCol.Contains(property.Name))
                {
                    continue;
                }
                columns.Add(property);
            }

            int rowIndex = Math.Max(startRow, 1) - 1;
            List<string> header = new List<string>();
            foreach (PropertyInfo property in columns)
            {
                header.Add(property.Name);
            }
            SetRow(rowIndex++, header);

            foreach (object item in list)
            {
                List<string> fields = new List<string>();
                foreach (PropertyInfo property in columns)
                {
                    object value = item == null ? null : property.GetValue(item, null);
                    fields.Add(value == null ? string.Empty : Convert.ToString(value));
                }
                SetRow(rowIndex++, fields);
            }
        }

        /// <summary>Writes every row to path with FileEncoding, replacing the file.</summary>
        public void Save(string path)
        {
            StringBuilder text = new StringBuilder();
            foreach (List<string> row in rows)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    if (i > 0)
                    {
                        text.Append(',');
                    }
                    text.Append(Quote(row[i]));
                }
                text.Append("\r\n");
            }
            File.WriteAllText(path, text.ToString(), FileEncoding);
        }

        private void SetRow(int index, List<string> fields)
        {
            while (rows.Count <= index)
            {
                rows.Add(new List<string>());
            }
            rows[index] = fields;
        }

        private static string Quote(string field)
        {
            if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return field;
            }
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
