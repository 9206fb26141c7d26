/*
 * Writes a DataTable as comma-separated text and quotes a field only when it holds a comma, a
 * quote or a line break.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DalmeDor.Utility
{
    public static class ExcelUtil
    {
        /// <summary>
        /// Writes the table as a CSV file (header row, then one line per row).
        /// </summary>
        public static void ExportExcel(string fileName, string sheetName, DataTable dt, int alternateLineCount = 2)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => CsvField(c.ColumnName))));

            foreach (DataRow row in dt.Rows)
            {
                sb.AppendLine(string.Join(",", row.ItemArray.Select(v => CsvField(v))));
            }

            // Encoding.UTF8 writes a byte order mark first.
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }

        public static string CsvField(object v)
        {
            // A DBNull cell gives an empty field.
            string s = v.ToString();
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return s;
            // For example, the value 2" bolt becomes "2"" bolt", with the inner quote doubled.
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
