using System.Drawing;
using System.Windows.Forms;
using User.Windows.Forms;

namespace LiveEditor
{
    public partial class LivePreview
    {
        /// <summary>
        /// Left: the folder tree, then the live picture over the clip grid. Right: the notes pad
        /// with its tool bars. Load sizes the splits and adds the meters to grp_Win1.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ch1_Bar1 = new ProgressBarGradient(); ch1_Bar2 = new ProgressBarGradient();
            ch2_Bar1 = new ProgressBarGradient(); ch2_Bar2 = new ProgressBarGradient();
            ch3_Bar1 = new ProgressBarGradient(); ch3_Bar2 = new ProgressBarGradient();
            ch4_Bar1 = new ProgressBarGradient(); ch4_Bar2 = new ProgressBarGradient();
            MainSplit = new SplitContainer { Dock = DockStyle.Fill };
            FirstSplit = new SplitContainer { Dock = DockStyle.Fill };
            SecondSplit = new SplitContainer { Dock = DockStyle.Fill, Panel2MinSize = 0 };
            SecondHorizontal = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            imageList1 = new ImageList(components);
            for (int i = 0; i < 11; i++)
                imageList1.Images.Add(new Bitmap(16, 16));
            treeView1 = new TreeView { Dock = DockStyle.Fill, ImageList = imageList1 };
            StatusLabel1 = new ToolStripStatusLabel();
            statusBar1 = new StatusStrip();
            statusBar1.Items.Add(StatusLabel1);
            btn_FolderView = new Button { Dock = DockStyle.Left, Width = 22, Text = "Ù", Font = new Font("Wingdings", 10F) };

