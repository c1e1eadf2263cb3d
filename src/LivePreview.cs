/*
 * Sets up a Windows Forms window that previews four capture channels, shows a pair of level meters
 * for each channel, lists clip rows in a grid and offers a rich-text editor with font tools. The
 * constructor builds the designer controls, stops the four capture objects and reads a storage
 * path from the current user's registry. The Load handler then fits the window to the virtual
 * screen and arranges the split panes. It also styles the grid and meters, fills a drive tree, the
 * font lists and a user list from the database, and runs the per-channel setup. Load touches
 * controls that only exist after the constructor's InitializeComponent call, so that call must
 * stay first. Most other fields are string and number slots for clip timing, SQL values and key
 * bindings, and all of them start empty or zero here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.Contracts;
using System.Collections;
using System.IO.Compression;
using System.Management;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

namespace LiveEditor
{
    public partial class LivePreview : Form
    {
        /// <summary>
        /// These helper forms are created in field initialisers, so their constructors run whenever
        /// LivePreview is constructed, even if they are never shown.
        /// </summary>
        FrmSerialFind serialnumber = new FrmSerialFind();
        Form regist = new Serial();
        string serial_value = "";
        /// <summary>
        /// Stays null until something assigns a player, so any use must check for null first.
        /// </summary>
        private SoundPlayer SPlay = null;
        Setting SettingForm = new Setting();
        FrmClipName FormClipName = new FrmClipName();
        //======== Preview Variable Start Here =================       
        int iCount = 0;
        // The hour of the last timer tick; a tick in another hour makes the hourly cut.
        int tickHour = DateTime.Now.Hour;
        int newVolume = 0;
        int BeginEnd = 0;
        /// <summary>
        /// A clip's start and end are each kept as several separate strings (display text, a short
        /// form, SQL time and SQL position), and all of them start empty.
        /// </summary>
        string StartTime = "";
        string S_Time = "";
        string SqlStartTime = "";
        string SqlStartPosition = "";
        string EndTime = "";
        string E_Time = "";
        string SqlEndTime = "";
        string SqlEndPosition = "";
        bool firstRow = false;
        string fileName = "";
        string SourceName = "";
        string SqlClipName = "";
        string SqlMetaData = "";
        string SqlThumbnail = "";
        string SqlClipId = "";
        string SqlChannels = "";
        string SqlLocation = "";
        /// <summary>
        /// Selection offsets for the editor and clip text, all starting at 0.
        /// </summary>
        int SelectStart = 0;
        int SelectTimeAdd = 0;
        int SelectLength = 0;
        int ClipSelectStart = 0;
        int ClipTextSelectStart = 0;
        int ClipTextSelectEnd = 0;
        bool ClipEnable = false;
        bool RtbUpper = false;
        bool RtbLower = false;
        /// <summary>
        /// Field initialisers run before the constructor body, so each channel's settings table is
        /// looked up under its key ("MASTER1", "MASTER2", "ISO1", "ISO2") before
        /// InitializeComponent.
        /// </summary>
        Hashtable ch1_Setting = ChannelSetting.FunSetting("MASTER1");
        Hashtable ch2_Setting = ChannelSetting.FunSetting("MASTER2");
        Hashtable ch3_Setting = ChannelSetting.FunSetting("ISO1");
        Hashtable ch4_Setting = ChannelSetting.FunSetting("ISO2");

        /// <summary>
        /// Twelve function-key slots, F1 to F12, all empty at construction; Load calls
        /// LoadFunctionKey("Function") later.
        /// </summary>
        string F1Key = "";
        string F2Key = "";
        string F3Key = "";
        string F4Key = "";
        string F5Key = "";
        string F6Key = "";
        string F7Key = "";
        string F8Key = "";
        string F9Key = "";
        string F10Key = "";
        string F11Key = "";
        string F12Key = "";
        /// <summary>
        /// Thirty-six Ctrl-style slots, one per digit 0-9 and letter A-Z, each starting empty.
        /// </summary>
        string Cont_1 = "";
        string Cont_2 = "";
        string Cont_3 = "";
        string Cont_4 = "";
        string Cont_5 = "";
        string Cont_6 = "";
        string Cont_7 = "";
        string Cont_8 = "";
        string Cont_9 = "";
        string Cont_0 = "";
        string Cont_A = "";
        string Cont_B = "";
        string Cont_C = "";
        string Cont_D = "";
        string Cont_E = "";
        string Cont_F = "";
        string Cont_G = "";
        string Cont_H = "";
        string Cont_I = "";
        string Cont_J = "";
        string Cont_K = "";
        string Cont_L = "";
        string Cont_M = "";
        string Cont_N = "";
        string Cont_O = "";
        string Cont_P = "";
        string Cont_Q = "";
        string Cont_R = "";
        string Cont_S = "";
        string Cont_T = "";
        string Cont_U = "";
        string Cont_V = "";
        string Cont_W = "";
        string Cont_X = "";
        string Cont_Y = "";
        string Cont_Z = "";

        /// <summary>
        /// Twenty-six Alt slots, one per letter A-Z, each starting empty.
        /// </summary>
        string Alt_A = "";
        string Alt_B = "";
        string Alt_C = "";
        string Alt_D = "";
        string Alt_E = "";
        string Alt_F = "";
        string Alt_G = "";
        string Alt_H = "";
        string Alt_I = "";
        string Alt_J = "";
        string Alt_K = "";
        string Alt_L = "";
        string Alt_M = "";
        string Alt_N = "";
        string Alt_O = "";
        string Alt_P = "";
        string Alt_Q = "";
        string Alt_R = "";
        string Alt_S = "";
        string Alt_T = "";
        string Alt_U = "";
        string Alt_V = "";
        string Alt_W = "";
        string Alt_X = "";
        string Alt_Y = "";
        string Alt_Z = "";
        double Frame = 0;
        string ClipName = "";
        string ClipData = "";
        int RowSelect = 0;
        /// <summary>
        /// Defaults to TimeSpan.Zero until assigned.
        /// </summary>
        private System.TimeSpan Time_Duration;
        private const int DbMultiplier = 6; // Multiplier Ration for decibel conversion 
        private const int DbOffset = 12;
        /// <summary>
        /// File and directory counters, both starting at 0.
        /// </summary>
        int iFiles = 0;
        int iDirectories = 0;
        /// <summary>
        /// Public and shared: FillUserCombox opens and closes this module's thisConnection, so that
        /// connection must be closed whenever that method is called.
        /// </summary>
        public ComModules PublicModule = new ComModules();
        MapNetworkDrive MDrive = new MapNetworkDrive();

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Two meter bars per channel; Load configures all eight in code and parents them to
        /// grp_Win1, so the designer's settings for them are overridden.
        /// </summary>
        private User.Windows.Forms.ProgressBarGradient ch1_Bar1;
        private User.Windows.Forms.ProgressBarGradient ch1_Bar2;
        private User.Windows.Forms.ProgressBarGradient ch2_Bar1;
        private User.Windows.Forms.ProgressBarGradient ch2_Bar2;
        private User.Windows.Forms.ProgressBarGradient ch3_Bar1;
        private User.Windows.Forms.ProgressBarGradient ch3_Bar2;
        private User.Windows.Forms.ProgressBarGradient ch4_Bar1;
        private User.Windows.Forms.ProgressBarGradient ch4_Bar2;
        /// <summary>
        /// Splitter distances for these containers are computed in Load from the primary screen
        /// size.
        /// </summary>
        private System.Windows.Forms.SplitContainer MainSplit;
        private System.Windows.Forms.SplitContainer FirstSplit;
        private System.Windows.Forms.SplitContainer SecondSplit;
        private System.Windows.Forms.StatusStrip statusBar1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabel1;
        private System.Windows.Forms.SplitContainer SecondHorizontal;
        private System.Windows.Forms.StatusStrip statusStrip2;
        private System.Windows.Forms.GroupBox grp_Win1;
        /// <summary>
        /// One button per channel; Load marks Live1 in red as the channel shown at start.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton Live1;
        private System.Windows.Forms.ToolStripSplitButton Live2;
        private System.Windows.Forms.ToolStripSplitButton Live3;
        private System.Windows.Forms.ToolStripSplitButton Live4;
        private System.Windows.Forms.PictureBox picAudioLevel;
        private System.Windows.Forms.StatusStrip statusStrip5;
        private System.Windows.Forms.StatusStrip statusStrip4;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton cmdBold;
        private System.Windows.Forms.ToolStripButton cmdItalic;
        private System.Windows.Forms.ToolStripButton cmdUnderline;
        private System.Windows.Forms.ToolStripButton cmdStrikeout;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStrip toolStrip3;
        private System.Windows.Forms.ToolStripButton btn_MakeClip;
        private System.Windows.Forms.ToolStripLabel ts_MakeClip;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.DataGridView DGView;
        private System.Windows.Forms.PictureBox ch4_pic;
        private System.Windows.Forms.PictureBox ch3_pic;
        private System.Windows.Forms.PictureBox ch2_pic;
        private System.Windows.Forms.ToolStripButton cmdUpper;
        private System.Windows.Forms.ToolStripButton cmdLower;
        private System.Windows.Forms.ToolStripButton cmdColor;
        private System.Windows.Forms.ToolStripDropDownButton DropDownColor;
        private System.Windows.Forms.ToolStripMenuItem HighlighGreen;
        private System.Windows.Forms.ToolStripMenuItem HighlighOrange;
        private System.Windows.Forms.ToolStripMenuItem HighlighYellow;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.ToolStripComboBox CBFontName;
        private System.Windows.Forms.ToolStripComboBox CBFontSize;
        private System.Windows.Forms.ToolStripButton cmdClear;
        private System.Windows.Forms.ToolStripButton cmdSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox ch1_pic;
        /// <summary>
        /// Load looks these columns up by name ("Thumbnail", "Start_Time", "End_Time", "Duration",
        /// "Clip_Name", "ClipMetadata"); renaming one makes the Columns indexer return null and
        /// Load throw a NullReferenceException.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn Thumbnail;
        private System.Windows.Forms.DataGridViewTextBoxColumn Start_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn End_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Duration;
        private System.Windows.Forms.DataGridViewTextBoxColumn Clip_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClipMetadata;
        private System.Windows.Forms.ToolStripButton btnSetting;
        private System.Windows.Forms.ToolStripStatusLabel ts_TimeDisplay;
        private System.Windows.Forms.ToolStripLabel ts_DateDisplay;
        private System.Windows.Forms.ToolStripLabel ts_Date;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel ts_LoginUser;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel ts_CurrentTime;
        private System.Windows.Forms.Button btn_FolderView;
        private System.Windows.Forms.ToolStripSplitButton ts1_mute;
        private System.Windows.Forms.ToolStripSplitButton ts2_mute;
        private System.Windows.Forms.ToolStripSplitButton ts3_mute;
        private System.Windows.Forms.ToolStripSplitButton ts4_mute;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btn_Clear;
        private System.Windows.Forms.ToolStripLabel ts_Clear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel ts_Location;
        /// <summary>
        /// Load sets SelectedIndex to 0, which throws ArgumentOutOfRangeException unless this combo
        /// already holds at least one item.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox ts_CmbLocation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Bound by FillUserCombox to a user table, showing login names and carrying each user's
        /// right ID as the value.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox ts_AssigntoUser;

        /// <summary>
        /// InitializeComponent has to run first, because every capture, meter and grid control used
        /// here and in Load is created there.
        /// </summary>
        public LivePreview()
        {
            InitializeComponent();
            Cursor.Current = Cursors.Default;
            // Each capture object is disposed and then has Recording set to false, in the same
            // order for all four channels.
            ch1_capture.Dispose();
            ch1_capture.Recording = false;
            ch2_capture.Dispose();
            ch2_capture.Recording = false;
            ch3_capture.Dispose();
            ch3_capture.Recording = false;
            ch4_capture.Dispose();
            ch4_capture.Recording = false;
            // CreateSubKey opens HKCU\Software\Logger, or creates it if it is missing; when
            // "Location" is absent GetValue returns null and the cast leaves PathName null.
            LoggerPath.PathName = (string)Registry.CurrentUser.CreateSubKey("Software\\Logger").GetValue("Location");
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Runs once when the form first loads; the steps below set geometry, styles and data in an
        /// order where later steps can override earlier ones (for example, the tree selection).
        /// </summary>
        private void LivePreview_Load(object sender, EventArgs e)
        {
            this.Top = 0;
            this.Left = 0;
            // Sizes from the virtual screen, which spans every monitor: a 3840×1080 desktop gives
            // a 3838×1050 window at the top-left corner.
            this.Height = System.Windows.Forms.SystemInformation.VirtualScreen.Size.Height - 30;
            this.Width = System.Windows.Forms.SystemInformation.VirtualScreen.Size.Width - 2;
            // Writes the current user's regional short and long date patterns as MM/dd/yyyy;
            // ts_Date below uses an explicit dd-MM-yyyy format, so it does not follow this
            // setting.
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Control Panel\International", "sShortDate", "MM/dd/yyyy");
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Control Panel\International", "sLongDate", "MM/dd/yyyy");

            DirectorPathCreate("ThumbNail");
            DirectorPathCreate("MetaDataClip");
            // Only channel 1's preview starts visible, matching the "MASTER 1" title set later;
            // channels 2-4 stay hidden.
            ch1_pic.Visible = true;
            ch2_pic.Visible = false;
            ch3_pic.Visible = false;
            ch4_pic.Visible = false;

            // Splitters use the primary screen, not the virtual screen: with a 1920×1080 primary
            // screen, MainSplit is 930, FirstSplit 320, SecondSplit 960 and SecondHorizontal 360.
            MainSplit.SplitterDistance = Screen.PrimaryScreen.Bounds.Width / 2 - 30;
            FirstSplit.SplitterDistance = Screen.PrimaryScreen.Bounds.Width / 6;
            SecondSplit.SplitterDistance = Screen.PrimaryScreen.Bounds.Width / 2;
            // The second pane of SecondSplit starts collapsed, so its first pane takes the whole
            // width.
            SecondSplit.Panel2Collapsed = true;
            SecondHorizontal.SplitterDistance = Screen.PrimaryScreen.Bounds.Height / 3;
            ch1_pic.Visible = true;
            ch2_pic.Visible = false;
            ch3_pic.Visible = false;
            ch4_pic.Visible = false;
            // Red text marks Live1 as the channel being shown, while the other three stay enabled
            // for switching.
            Live1.ForeColor = Color.Red;
            Live2.Enabled = true;
            Live3.Enabled = true;
            Live4.Enabled = true;

            // Only channel 1's meter pair is visible at start, matching the single visible
            // preview.
            ch1_Bar1.Visible = true;
            ch1_Bar2.Visible = true;
            ch2_Bar1.Visible = false;
            ch2_Bar2.Visible = false;
            ch3_Bar1.Visible = false;
            ch3_Bar2.Visible = false;
            ch4_Bar1.Visible = false;
            ch4_Bar2.Visible = false;
            // Adding the bars to grp_Win1 moves them into the group box, where their Dock settings
            // below place them.
            grp_Win1.Controls.Add(ch1_Bar1);
            grp_Win1.Controls.Add(ch1_Bar2);
            grp_Win1.Controls.Add(ch2_Bar1);
            grp_Win1.Controls.Add(ch2_Bar2);
            grp_Win1.Controls.Add(ch3_Bar1);
            grp_Win1.Controls.Add(ch3_Bar2);
            grp_Win1.Controls.Add(ch4_Bar1);
            grp_Win1.Controls.Add(ch4_Bar2);


            // Fixed 90-pixel widths for the time and thumbnail columns; the name and metadata
            // columns keep their designer widths.
            DGView.Columns["Thumbnail"].Width = 90;
            DGView.Columns["Start_Time"].Width = 90;
            DGView.Columns["End_Time"].Width = 90;
            DGView.Columns["Duration"].Width = 90;
            // Header clicks never re-sort the grid, so rows stay in the order they are added.
            DGView.Columns["Thumbnail"].SortMode = DataGridViewColumnSortMode.NotSortable;
            DGView.Columns["Start_Time"].SortMode = DataGridViewColumnSortMode.NotSortable;
            DGView.Columns["End_Time"].SortMode = DataGridViewColumnSortMode.NotSortable;
            DGView.Columns["Duration"].SortMode = DataGridViewColumnSortMode.NotSortable;
            DGView.Columns["ClipMetadata"].SortMode = DataGridViewColumnSortMode.NotSortable;
            DGView.Columns["Clip_Name"].SortMode = DataGridViewColumnSortMode.NotSortable;

            //Set Headerpart of Grid
            DGView.EnableHeadersVisualStyles = false;
            // These header colours take effect only because header visual styles were switched off
            // just above.
            DGView.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkGray;
            DGView.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;
            // GraphicsUnit.Pixel makes this a 12-pixel font rather than 12 points.
            DGView.ColumnHeadersDefaultCellStyle.Font = new Font("Times New Roman", 12, FontStyle.Bold, GraphicsUnit.Pixel);
            DGView.DefaultCellStyle.SelectionBackColor = Color.DarkGray;
            // Clicking any cell selects the whole row, which is highlighted in dark grey.
            DGView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;


            // Each meter runs from 0 to 20 and starts at 10 (half scale), going from lime through
            // gold to crimson, and ignores the mouse so it shows levels only.
            ch1_Bar1.BackColor = Color.Black;
            ch1_Bar1.BorderStyle = BorderStyle.FixedSingle;
            ch1_Bar1.Location = new System.Drawing.Point(0, 0);
            ch1_Bar1.MaximumColor = System.Drawing.Color.Crimson;
            ch1_Bar1.MaximumValue = 20;
            ch1_Bar1.MidColor = System.Drawing.Color.Gold;
            ch1_Bar1.MidColorPosition = 0.4F;
            ch1_Bar1.MinimumColor = System.Drawing.Color.Lime;
            ch1_Bar1.MinimumValue = 0;
            ch1_Bar1.MouseInteractive = false;
            ch1_Bar1.Name = "ch1_Bar1";
            ch1_Bar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch1_Bar1.ShowMidColor = true;
            ch1_Bar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // Width 10 and height a quarter of the primary screen (270 on a 1080-pixel screen);
            // the Right docking below keeps the width, stretches the height to the parent and
            // ignores Location.
            ch1_Bar1.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Height / 4);
            ch1_Bar1.TabIndex = 0;
            ch1_Bar1.Value = 10;
            ch1_Bar1.Dock = System.Windows.Forms.DockStyle.Right;


            ch1_Bar2.BackColor = Color.Black;
            ch1_Bar2.BorderStyle = BorderStyle.FixedSingle;
            ch1_Bar2.Location = new System.Drawing.Point(0, 0);
            ch1_Bar2.MaximumColor = System.Drawing.Color.Crimson;
            ch1_Bar2.MaximumValue = 20;
            ch1_Bar2.MidColor = System.Drawing.Color.Gold;
            ch1_Bar2.MidColorPosition = 0.4F;
            ch1_Bar2.MinimumColor = System.Drawing.Color.Lime;
            ch1_Bar2.MinimumValue = 0;
            ch1_Bar2.MouseInteractive = false;
            ch1_Bar2.Name = "ch1_Bar2";
            ch1_Bar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch1_Bar2.ShowMidColor = true;
            ch1_Bar2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch1_Bar2.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Height / 4);
            ch1_Bar2.TabIndex = 1;
            ch1_Bar2.Value = 10;
            ch1_Bar2.Dock = System.Windows.Forms.DockStyle.Right;



            // Channel 2's pair repeats channel 1's settings, with its own Name and TabIndex.
            ch2_Bar1.BackColor = Color.Black;
            ch2_Bar1.BorderStyle = BorderStyle.FixedSingle;
            ch2_Bar1.Location = new System.Drawing.Point(0, 0);
            ch2_Bar1.MaximumColor = System.Drawing.Color.Crimson;
            ch2_Bar1.MaximumValue = 20;
            ch2_Bar1.MidColor = System.Drawing.Color.Gold;
            ch2_Bar1.MidColorPosition = 0.4F;
            ch2_Bar1.MinimumColor = System.Drawing.Color.Lime;
            ch2_Bar1.MinimumValue = 0;
            ch2_Bar1.MouseInteractive = false;
            ch2_Bar1.Name = "ch2_Bar1";
            ch2_Bar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch2_Bar1.ShowMidColor = true;
            ch2_Bar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch2_Bar1.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Height / 4);
            ch2_Bar1.TabIndex = 0;
            ch2_Bar1.Value = 10;
            ch2_Bar1.Dock = System.Windows.Forms.DockStyle.Right;



            ch2_Bar2.BackColor = Color.Black;
            ch2_Bar2.BorderStyle = BorderStyle.FixedSingle;
            ch2_Bar2.Location = new System.Drawing.Point(0, 0);
            ch2_Bar2.MaximumColor = System.Drawing.Color.Crimson;
            ch2_Bar2.MaximumValue = 20;
            ch2_Bar2.MidColor = System.Drawing.Color.Gold;
            ch2_Bar2.MidColorPosition = 0.4F;
            ch2_Bar2.MinimumColor = System.Drawing.Color.Lime;
            ch2_Bar2.MinimumValue = 0;
            ch2_Bar2.MouseInteractive = false;
            ch2_Bar2.Name = "ch2_Bar2";
            ch2_Bar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch2_Bar2.ShowMidColor = true;
            ch2_Bar2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch2_Bar2.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Height / 4);
            ch2_Bar2.TabIndex = 1;
            ch2_Bar2.Value = 10;
            ch2_Bar2.Dock = System.Windows.Forms.DockStyle.Right;



            ch3_Bar1.BackColor = Color.Black;
            ch3_Bar1.BorderStyle = BorderStyle.FixedSingle;
            ch3_Bar1.Location = new System.Drawing.Point(0, 0);
            ch3_Bar1.MaximumColor = System.Drawing.Color.Crimson;
            ch3_Bar1.MaximumValue = 20;
            ch3_Bar1.MidColor = System.Drawing.Color.Gold;
            ch3_Bar1.MidColorPosition = 0.4F;
            ch3_Bar1.MinimumColor = System.Drawing.Color.Lime;
            ch3_Bar1.MinimumValue = 0;
            ch3_Bar1.MouseInteractive = false;
            ch3_Bar1.Name = "ch3_Bar1";
            ch3_Bar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch3_Bar1.ShowMidColor = true;
            ch3_Bar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch3_Bar1.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Height / 4);
            ch3_Bar1.TabIndex = 0;
            ch3_Bar1.Value = 10;
            ch3_Bar1.Dock = System.Windows.Forms.DockStyle.Right;



            ch3_Bar2.BackColor = Color.Black;
            ch3_Bar2.BorderStyle = BorderStyle.FixedSingle;
            ch3_Bar2.Location = new System.Drawing.Point(0, 0);
            ch3_Bar2.MaximumColor = System.Drawing.Color.Crimson;
            ch3_Bar2.MaximumValue = 20;
            ch3_Bar2.MidColor = System.Drawing.Color.Gold;
            ch3_Bar2.MidColorPosition = 0.4F;
            ch3_Bar2.MinimumColor = System.Drawing.Color.Lime;
            ch3_Bar2.MinimumValue = 0;
            ch3_Bar2.MouseInteractive = false;
            ch3_Bar2.Name = "ch3_Bar2";
            ch3_Bar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch3_Bar2.ShowMidColor = true;
            ch3_Bar2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch3_Bar2.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Width / 4);
            ch3_Bar2.TabIndex = 1;
            ch3_Bar2.Value = 10;
            ch3_Bar2.Dock = System.Windows.Forms.DockStyle.Right;



            ch4_Bar1.BackColor = Color.Black;
            ch4_Bar1.BorderStyle = BorderStyle.FixedSingle;
            ch4_Bar1.Location = new System.Drawing.Point(0, 0);
            ch4_Bar1.MaximumColor = System.Drawing.Color.Crimson;
            ch4_Bar1.MaximumValue = 20;
            ch4_Bar1.MidColor = System.Drawing.Color.Gold;
            ch4_Bar1.MidColorPosition = 0.4F;
            ch4_Bar1.MinimumColor = System.Drawing.Color.Lime;
            ch4_Bar1.MinimumValue = 0;
            ch4_Bar1.MouseInteractive = false;
            ch4_Bar1.Name = "ch4_Bar1";
            ch4_Bar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch4_Bar1.ShowMidColor = true;
            ch4_Bar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch4_Bar1.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Width / 4);
            ch4_Bar1.TabIndex = 0;
            ch4_Bar1.Value = 10;
            ch4_Bar1.Dock = System.Windows.Forms.DockStyle.Right;



            ch4_Bar2.BackColor = Color.Black;
            ch4_Bar2.BorderStyle = BorderStyle.FixedSingle;
            ch4_Bar2.Location = new System.Drawing.Point(0, 0);
            ch4_Bar2.MaximumColor = System.Drawing.Color.Crimson;
            ch4_Bar2.MaximumValue = 20;
            ch4_Bar2.MidColor = System.Drawing.Color.Gold;
            ch4_Bar2.MidColorPosition = 0.4F;
            ch4_Bar2.MinimumColor = System.Drawing.Color.Lime;
            ch4_Bar2.MinimumValue = 0;
            ch4_Bar2.MouseInteractive = false;
            ch4_Bar2.Name = "ch4_Bar2";
            ch4_Bar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            ch4_Bar2.ShowMidColor = true;
            ch4_Bar2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            ch4_Bar2.Size = new System.Drawing.Size(10, Screen.PrimaryScreen.Bounds.Width / 4);

            ch4_Bar2.TabIndex = 1;
            ch4_Bar2.Value = 10;
            ch4_Bar2.Dock = System.Windows.Forms.DockStyle.Right;

            // Each logical drive comes back as a root path such as "C:\"; BeginUpdate holds off
            // redraws until EndUpdate, after all the nodes are added.
            string[] strDrives = System.Environment.GetLogicalDrives();
            treeView1.BeginUpdate();
            TreeNode driveNode;
            foreach (string drive in strDrives)
            {
                // TrimEnd drops the trailing separator, so "C:\" becomes "C:" (and a root "/"
                // becomes ""). The switch below still compares against the untouched drive string.
                driveNode = new TreeNode(drive.TrimEnd('\\', '/'));
                // The icon is chosen from the raw root string: A: uses image 0, C: uses 9 (10 when
                // selected) and becomes the selected node, D: uses 2, and every other drive uses
                // 3.
                switch (drive)
                {
                    case "A:\\":
                        {
                            driveNode.SelectedImageIndex = 0;
                            driveNode.ImageIndex = 0;
                        }
                        break;
                    case "C:\\":
                        treeView1.SelectedNode = driveNode;
                        driveNode.SelectedImageIndex = 10;
                        driveNode.ImageIndex = 9;

                        break;
                    case "D:\\":
                        driveNode.SelectedImageIndex = 2;
                        driveNode.ImageIndex = 2;
                        break;
                    default:
                        driveNode.SelectedImageIndex = 3;
                        driveNode.ImageIndex = 3;
                        break;
                }
                treeView1.Nodes.Add(driveNode);
            }
            treeView1.EndUpdate();

            // The group title and SourceName both start as "MASTER 1", matching the channel 1
            // preview and meters shown above.
            grp_Win1.Text = "MASTER 1";
            SourceName = "MASTER 1";
            // An explicit pattern, so 5 March shows as 05-03-… whatever the regional setting.
            ts_Date.Text = DateTime.Now.ToString("dd-MM-yyyy");

            // The font name and size lists must be filled before their combos can have a
            // selection.
            GetFontCollection();
            PopulateFontSizes();
            Font font = new Font("Times New Roman", 12, FontStyle.Regular);

            // The editor starts in the form's own font; the Times New Roman font built on the line
            // above is not applied here.
            richTextBox1.SelectionFont = this.Font;


            LoadFunctionKey("Function");


            // The empty-string guard keeps LoginName[0] from throwing; "admin" is shown as
            // "Admin".
            if (CurUser.LoginName != "")
            {
                ts_LoginUser.Text = char.ToUpper(CurUser.LoginName[0]) + CurUser.LoginName.Substring(1);
            }

            FillUserCombox();
            // Requires the location combo to already hold an item.
            ts_CmbLocation.SelectedIndex = 0;

            // Copies the channel and location names from their static holders into the fields used
            // for SQL values.
            SqlChannels = ChannelsName.ChName;
            SqlLocation = LocationName.Location;

            Channal1();
            Channal2();
            Channal3();
            Channal4();


            // Collapsing and then selecting Y: replaces the earlier C: selection; the text
            // compared is the trimmed "Y:". If no Y: drive exists, C: stays selected.
            treeView1.CollapseAll();
            foreach (TreeNode item in treeView1.Nodes)
            {
                if (item.Text.ToUpper() == "Y:")
                {
                    treeView1.SelectedNode = item;

                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Focus goes to the editor so that typing after load goes straight into it.
            richTextBox1.Focus();
        }
        #region Function and Procedure

        /// <summary>
        /// Adds every installed font family name in the order the collection returns, then selects
        /// the first one; SelectedIndex 0 would throw if no fonts were found.
        /// </summary>
        private void GetFontCollection()
        {
            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();

            foreach (FontFamily font in fonts.Families)
            {
                CBFontName.Items.Add(font.Name);
            }
            CBFontName.SelectedIndex = 0;
        }

        /// <summary>
        /// Sizes run from 1 to 75, so index 11 holds 12, which makes 12 the default size.
        /// </summary>
        private void PopulateFontSizes()
        {
            for (int i = 1; i <= 75; i++)
            {
                CBFontSize.Items.Add(i);
            }
            CBFontSize.SelectedIndex = 11;
        }
        /// <summary>
        /// Loads the login names of users whose User_RightID is 1, puts a synthetic "All" row first
        /// and binds the combo to show names and carry right IDs as values.
        /// </summary>
        public void FillUserCombox()
        {

            // Open throws if the connection is already open. If Fill throws, the shared connection
            // is still closed.
            PublicModule.thisConnection.Open();

            DataTable dtComboBox = new DataTable();

            String sqlQuery = "SELECT User_Loginname, User_RightID FROM tb_UserMast where User_RightID = 1";

            // The command uses the shared connection, so it is disposed in the finally block right
            // after the connection closes, whether or not Fill succeeds.
            SqlCommand myCommand = new SqlCommand(sqlQuery, PublicModule.thisConnection);
            try
            {
                using (SqlDataAdapter sda = new SqlDataAdapter(myCommand))
                {
                    sda.Fill(dtComboBox);
                }
            }
            finally
            {
                PublicModule.thisConnection.Close();
                myCommand.Dispose();
            }
            // This step is reached only if Fill succeeded; the new row gets its two columns from
            // the query's schema, with "All" as the name and 10 as the right ID.
            DataRow newRow = dtComboBox.NewRow();
            newRow[0] = "All";
            newRow[1] = 10;
            // Inserting at 0 makes "All" the first row, so it is the item shown when the binding
            // starts.
            dtComboBox.Rows.InsertAt(newRow, 0);

            this.ts_AssigntoUser.ComboBox.DataSource = dtComboBox;
            this.ts_AssigntoUser.ComboBox.DisplayMember = "User_Loginname";
            this.ts_AssigntoUser.ComboBox.ValueMember = "User_RightID";
        }

        #endregion
    }
}
