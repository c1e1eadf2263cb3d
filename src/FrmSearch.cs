using System;
using System.Drawing;
using System.Windows.Forms;

namespace LiveEditor
{
    /// <summary>
    /// The editing room's clip search dialog. bn_Search_Click shows it, then reads the filter
    /// classes of ComModules that Search sets; an unticked date or time, or an empty text, is left
    /// out of the search. Cancel leaves Search.Enable false.
    /// </summary>
    public class FrmSearch : Form
    {
        public DateTimePicker dtp_FromDate = Picker("yyyy-MM-dd");
        public ComboBox cmb_FromDateSymbol = Choice("≥", "=", ">", "<", "≠", "≤", "≥");
        public ComboBox cmb_DateAndOr = Choice("and", "and", "or");
        public DateTimePicker dtp_ToDate = Picker("yyyy-MM-dd");
        public ComboBox cmb_ToDateSymbol = Choice("≤", "=", ">", "<", "≠", "≤", "≥");
        public DateTimePicker dtp_FromTime = Picker("HH:mm:ss");
        public ComboBox cmb_TimeAndOr = Choice("and", "and", "or");
        public DateTimePicker dtp_ToTime = Picker("HH:mm:ss");
        public TextBox txt_ClipName = new TextBox();
        public CheckBox chk_ClipNameExact = new CheckBox { Text = "Exact" };
        public TextBox txt_MetaData = new TextBox();
        public CheckBox chk_MetaExact = new CheckBox { Text = "Exact" };
        public TextBox txt_Location = new TextBox();
        public Button btn_Search = new Button { Text = "Search" };
        public Button btn_Cancel = new Button { Text = "Cancel" };
        private int rows = 0;

        public FrmSearch()
        {
            Text = "Search Clips";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 290);
            AddRow("From Date", cmb_FromDateSymbol, dtp_FromDate, cmb_DateAndOr);
            AddRow("To Date", cmb_ToDateSymbol, dtp_ToDate);
            AddRow("From Time", dtp_FromTime, cmb_TimeAndOr);
            AddRow("To Time", dtp_ToTime);
            AddRow("Clip Name", txt_ClipName, chk_ClipNameExact);
            AddRow("Metadata", txt_MetaData, chk_MetaExact);
            AddRow("Location", txt_Location);
            AddRow("", btn_Search, btn_Cancel);
            btn_Search.Click += new EventHandler(btn_Search_Click);
            btn_Cancel.Click += new EventHandler(btn_Cancel_Click);
            AcceptButton = btn_Search;
            CancelButton = btn_Cancel;
        }

        private static DateTimePicker Picker(string format)
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format, ShowCheckBox = true, Checked = false, Width = 150 };
        }

        private static ComboBox Choice(string selected, params string[] items)
        {
            ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
            box.Items.AddRange(items);
            box.SelectedItem = selected;
            return box;
        }

        private void AddRow(string caption, params Control[] controls)
        {
            int y = 12 + 34 * rows++;
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
            int x = 100;
            foreach (Control control in controls)
            {
                control.Location = new Point(x, y);
                Controls.Add(control);
                x += control.Width + 10;
            }
        }

        private static string Picked(DateTimePicker picker)
        {
            return picker.Checked ? picker.Value.ToString(picker.CustomFormat) : "";
        }

        private void btn_Search_Click(object sender, EventArgs e)
        {
            FromDate.FromDateSelect = Picked(dtp_FromDate);
            FromDateSymbol.FromDateSymbolSelect = cmb_FromDateSymbol.Text;
            DateAndOr.DateAndOrSelect = cmb_DateAndOr.Text == "and";
            ToDate.ToDateSelect = Picked(dtp_ToDate);
            ToDateSymbol.ToDateSymbolSelect = cmb_ToDateSymbol.Text;
            FromTime.FromTimeSelect = Picked(dtp_FromTime);
            TimeAndOr.TimeAndOrSelect = cmb_TimeAndOr.Text == "and";
            ToTime.ToTimeSelect = Picked(dtp_ToTime);
            ClipNameSearch.ClipSearch = txt_ClipName.Text.Trim();
            ClipNameExact.ClipNameExactMatch = chk_ClipNameExact.Checked;
            MetaDataSearch.MetaSearch = txt_MetaData.Text.Trim();
            MetaExact.MetaExactMatch = chk_MetaExact.Checked;
            SearchLocation.LocationName = txt_Location.Text.Trim();
            Search.Enable = true;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Search.Enable = false;
            Close();
        }
    }
}
