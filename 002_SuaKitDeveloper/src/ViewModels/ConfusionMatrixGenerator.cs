/*
 * Builds a DataTable from the header lists and a grid of numbers. The first column holds each row
 * header, and there is one more column per column header. The constructor only keeps the
 * references. GenerateConfusionMatrix checks the shape and returns null when it does not fit.
 */
using System.Collections.Generic;
using System.Data;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// Confusion matrix as a table (row header column, then one column per predicted class) for the CSV export.
    /// </summary>
    public class ConfusionMatrixGenerator
    {
        private readonly List<string> _columnHeader;
        private readonly List<string> _rowHeader;
        private readonly List<List<double>> _values;
        private readonly bool _isClassification;

        public ConfusionMatrixGenerator(List<string> columnHeader, List<string> rowHeader, List<List<double>> values, bool isClassification)
        {
            _columnHeader = columnHeader;
            _rowHeader = rowHeader;
            _values = values;
            _isClassification = isClassification;
        }

        public DataTable GenerateConfusionMatrix()
        {
            if (_columnHeader == null || _rowHeader == null || _values == null || _values.Count != _rowHeader.Count)
                return null;

            var table = new DataTable();
            table.Columns.Add(new DataColumn("Label \\ Prediction"));
            for (int i = 0; i < _columnHeader.Count; i++)
                table.Columns.Add(new DataColumn(_columnHeader[i]));

            for (int r = 0; r < _rowHeader.Count; r++)
            {
                // The length of each row is checked while the table is being filled, so a bad row
                // late in the grid throws away the rows already added and returns null.
                if (_values[r] == null || _values[r].Count != _columnHeader.Count)
                    return null;
                DataRow row = table.NewRow();
                row[0] = _rowHeader[r];
                // With isClassification set, each value is cast to long, which drops the fraction,
                // so 3.9 is written as "3". Otherwise the double's current-culture text is used. A
                // column name that repeats makes Columns.Add throw.
                for (int c = 0; c < _columnHeader.Count; c++)
                    row[c + 1] = _isClassification ? ((long)_values[r][c]).ToString() : _values[r][c].ToString();
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
