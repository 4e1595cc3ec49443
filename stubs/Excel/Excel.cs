// Stand-in for Microsoft.Office.Interop.Excel (no Excel or COM here): cells held in memory, SaveCopyAs writes tab-separated text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }

    // Nothing runs outside this process, so Quit, Close and Select have nothing to do.
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            var b = new Workbook();
            b.Sheets.Add(null, null, 1, null);
            return b;
        }
    }

    public class Workbook
    {
        public Sheets Sheets { get; } = new Sheets();
        public Sheets Worksheets { get { return Sheets; } }
        public bool Saved { get; set; }

        // Sheet by sheet (named first if several), a line per row, tabs between cells.
        public void SaveCopyAs(string fileName)
        {
            var sb = new StringBuilder();
            foreach (var ws in Sheets.List)
            {
                if (Sheets.List.Count > 1)
                    sb.Append(ws.Name + "\r\n");
                long rows = ws.Data.Keys.Select(k => k >> 16).DefaultIfEmpty().Max();
                long cols = ws.Data.Keys.Select(k => k & 0xFFFF).DefaultIfEmpty().Max();
                for (long r = 1; r <= rows; r++)
                {
                    for (long c = 1; c <= cols; c++)
                    {
                        object v;
                        ws.Data.TryGetValue(r << 16 | c, out v);
                        sb.Append(c > 1 ? "\t" : "").Append(v);
                    }
                    sb.Append("\r\n");
                }
            }
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook)
        {
        }
    }

    public class Sheets
    {
        internal List<Worksheet> List = new List<Worksheet>();

        public Worksheet this[object index]
        {
            get { return List[Convert.ToInt32(index) - 1]; }
        }

        // count sheets go before `before`, else after `after`, else at the end.
        public Worksheet Add(object before, object after, object count, object type)
        {
            int at = before is Worksheet ? List.IndexOf((Worksheet)before) : after is Worksheet ? List.IndexOf((Worksheet)after) + 1 : List.Count;
            Worksheet ws = null;
            for (int i = 0; i < (count is int ? (int)count : 1); i++)
                List.Insert(at + i, ws = new Worksheet { Name = "Sheet" + (List.Count + 1) });
            return ws;
        }
    }

    public class Worksheet
    {
        internal Dictionary<long, object> Data = new Dictionary<long, object>();
        public string Name { get; set; }
        public Range Cells { get { return new Range(this, 1, 1, 1 << 20, 1 << 14); } }
        public Range Columns { get { return Cells; } }

        public Range get_Range(object cell1, object cell2)
        {
            Range a = (Range)cell1, b = (Range)cell2;
            return new Range(this, a.R, a.C, b.R2, b.C2);
        }

        public void Select(object replace)
        {
        }
    }

    public class Range
    {
        internal Worksheet Sheet;
        internal int R, C, R2, C2;

        public Range(Worksheet sheet, int r, int c, int r2, int c2)
        {
            Sheet = sheet;
            R = r; C = c; R2 = r2; C2 = c2;
        }

        public Range Cells { get { return this; } }
        public Range EntireColumn { get { return new Range(Sheet, 1, C, 1 << 20, C2); } }
        public Range EntireRow { get { return new Range(Sheet, R, 1, R2, 1 << 14); } }
        public Format Interior { get; } = new Format();
        public Format Font { get; } = new Format();

        // Counted from this range's top-left cell; a get gives that one cell.
        public object this[object row, object col]
        {
            get
            {
                int r = R + Convert.ToInt32(row) - 1, c = C + Convert.ToInt32(col) - 1;
                return new Range(Sheet, r, c, r, c);
            }
            set
            {
                var cell = (Range)this[row, col];
                Sheet.Data[(long)cell.R << 16 | (long)cell.C] = value;
            }
        }

        // Widths and heights have no place in the text output.
        public void AutoFit()
        {
        }
    }

    // Interior and Font: kept, not written out.
    public class Format
    {
        public object ColorIndex { get; set; }
        public object Bold { get; set; }
        public object Size { get; set; }
    }
}
