// Stand-in for the Excel interop (Microsoft.Office.Interop.Excel). Excel itself is a host program
// and is not rebuilt: this keeps the cells, column widths, alignment and sheet name it is given
// and, on SaveAs, writes them as a real .xlsx through ClosedXML. Only the members the project
// calls are here.
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignLeft = -4131 }

    public enum XlSaveAsAccessMode { xlExclusive = 3 }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        _Worksheet ActiveSheet { get; }
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup,
            XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        Range Range { get; }
        Range Cells { get; }
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Only stored here, and no window is shown; in Excel, setting Visible shows or hides the
        /// application window.
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Does nothing in this stub, while Excel's Quit closes the application.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        public _Workbook Add() { return new Workbook(); }
    }

    public class Sheets
    {
        private readonly List<Worksheet> list = new List<Worksheet>();
        internal Sheets() { list.Add(new Worksheet { Name = "Sheet1" }); }
        public _Worksheet this[object index] { get { return index is string name ? list.Find(s => s.Name == name) : list[(int)index - 1]; } }
        internal IEnumerable<Worksheet> All { get { return list; } }
    }

    public class Workbook : _Workbook
    {
        public Sheets Sheets { get; } = new Sheets();
        public _Worksheet ActiveSheet { get { return Sheets[1]; } }

        /// <summary>
        /// FileFormat, Password, AccessMode and the other options are ignored, and the file is
        /// always written as .xlsx, unlike Excel, which applies them.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup,
            XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            using (var book = new XLWorkbook())
            {
                foreach (Worksheet sheet in Sheets.All)
                {
                    IXLWorksheet ws = book.Worksheets.Add(sheet.Name);
                    foreach (var cell in sheet.Values)
                        ws.Cell(cell.Key.Item1, cell.Key.Item2).Value = XLCellValue.FromObject(cell.Value);
                    foreach (var width in sheet.Widths)
                        ws.Column(width.Key).Width = width.Value;
                    foreach (string address in sheet.LeftAligned)
                        ws.Range(address).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                }
                book.SaveAs((string)Filename);
            }
        }
    }

    public class Worksheet : _Worksheet
    {
        internal readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();
        internal readonly Dictionary<int, double> Widths = new Dictionary<int, double>();
        internal readonly List<string> LeftAligned = new List<string>();

        public Worksheet() { Cells = new Range(this, null, 0, 0); }
        public string Name { get; set; }
        public Range Range { get { return Cells; } }
        public Range Cells { get; }
    }

    /// <summary>The whole sheet (no address), a cell (row and column) or an address range ("C1:E1000").</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly string address;
        private readonly int row, column;

        internal Range(Worksheet sheet, string address, int row, int column)
        {
            this.sheet = sheet;
            this.address = address;
            this.row = row;
            this.column = column;
        }

        public dynamic this[object first, object second]
        {
            get
            {
                if (first is string from)
                    return new Range(sheet, from + ":" + second, 0, 0);
                return new Range(sheet, null, (int)first, (int)second);
            }
            set { sheet.Values[((int)first, (int)second)] = value is Range ? null : (object)value; }
        }

        public Range Cells { get { return this; } }

        public double ColumnWidth
        {
            get { return sheet.Widths.TryGetValue(column, out double width) ? width : 8.43; }
            set { sheet.Widths[column] = value; }
        }

        public XlHAlign HorizontalAlignment
        {
            get { return sheet.LeftAligned.Contains(address) ? XlHAlign.xlHAlignLeft : default(XlHAlign); }
            // Only left alignment on an address range is kept; any other value, or a single cell,
            // is dropped, whereas Excel applies every alignment.
            set { if (address != null && value == XlHAlign.xlHAlignLeft) sheet.LeftAligned.Add(address); }
        }
    }
}
