// Stand-in for ExcelDataReader.DataSet (not served; built on the real ExcelDataReader): AsDataSet and its configuration.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ExcelDataReader
{
    public class ExcelDataSetConfiguration
    {
        public bool UseColumnDataType { get; set; } = true;
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public class ExcelDataTableConfiguration
    {
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        // One DataTable per sheet, named like the sheet.
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            var conf = configuration ?? new ExcelDataSetConfiguration();
            var ds = new DataSet();
            reader.Reset();
            do
            {
                var tc = conf.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                var table = new DataTable(reader.Name);
                var rows = new List<object[]>();
                string[] names = null;
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.GetValue(i);
                    if (tc.UseHeaderRow && names == null)
                        names = row.Select(v => Convert.ToString(v)).ToArray();
                    else
                        rows.Add(row);
                }
                int cols = rows.Select(r => r.Length).Concat(new[] { names?.Length ?? 0 }).Max();
                for (int i = 0; i < cols; i++)
                {
                    string b = names != null && i < names.Length && names[i] != "" ? names[i] : "Column" + i, name = b;
                    for (int n = 2; table.Columns.Contains(name); n++)
                        name = b + "_" + n;
                    // With UseColumnDataType, a column whose values share one type gets that type.
                    var types = rows.Where(r => i < r.Length && r[i] != null).Select(r => r[i].GetType()).Distinct().ToList();
                    table.Columns.Add(name, conf.UseColumnDataType && types.Count == 1 ? types[0] : typeof(object));
                }
                foreach (var r in rows)
                    table.Rows.Add(r.Select(v => v ?? DBNull.Value).ToArray());
                ds.Tables.Add(table);
            }
            while (reader.NextResult());
            return ds;
        }
    }
}
