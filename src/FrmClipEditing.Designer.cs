using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;

namespace LiveEditor
{
    partial class FrmClipEditing
    {
        /// <summary>
        /// One clip of a timeline: a span of a recording, or a chain or an entry read from an .mlt file.
        /// </summary>
        public class PlayList
        {
            public string Clip_Id, Clip_Name, Clip_MetaData, Start_Time, End_Time, FilePath, ThumbnailImage, Start_Position, End_Position,
                TimeLine_Start, TimeLine_End, Duration, Minutes, Seconds, Milliseconds, Ticks, length, chain, shotcut_name, Mediastart;
        }

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int X, int Y);
        [DllImport("user32.dll")]
        public static extern void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);

        List<PlayList> File_Object = new List<PlayList>();
        List<PlayList> Shotcut_Object = new List<PlayList>();
        List<PlayList> TimeLine_Object = new List<PlayList>();
        List<PlayList> playlist_Object = new List<PlayList>();
        List<PlayList> chain_Object = new List<PlayList>();
        string NewProject = "";
        string ShotcutFileName = "";
        string ProjectFileName = "";
        string ClipID = "";
        string ImageName = "";
        string SE_UserName = "";
        bool firstload = false;
        int RowSelect = 0;
        int chin = 0;
        int iDirectories = 0;
        int iFiles = 0;
        double global_StPosition = 0;
        double global_DurPosition = 0;
        double Tot_Duration = 0;
        public static IntPtr hWndDocked;
        IntPtr hWndParent;
        IntPtr hWndOriginalParent;
        ProcessStartInfo startInfo;
        Process dockProcess;
        IFilterGraph2 m_FilterGraph;
        IMediaControl m_mediaCtrl;
        public ComModules PublicModule = new ComModules();
        Setting SettingForm = new Setting();
        FrmSearch SearchForm = new FrmSearch();

        private IContainer components = null;
        private ToolStrip ts_TopMain;
        private ToolStripButton ts_NewProject, ts_Save, ts_Clear, ts_SaveEdl, ts_Aaffile, ts_ExportPDF, ts_Excel, ts_Export, bn_Search, ts_UserReport, ts_LoginSetting;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel StatusLabel1;
        private SplitContainer SplitTopFirst, SplitFirstHorizontal;
        private TabControl tabControl_Browser, tp_Details;
        private TreeView tv_Story, tv_Files;
        private Button btn_FolderView, btn_UpBrowser, btn_StoryUp, btn_MetaDataUp;
        private Label lbl_ProjectName;
        private TextBox txt_Day;
        private Panel ShotcutTimeline;
        private DataGridView DGView, ProjecGridView;
        private CheckBox headerCheckBox;
        private ListView LVClipThumbnail;
        private SaveFileDialog saveFileDialog1;

        public FrmClipEditing()
        {
            InitializeComponent();
            // Both trees start at the common drive; FullPath is then the disk path of a node.
            tv_Story.Nodes.Add(ClassCommonpath.Commonpath.TrimEnd('\\', '/'));
            tv_Files.Nodes.Add(ClassCommonpath.Commonpath.TrimEnd('\\', '/'));
        }

        private void InitializeComponent()
        {
            this.ts_TopMain = new ToolStrip();
            this.ts_NewProject = new ToolStripButton("New Project");
            this.ts_Save = new ToolStripButton("Save");
            this.ts_Clear = new ToolStripButton("Clear");
            this.ts_SaveEdl = new ToolStripButton("Save EDL");
            this.ts_Aaffile = new ToolStripButton("AAF File");
            this.ts_ExportPDF = new ToolStripButton("Clips PDF");
            this.ts_Excel = new ToolStripButton("Clips Excel");
            this.ts_Export = new ToolStripButton("Project PDF");
            this.bn_Search = new ToolStripButton("Search");
            this.ts_UserReport = new ToolStripButton("User Report");
            this.ts_LoginSetting = new ToolStripButton("Setting");
            this.statusStrip1 = new StatusStrip();
            this.StatusLabel1 = new ToolStripStatusLabel();
            this.SplitTopFirst = new SplitContainer();
            this.SplitFirstHorizontal = new SplitContainer();
            this.tabControl_Browser = new TabControl();
            this.tp_Details = new TabControl();
            this.tv_Story = new TreeView();
            this.tv_Files = new TreeView();
            this.btn_FolderView = new Button();
            this.btn_UpBrowser = new Button();
            this.btn_StoryUp = new Button();
            this.btn_MetaDataUp = new Button();
            this.lbl_ProjectName = new Label();
            this.txt_Day = new TextBox();
            this.ShotcutTimeline = new Panel();
            this.DGView = new DataGridView();
            this.ProjecGridView = new DataGridView();
            this.headerCheckBox = new CheckBox();
            this.LVClipThumbnail = new ListView();
            this.saveFileDialog1 = new SaveFileDialog();
            Panel pnl_Header = new Panel();
            TabPage tp_Story = new TabPage("Story");
            TabPage tp_Files = new TabPage("Files");
            TabPage tp_MetaDetails = new TabPage("Meta Data") { Name = "tp_MetaDetails" };
            TabPage tp_ProjectDetails = new TabPage("Project") { Name = "tp_ProjectDetails" };
            ((ISupportInitialize)this.DGView).BeginInit();
            ((ISupportInitialize)this.ProjecGridView).BeginInit();
            this.SuspendLayout();

            this.ts_TopMain.Items.AddRange(new ToolStripItem[] { this.ts_NewProject, this.ts_Save, this.ts_Clear, new ToolStripSeparator(), this.ts_SaveEdl, this.ts_Aaffile, new ToolStripSeparator(),
                this.ts_ExportPDF, this.ts_Excel, this.ts_Export, new ToolStripSeparator(), this.bn_Search, this.ts_UserReport, this.ts_LoginSetting });
            this.ts_TopMain.MouseEnter += new EventHandler(this.ts_TopMain_MouseEnter);
            this.ts_NewProject.Click += new EventHandler(this.ts_NewProject_Click);
            this.ts_Save.Click += new EventHandler(this.ts_Save_Click);
            this.ts_Clear.Click += new EventHandler(this.ts_Clear_Click);
            this.ts_SaveEdl.Click += new EventHandler(this.ts_SaveEdl_Click);
            this.ts_Aaffile.Click += new EventHandler(this.ts_Aaffile_Click);
            this.ts_ExportPDF.Click += new EventHandler(this.ts_ExportPDF_Click);
            this.ts_Excel.Click += new EventHandler(this.ts_Excel_Click);
            this.ts_Export.Click += new EventHandler(this.ts_Export_Click);
            this.bn_Search.Click += new EventHandler(this.bn_Search_Click);
            this.ts_UserReport.Click += new EventHandler(this.ts_UserReport_Click);
            this.ts_LoginSetting.Click += new EventHandler(this.ts_LoginSetting_Click);
            this.statusStrip1.Items.Add(this.StatusLabel1);

            // Left: the story (projects) and files (recordings) trees.
            this.tabControl_Browser.Dock = DockStyle.Fill;
            this.tabControl_Browser.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tabControl_Browser.TabPages.AddRange(new TabPage[] { tp_Story, tp_Files });
            this.tabControl_Browser.DrawItem += new DrawItemEventHandler(this.tabControl_Browser_DrawItem);
            foreach (TreeView tv in new[] { this.tv_Story, this.tv_Files })
            {
                tv.Dock = DockStyle.Fill;
                tv.PathSeparator = "\\";
                tv.HideSelection = false;
            }
            tp_Story.Controls.Add(this.tv_Story);
            tp_Files.Controls.Add(this.tv_Files);
            this.tv_Story.AfterSelect += new TreeViewEventHandler(this.tv_Story_AfterSelect);
            this.tv_Story.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.tv_Story_NodeMouseDoubleClick);
            this.tv_Files.AfterSelect += new TreeViewEventHandler(this.tv_Files_AfterSelect);
            this.tv_Files.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.tv_Files_NodeMouseDoubleClick);
            this.tv_Files.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tv_Files_NodeMouseClick);
            this.btn_FolderView.Dock = DockStyle.Top;
            this.btn_FolderView.Text = "<<";
            this.btn_FolderView.Click += new EventHandler(this.btn_FolderView_Click);
            this.SplitTopFirst.Panel1.Controls.Add(this.tabControl_Browser);
            this.SplitTopFirst.Panel1.Controls.Add(this.btn_FolderView);

            // Right: a header row, the docked editor above and the clip and project grids below.
            pnl_Header.Dock = DockStyle.Top;
            pnl_Header.Height = 28;
            this.btn_UpBrowser.SetBounds(2, 2, 32, 24);
            this.btn_UpBrowser.Text = ">>";
            this.btn_UpBrowser.Visible = false;
            this.btn_UpBrowser.Click += new EventHandler(this.btn_UpBrowser_Click);
            this.btn_StoryUp.SetBounds(36, 2, 28, 24);
            this.btn_StoryUp.Text = "á";
            this.btn_StoryUp.Click += new EventHandler(this.btn_StoryUp_Click);
            this.btn_MetaDataUp.SetBounds(66, 2, 28, 24);
            this.btn_MetaDataUp.Text = "â";
            this.btn_MetaDataUp.Click += new EventHandler(this.btn_MetaDataUp_Click);
            this.btn_StoryUp.Font = this.btn_MetaDataUp.Font = new Font("Wingdings", 10F);
            this.txt_Day.SetBounds(100, 3, 40, 22);
            this.txt_Day.KeyPress += new KeyPressEventHandler(this.txt_Day_KeyPress);
            this.lbl_ProjectName.Location = new Point(150, 6);
            this.lbl_ProjectName.AutoSize = true;
            pnl_Header.Controls.AddRange(new Control[] { this.btn_UpBrowser, this.btn_StoryUp, this.btn_MetaDataUp, this.txt_Day, this.lbl_ProjectName });

            this.ShotcutTimeline.Dock = DockStyle.Fill;
            this.ShotcutTimeline.BackColor = Color.FromArgb(40, 40, 40);
            this.tp_Details.Dock = DockStyle.Fill;
            this.tp_Details.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.tp_Details.TabPages.AddRange(new TabPage[] { tp_MetaDetails, tp_ProjectDetails });
            this.tp_Details.DrawItem += new DrawItemEventHandler(this.tp_Details_DrawItem);

            // Clip grid: the check box column first, then the clip columns. The bound names are
            // those of the tb_MetaDataEntry queries; the five headers of the exports keep this order.
            DataGridViewTextBoxColumn Text(string name, string header, string property, int width)
            {
                return new DataGridViewTextBoxColumn { Name = name, HeaderText = header, DataPropertyName = property, Width = width > 0 ? width : 100, Visible = width > 0 };
            }
            this.DGView.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewCheckBoxColumn { Name = "checkBoxColumn", HeaderText = "", Width = 21 },
                new DataGridViewImageColumn { Name = "Thumbnail", HeaderText = "Thumbnail", Width = 50, ImageLayout = DataGridViewImageCellLayout.Zoom },
                Text("Date", "Date", "Entry_Date", 80),
                Text("Start_DateTime", "Start DateTime", "Start_DateTime", 80),
                Text("End_DateTime", "End DateTime", "End_DateTime", 80),
                Text("Start_Time", "Start Time", "Start_Time", 80),
                Text("End_Time", "End Time", "End_Time", 80),
                Text("Duration", "Duration", "Duration", 80),
                Text("Clip_Name", "Clip Name", "Clip_Name", 200),
                Text("ClipMetadata", "Clip Metadata", "Clip_MetaData", 400),
                Text("LoginUser", "Login User", "LoginUser", 80),
                Text("ImagePath", "Image Path", "ThumbnailImage", 0),
                Text("Clip_Id", "Clip Id", "Clip_Id", 0),
                Text("Row_Id", "Row Id", "Row_Id", 0),
                Text("Start_Position", "Start Position", "Start_Position", 0),
                Text("End_Position", "End Position", "End_Position", 0) });
            this.ProjecGridView.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewImageColumn { Name = "PThumbnail", HeaderText = "Thumbnail", Width = 50, ImageLayout = DataGridViewImageCellLayout.Zoom },
                Text("PName", "Project", null, 150),
                Text("PDate", "Date", null, 80),
                Text("PTime", "Time", null, 70),
                Text("PStartTime", "Start Time", null, 80),
                Text("PEndTime", "End Time", null, 80),
                Text("PDuration", "Duration", null, 80),
                Text("PClipName", "Clip Name", null, 200),
                Text("PMetaData", "Clip Metadata", null, 400),
                Text("PFilePath", "File Path", null, 300),
                Text("PLoginUser", "Login User", null, 80) });
            foreach (DataGridView grid in new[] { this.DGView, this.ProjecGridView })
            {
                grid.Dock = DockStyle.Fill;
                grid.AllowUserToAddRows = false;
                grid.RowHeadersWidth = 45;
                grid.RowTemplate.Height = 52;
                grid.RowTemplate.DefaultCellStyle.Font = this.Font;
            }
            this.DGView.DoubleClick += new EventHandler(this.DGView_DoubleClick);
            this.DGView.MouseClick += new MouseEventHandler(this.DGView_MouseClick);
            this.DGView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.DGView_RowPostPaint);
            this.DGView.CellClick += new DataGridViewCellEventHandler(this.DGView_CellClick);
            this.DGView.CellContentClick += new DataGridViewCellEventHandler(this.DGView_CellContentClick);
            this.ProjecGridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.ProjecGridView_RowPostPaint);
            this.ProjecGridView.MouseClick += new MouseEventHandler(this.ProjecGridView_MouseClick);
            this.headerCheckBox.SetBounds(this.DGView.RowHeadersWidth + 4, 4, 15, 15);
            this.headerCheckBox.Click += new EventHandler(this.HeaderCheckBox_Clicked);
            this.DGView.Controls.Add(this.headerCheckBox);

            // The clip groups of the selected recording, beside its clips.
            this.LVClipThumbnail.Dock = DockStyle.Right;
            this.LVClipThumbnail.Width = 220;
            this.LVClipThumbnail.View = View.LargeIcon;
            this.LVClipThumbnail.DoubleClick += new EventHandler(this.LVClipThumbnail_DoubleClick);
            this.LVClipThumbnail.ItemDrag += new ItemDragEventHandler(this.LVClipThumbnail_ItemDrag);
            tp_MetaDetails.Controls.Add(this.DGView);
            tp_MetaDetails.Controls.Add(this.LVClipThumbnail);
            tp_ProjectDetails.Controls.Add(this.ProjecGridView);

            this.SplitFirstHorizontal.Dock = DockStyle.Fill;
            this.SplitFirstHorizontal.Orientation = Orientation.Horizontal;
            this.SplitFirstHorizontal.Size = new Size(960, 720);
            this.SplitFirstHorizontal.SplitterDistance = 420;
            this.SplitFirstHorizontal.Panel1.Controls.Add(this.ShotcutTimeline);
            this.SplitFirstHorizontal.Panel2.Controls.Add(this.tp_Details);
            this.SplitTopFirst.Panel2.Controls.Add(this.SplitFirstHorizontal);
            this.SplitTopFirst.Panel2.Controls.Add(pnl_Header);
            this.SplitTopFirst.Dock = DockStyle.Fill;
            this.SplitTopFirst.Size = new Size(1280, 750);
            this.SplitTopFirst.SplitterDistance = 300;

            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.SplitTopFirst);
            this.Controls.Add(this.ts_TopMain);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmClipEditing";
            this.Text = "Clip Editing";
            this.WindowState = FormWindowState.Maximized;
            this.Shown += new EventHandler(this.FrmClipEditing_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FrmClipEditing_FormClosing);
            ((ISupportInitialize)this.DGView).EndInit();
            ((ISupportInitialize)this.ProjecGridView).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