            ch1_pic = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black };
            ch2_pic = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black };
            ch3_pic = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black };
            ch4_pic = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.Black };
            grp_Win1 = new GroupBox { Dock = DockStyle.Fill, Text = "MASTER 1" };
            grp_Win1.Controls.AddRange(new Control[] { ch1_pic, ch2_pic, ch3_pic, ch4_pic });
            Live1 = new ToolStripSplitButton("MASTER 1");
            Live2 = new ToolStripSplitButton("ISO 1");
            Live3 = new ToolStripSplitButton("MASTER 2");
            Live4 = new ToolStripSplitButton("ISO 2");
            ts1_mute = new ToolStripSplitButton("Xð");
            ts2_mute = new ToolStripSplitButton("Xð") { Visible = false };
            ts3_mute = new ToolStripSplitButton("Xð") { Visible = false };
            ts4_mute = new ToolStripSplitButton("Xð") { Visible = false };
            foreach (ToolStripSplitButton mute in new[] { ts1_mute, ts2_mute, ts3_mute, ts4_mute })
            {
                mute.Font = new Font("Webdings", 10F);
                mute.ForeColor = Color.DarkGreen;
            }
            statusStrip2 = new StatusStrip();
            statusStrip2.Items.AddRange(new ToolStripItem[] { Live1, Live2, Live3, Live4, ts1_mute, ts2_mute, ts3_mute, ts4_mute });

            Thumbnail = new DataGridViewImageColumn { Name = "Thumbnail", HeaderText = "Thumbnail", ImageLayout = DataGridViewImageCellLayout.Zoom };
            Start_Time = new DataGridViewTextBoxColumn { Name = "Start_Time", HeaderText = "Start Time" };
            End_Time = new DataGridViewTextBoxColumn { Name = "End_Time", HeaderText = "End Time" };
            Duration = new DataGridViewTextBoxColumn { Name = "Duration", HeaderText = "Duration" };
            Clip_Name = new DataGridViewTextBoxColumn { Name = "Clip_Name", HeaderText = "Clip Name" };
            ClipMetadata = new DataGridViewTextBoxColumn { Name = "ClipMetadata", HeaderText = "Clip Metadata" };
            DGView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
            DGView.Columns.AddRange(new DataGridViewColumn[] { Thumbnail, Start_Time, End_Time, Duration, Clip_Name, ClipMetadata });
            // The row numbers (DGView_RowPostPaint) are drawn in the row style's font; Mono takes it from here.
            DGView.RowTemplate.DefaultCellStyle.Font = Control.DefaultFont;
            btn_MakeClip = new ToolStripButton("✂");
            ts_MakeClip = new ToolStripLabel("Make Clip");
            toolStripSeparator3 = new ToolStripSeparator();
            btn_Clear = new ToolStripButton("✖");
            ts_Clear = new ToolStripLabel("Clear Grid");
            toolStrip3 = new ToolStrip();
            toolStrip3.Items.AddRange(new ToolStripItem[] { btn_MakeClip, ts_MakeClip, toolStripSeparator3, btn_Clear, ts_Clear });
            ts_TimeDisplay = new ToolStripStatusLabel("00:00:00");
            statusStrip4 = new StatusStrip();
            statusStrip4.Items.Add(ts_TimeDisplay);

            cmdBold = new ToolStripButton("B") { Font = new Font(Control.DefaultFont, FontStyle.Bold) };
            cmdItalic = new ToolStripButton("I") { Font = new Font(Control.DefaultFont, FontStyle.Italic) };
            cmdUnderline = new ToolStripButton("U") { Font = new Font(Control.DefaultFont, FontStyle.Underline) };
            cmdStrikeout = new ToolStripButton("S") { Font = new Font(Control.DefaultFont, FontStyle.Strikeout) };
            cmdUpper = new ToolStripButton("AA");
            cmdLower = new ToolStripButton("aa");
            cmdColor = new ToolStripButton("Colour");
            HighlighGreen = new ToolStripMenuItem("Green");
            HighlighOrange = new ToolStripMenuItem("Orange");
            HighlighYellow = new ToolStripMenuItem("Yellow");
            DropDownColor = new ToolStripDropDownButton("Highlight");
            DropDownColor.DropDownItems.AddRange(new ToolStripItem[] { HighlighGreen, HighlighOrange, HighlighYellow });
            CBFontName = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            CBFontSize = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 50 };
            cmdClear = new ToolStripButton("Clear");
            cmdSave = new ToolStripButton("Save");
            toolStrip1 = new ToolStrip();
            toolStrip1.Items.AddRange(new ToolStripItem[] { cmdBold, cmdItalic, cmdUnderline, cmdStrikeout, cmdUpper, cmdLower, cmdColor, DropDownColor, CBFontName, CBFontSize, cmdClear, cmdSave });
            btnSetting = new ToolStripButton("Setting");
            toolStripSeparator1 = new ToolStripSeparator();
            ts_Location = new ToolStripLabel("Location :");
            ts_CmbLocation = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            ts_CmbLocation.Items.Add("Studio");
            toolStripSeparator2 = new ToolStripSeparator();
            toolStripLabel1 = new ToolStripLabel("Assign to :");
            ts_AssigntoUser = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            toolStrip2 = new ToolStrip();
            toolStrip2.Items.AddRange(new ToolStripItem[] { btnSetting, toolStripSeparator1, ts_Location, ts_CmbLocation, toolStripSeparator2, toolStripLabel1, ts_AssigntoUser });
            richTextBox1 = new RichTextBox { Dock = DockStyle.Fill };
            toolStripStatusLabel1 = new ToolStripStatusLabel { Spring = true };
            ts_CurrentTime = new ToolStripStatusLabel();
            statusStrip5 = new StatusStrip();
            statusStrip5.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, ts_CurrentTime });
            picAudioLevel = new PictureBox { Dock = DockStyle.Fill };

            ts_DateDisplay = new ToolStripLabel("Date :");
            ts_Date = new ToolStripLabel();
            toolStripLabel2 = new ToolStripLabel("User :");
            ts_LoginUser = new ToolStripLabel();
            menuStrip1 = new MenuStrip();
            menuStrip1.Items.AddRange(new ToolStripItem[] { ts_DateDisplay, ts_Date, toolStripLabel2, ts_LoginUser });
            colorDialog1 = new ColorDialog();
            saveFileDialog1 = new SaveFileDialog();
            timer1 = new Timer(components) { Interval = 1000, Enabled = true };

            SuspendLayout();
            FirstSplit.Panel1.Controls.AddRange(new Control[] { treeView1, statusBar1 });
            SecondHorizontal.Panel1.Controls.AddRange(new Control[] { grp_Win1, statusStrip2 });
            SecondHorizontal.Panel2.Controls.AddRange(new Control[] { DGView, toolStrip3, statusStrip4 });
            FirstSplit.Panel2.Controls.AddRange(new Control[] { SecondHorizontal, btn_FolderView });
            SecondSplit.Panel1.Controls.AddRange(new Control[] { richTextBox1, toolStrip2, toolStrip1, statusStrip5 });
            SecondSplit.Panel2.Controls.Add(picAudioLevel);
            MainSplit.Panel1.Controls.Add(FirstSplit);
            MainSplit.Panel2.Controls.Add(SecondSplit);
            Controls.AddRange(new Control[] { MainSplit, menuStrip1 });
            MainMenuStrip = menuStrip1;
            StartPosition = FormStartPosition.Manual;
            Text = "Live Preview";

            Load += LivePreview_Load;
            FormClosing += LivePreview_FormClosing;
            richTextBox1.KeyDown += richTextBox1_KeyDown;
            richTextBox1.MouseDown += richTextBox1_MouseDown;
            treeView1.AfterSelect += treeView1_AfterSelect;
            treeView1.Enter += treeView1_Enter;
            Live1.ButtonClick += Live1_ButtonClick;
            Live2.ButtonClick += Live2_ButtonClick;
            Live3.ButtonClick += Live3_ButtonClick;
            Live4.ButtonClick += Live4_ButtonClick;
            ts1_mute.ButtonClick += ts1_mute_ButtonClick;
            ts2_mute.ButtonClick += ts2_mute_ButtonClick;
            ts3_mute.ButtonClick += ts3_mute_ButtonClick;
            ts4_mute.ButtonClick += ts4_mute_ButtonClick;
            DGView.RowPostPaint += DGView_RowPostPaint;
            DGView.MouseClick += DGView_MouseClick;
            cmdBold.Click += cmdBold_Click;
            cmdItalic.Click += cmdItalic_Click;
            cmdUnderline.Click += cmdUnderline_Click;
            cmdStrikeout.Click += cmdStrikeout_Click;
            cmdUpper.Click += cmdUpper_Click;
            cmdLower.Click += cmdLower_Click;
            cmdColor.Click += cmdColor_Click;
            cmdClear.Click += cmdClear_Click;
            cmdSave.Click += cmdSave_Click;
            HighlighGreen.Click += HighlighGreen_Click;
            HighlighOrange.Click += HighlighOrange_Click;
            HighlighYellow.Click += HighlighYellow_Click;
            btn_MakeClip.Click += btn_MakeClip_Click;
            ts_MakeClip.Click += ts_MakeClip_Click;
            btn_Clear.Click += btn_Clear_Click;
            ts_Clear.Click += ts_Clear_Click;
            btnSetting.Click += btnSetting_Click;
            btn_FolderView.Click += btn_FolderView_Click;
            CBFontName.SelectedIndexChanged += CBFontName_SelectedIndexChanged;
            CBFontSize.SelectedIndexChanged += CBFontSize_SelectedIndexChanged;
            timer1.Tick += timer1_Tick;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
