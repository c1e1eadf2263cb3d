/*
 * Tests the live logging window, LivePreview, each on a new temporary shared drive. The
 * constructor copies the setting, key, sound and image files beside the program, sets the common
 * path and the login, and only then creates and shows the window, keeping its notes box and grid.
 * Keys go to the notes box's KeyDown handler and buttons to their click handlers, called by name.
 * Query reads tb_MetaDataEntry by clip id to check what a segment stored. Dispose closes the
 * window and gives the four static captures new instances for the next test.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using User.Windows.Forms;
using Xunit;

namespace LiveEditor.Tests
{
    /// <summary>
    /// Each test opens the logging window as the program does (shown, so Load runs with its four
    /// "no capture card" messages), with the shared drive in a new temporary folder.
    /// </summary>
    public class LivePreviewTests : IDisposable
    {
        /// <summary>
        /// Hours, minutes, seconds and frames, two digits each.
        /// </summary>
        private const string TimeCode = @"\d\d:\d\d:\d\d:\d\d";
        /// <summary>
        /// The path ends with a directory separator, so names can be appended with a plain +.
        /// </summary>
        private readonly string drive = Path.Combine(Path.GetTempPath(), "lp" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly LivePreview form;
        private readonly RichTextBox pad;
        private readonly DataGridView grid;

        public LivePreviewTests()
        {
            // The files are copied from the working folder with overwrite on, so each test starts
            // from the same files.
            foreach (string file in new[] { "setting.xml", "FunctionKey.xml", "default.wav", "Novel Logger.PNG" })
                File.Copy(file, Path.Combine(Application.StartupPath, file), true);
            // Set before the window is created; the ThumbNail and ScriptFile checks look under
            // this drive.
            ClassCommonpath.Commonpath = drive;
            CurUser.LoginName = "logger";
            Ui.Answer(DialogResult.OK);
            form = new LivePreview();
            form.Show();
            pad = Ui.Get<RichTextBox>(form, "richTextBox1");
            grid = Ui.Get<DataGridView>(form, "DGView");
        }

        public void Dispose()
        {
            Ui.Answer(DialogResult.No);
            form.Dispose();
            // Load left a graph in each shared capture, which Mono cannot release
            // (ReleaseComObject), so the next window gets new captures.
            foreach (Capture capture in new[] { LivePreview.ch1_capture, LivePreview.ch2_capture, LivePreview.ch3_capture, LivePreview.ch4_capture })
                GC.SuppressFinalize(capture);
            // New captures replace the used ones, ready for the next window.
            LivePreview.ch1_capture = new Capture();
            LivePreview.ch2_capture = new Capture();
            LivePreview.ch3_capture = new Capture();
            LivePreview.ch4_capture = new Capture();
            Directory.Delete(drive, true);
        }

        private T Get<T>(string field) => Ui.Get<T>(form, field);

        private void Key(Keys keys) => Ui.Call(form, "richTextBox1_KeyDown", pad, new KeyEventArgs(keys));

        private void Click(string handler) => Ui.Call(form, handler, form, EventArgs.Empty);

        /// <summary>
        /// Convert.ToString gives an empty string for a null cell value.
        /// </summary>
        private string Cell(int row, string column) => Convert.ToString(grid.Rows[row].Cells[column].Value);

        private static DataTable Query(string sql, string clipId)
        {
            // Fill opens and closes the connection itself.
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, new ComModules().thisConnection))
            {
                // The clip id goes in as a parameter and never into the SQL text.
                adapter.SelectCommand.Parameters.AddWithValue("@ClipId", clipId);
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>Marks a segment on the live channel, types notes, and closes it.</summary>
        private void MarkSegment(string notes)
        {
            // The first Ctrl+T opens a segment and the second closes it, so the appended notes
            // fall inside it.
            Key(Keys.Control | Keys.T);
            pad.AppendText(notes);
            Key(Keys.Control | Keys.T);
        }

        [Fact]
        public void Load_FillsTheWindowAndWarnsOncePerChannelWithoutACaptureCard()
        {
            Assert.Equal(Enumerable.Repeat("Please check the Capture Card", 4), Ui.Shown);
            // The empty-text node is where the folder tree test begins its walk.
            Assert.Contains(Get<TreeView>("treeView1").Nodes.Cast<TreeNode>(), node => node.Text == "");
            Assert.Equal(12, Get<ToolStripComboBox>("CBFontSize").SelectedItem);
            Assert.NotEqual(-1, Get<ToolStripComboBox>("CBFontName").SelectedIndex);
            // The user filter is expected to start at All.
            Assert.Equal("All", ((DataRowView)Get<ToolStripComboBox>("ts_AssigntoUser").ComboBox.SelectedItem)["User_Loginname"]);
            Assert.Equal("Studio", Get<ToolStripComboBox>("ts_CmbLocation").Text);
            Assert.Equal("Logger", Get<ToolStripLabel>("ts_LoginUser").Text);
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), Get<ToolStripLabel>("ts_Date").Text);
            // MASTER 1 is expected to be the live channel after Load.
            Assert.Equal("MASTER 1", Get<string>("SourceName"));
            // Load is expected to create the ThumbNail folder on the shared drive.
            Assert.True(Directory.Exists(drive + "ThumbNail"));
        }

        [Fact]
        public void Live3_ShowsMaster2WithItsMetersAndMuteButton()
        {
            // Choosing channel 3 moves the picture, meters and mute button to it and turns its
            // button red.
            Click("Live3_ButtonClick");

            Assert.Equal("MASTER 2", Get<string>("SourceName"));
            Assert.True(Get<PictureBox>("ch3_pic").Visible);
            Assert.False(Get<PictureBox>("ch1_pic").Visible);
            Assert.True(Get<ProgressBarGradient>("ch3_Bar1").Visible);
            Assert.False(Get<ProgressBarGradient>("ch1_Bar1").Visible);
            Assert.True(Get<ToolStripSplitButton>("ts3_mute").Visible);
            Assert.False(Get<ToolStripSplitButton>("ts1_mute").Visible);
            Assert.Equal(Color.Red, Get<ToolStripSplitButton>("Live3").ForeColor);
        }

        [Fact]
        public void Mute_TogglesOnlyTheLiveChannelsButton()
        {
            ToolStripSplitButton mute = Get<ToolStripSplitButton>("ts1_mute");

            // Two clicks on channel 1's mute button toggle its text and colour, then toggle them
            // back.
            Click("ts1_mute_ButtonClick");
            Assert.Equal("Xr", mute.Text);
            Assert.Equal(Color.Red, mute.ForeColor);
            Click("ts1_mute_ButtonClick");
            Assert.Equal("Xð", mute.Text);

            // Once channel 2 is live, channel 1's mute button is expected to do nothing.
            Click("Live2_ButtonClick");
            Click("ts1_mute_ButtonClick");
            Assert.Equal("Xð", mute.Text);
        }

        [Fact]
        public void Meters_ShowTheLevelAgainstThePeakEvenBelowTheLastValue()
        {
            ProgressBarGradient left = Get<ProgressBarGradient>("ch1_Bar1");
            ProgressBarGradient right = Get<ProgressBarGradient>("ch1_Bar2");
            // Running is set only around this single tick, so only this tick reads the levels.
            LivePreview.ch1_capture.m_bRunning = true;
            LivePreview.ch1_capture.AudioLeft = 398;     // 6 * log10 - 12 = 3
            LivePreview.ch1_capture.PeakLeft = 1000;     // 6, below the bar's value 10 from Load
            LivePreview.ch1_capture.AudioRight = 50;     // below 0: the bar drops to 0
            LivePreview.ch1_capture.PeakRight = 1000;

            Click("timer1_Tick");
            LivePreview.ch1_capture.m_bRunning = false;

            // The maximum follows the peak, 6, even though that is below the value 10 that Load
            // left.
            Assert.Equal(6, left.MaximumValue);
            Assert.Equal(3, left.Value);
            Assert.Equal(0, right.Value);
            // A value of 3 out of 6 fills the lower half, so the point three quarters down is
            // coloured and the point one quarter down is black.
            using (Bitmap bar = new Bitmap(left.Width, left.Height))
            {
                left.DrawToBitmap(bar, new Rectangle(Point.Empty, bar.Size));
                Assert.NotEqual(Color.Black.ToArgb(), bar.GetPixel(bar.Width / 2, bar.Height * 3 / 4).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bar.GetPixel(bar.Width / 2, bar.Height / 4).ToArgb());
            }
        }

        [Fact]
        public void Return_StartsALineStampedWithTheTime()
        {
            KeyEventArgs key = new KeyEventArgs(Keys.Return);

            Ui.Call(form, "richTextBox1_KeyDown", pad, key);

            // The new last line is an hh:mm:ss stamp followed by whitespace, and the key is
            // expected to be marked handled.
            Assert.Matches(@"^\d\d:\d\d:\d\d\s+$", pad.Lines.Last());
            Assert.True(key.Handled);
        }

        [Fact]
        public void PhraseKeys_InsertTheTextsOfFunctionKeyXml()
        {
            // A plain function key, a Ctrl key, an Alt key and another function key. The pattern
            // wants a leading space and one or more spaces after each phrase.
            Key(Keys.F1);
            Key(Keys.Control | Keys.D1);
            Key(Keys.Alt | Keys.A);
            Key(Keys.F4);

            Assert.Matches("^ GOAL +WIDE SHOT +APPLAUSE +$", pad.Text);
        }

        [Fact]
        public void CtrlTTwiceOnMaster1_LogsASegmentInTheGridAndTwoDatabaseRows()
        {
            MarkSegment("Goal by number 9");

            // The second Ctrl+T closes the segment and opens the next, so there are two rows, and
            // the new one starts where the first ended.
            Assert.Equal(2, grid.RowCount);
            Assert.Matches(TimeCode, Cell(0, "Start_Time"));
            Assert.Matches(TimeCode, Cell(0, "End_Time"));
            // The segment is expected to last under ten seconds.
            Assert.Matches(@"^00:00:0\d$", Cell(0, "Duration"));
            Assert.Contains("Goal by number 9", Cell(0, "ClipMetadata"));
            Assert.Equal(Cell(0, "End_Time"), Cell(1, "Start_Time"));
            // Each segment is stored twice under one clip id, once for ISO 1 and once for MASTER
            // 1; sorting by Source_Name fixes their order.
            DataTable rows = Query("SELECT Source_Name, LoginUser, Clip_MetaData, Start_Time, End_Time, LocationName, Start_Position FROM tb_MetaDataEntry WHERE Clip_Id = @ClipId ORDER BY Source_Name", Get<string>("SqlClipId"));
            // The start is split into hh, mm, ss and frames for the position check. For
            // 10:02:03:12 the check gives 2 × 60 + 3 + 12 / 25 = 123.48, so Start_Position must
            // lie from 123.48 to 123.58.
            int[] start = Cell(0, "Start_Time").Split(':').Select(int.Parse).ToArray();
            Assert.Equal(new[] { "ISO 1", "MASTER 1" }, rows.Rows.Cast<DataRow>().Select(row => (string)row["Source_Name"]));
            foreach (DataRow row in rows.Rows)
            {
                Assert.Equal("logger", row["LoginUser"]);
                Assert.Contains("Goal by number 9", (string)row["Clip_MetaData"]);
                Assert.Equal(Cell(0, "Start_Time"), row["Start_Time"]);
                Assert.Equal(Cell(0, "End_Time"), row["End_Time"]);
                Assert.Equal("Studio", row["LocationName"]);
                // Seconds into the hour, milliseconds included: as the timecode's mm:ss and frames.
                Assert.InRange(double.Parse((string)row["Start_Position"]) - start[1] * 60 - start[2] - start[3] / 25.0, 0, 0.1);
            }
        }

        [Fact]
        public void CtrlN_NamesTheSegmentInTheGrid()
        {
            Key(Keys.Control | Keys.T);
            // Ctrl+N inside the open segment, plus the text typed after it, is expected to give
            // the CLIPNAME marker and the row's Clip_Name.
            Key(Keys.Control | Keys.N);
            pad.SelectedText = "Penalty";
            Key(Keys.Control | Keys.T);

            Assert.Contains("[ CLIPNAME : Penalty]", pad.Text);
            Assert.Contains("Penalty", Cell(0, "Clip_Name"));
        }

        [Fact]
        public void Format_BoldGreenUpperAndSizeApplyToTheSelection()
        {
            pad.AppendText("notes");
            pad.SelectAll();

            // Bold, green highlight and upper case act on the selection; the text is selected
            // again before the font size is changed.
            Click("cmdBold_Click");
            Click("HighlighGreen_Click");
            Click("cmdUpper_Click");
            pad.SelectAll();
            // Index 19 is expected to give size 20.
            Get<ToolStripComboBox>("CBFontSize").SelectedIndex = 19;

            Assert.Equal("NOTES", pad.Text);
            Assert.True(pad.SelectionFont.Bold);
            Assert.Equal(20, pad.SelectionFont.Size);
            // The bold button is expected to turn dark grey while bold is on.
            Assert.Equal(Color.DarkGray, Get<ToolStripButton>("cmdBold").BackColor);
            Assert.Equal(Color.Green, pad.SelectionBackColor);
        }

        [Fact]
        public void ClearAsksFirst_SaveWritesTheNotesToTheChosenFile()
        {
            string file = drive + "notes.txt";
            pad.AppendText("saved notes");
            Ui.Answer(DialogResult.Cancel);
            // This clear is cancelled, so the notes remain.
            Click("cmdClear_Click");
            Assert.Equal("saved notes", pad.Text);

            // The save dialog is filled in as it opens: the combo box showing the default name
            // gets the full path, and then the dialog's accept button is clicked.
            Ui.OnDialog = dialog =>
            {
                Controls(dialog).OfType<ComboBox>().First(box => box.Text == "LiveEditorText.txt").Text = file;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            Click("cmdSave_Click");
            Assert.Equal("saved notes", File.ReadAllText(file).Trim());

            Ui.Answer(DialogResult.OK);
            // This time the clear is accepted, so the notes are emptied.
            Click("cmdClear_Click");
            Assert.Equal("", pad.Text);
        }

        /// <summary>
        /// Lists every descendant at any depth, each control before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child)));

        [Fact]
        public void HourlyCut_ClosesTheSegmentAndFilesItUnderTheHourJustFinished()
        {
            // The local clock is set to 10:00 (seconds as UTC's, past second 0), and the last
            // tick was in hour 09, so this tick makes the cut even though it missed 10:00:00.
            while (DateTime.UtcNow.Second == 0 || DateTime.UtcNow.Second > 57)
                System.Threading.Thread.Sleep(10);
            // The zone's offset makes local time read 10:00 with UTC's seconds. At UTC 13:25 the
            // offset is 600 − 780 − 25 = −205 minutes, and 13:25 less 3 h 25 min is 10:00.
            DateTime now = DateTime.UtcNow;
            TimeZoneInfo.ClearCachedData();
            // The private cache field is set by reflection so that DateTime.Now uses the custom
            // zone; ClearCachedData in finally drops it again.
            object cachedData = typeof(TimeZoneInfo).GetField("s_cachedData", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            cachedData.GetType().GetField("_localTimeZone", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(cachedData, TimeZoneInfo.CreateCustomTimeZone("cut", TimeSpan.FromMinutes(600 - now.Hour * 60 - now.Minute), "cut", "cut"));
            try
            {
                Key(Keys.Control | Keys.T);
                pad.AppendText("First hour");
                Ui.Set(form, "tickHour", 9);

                Click("timer1_Tick");

                // The tick is expected to close the segment and open the next, as a second Ctrl+T
                // would.
                Assert.Equal(2, grid.RowCount);
                Assert.Matches(TimeCode, Cell(0, "End_Time"));
                Assert.Contains("First hour", Cell(0, "ClipMetadata"));
                DataTable rows = Query("SELECT End_Time, End_Position FROM tb_MetaDataEntry WHERE Clip_Id = @ClipId", Get<string>("SqlClipId"));
                Assert.Equal(2, rows.Rows.Count);
                // Both stored rows are expected to end in the hour's last second, 09:59:59, at
                // position 3599.
                Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Matches(@"^09:59:59:\d\d$", (string)row["End_Time"]));
                Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Equal("3599", row["End_Position"]));
                // One hour before local 10:xx is still the same day, so the script goes under
                // today's date and is named for hour 09.
                DateTime finished = DateTime.Now.AddHours(-1);
                string script = Path.Combine(drive, "ScriptFile", "MASTER 1", finished.ToString("dd-MM-yyyy"), finished.ToString("yyyyMMdd") + "09000001.txt");
                Assert.Contains("First hour", File.ReadAllText(script));

                // A cut that cannot close a segment (the grid was cleared) says so.
                Click("btn_Clear_Click");
                Ui.Call(form, "SendKeyFunction");
                // Pending window messages are run before the shown messages are checked.
                Application.DoEvents();
                Assert.Contains("Failed to data entry......!", Ui.Shown);
            }
            finally
            {
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void Clock_ShowsTimeAndElapsedAndChimesAtTenMinutes()
        {
            // 599 s shows as 00:09:59. The next tick reaches 600 s, which is ten minutes, and is
            // expected to load the chime.
            Ui.Set(form, "iCount", 599);

            Click("timer1_Tick");
            Assert.Equal("00:09:59", Get<ToolStripStatusLabel>("ts_TimeDisplay").Text);
            Assert.Matches(@"^\d\d:\d\d:\d\d$", Get<ToolStripStatusLabel>("ts_CurrentTime").Text);
            // No player exists before the ten-minute mark.
            Assert.Null(Get<System.Media.SoundPlayer>("SPlay"));

            Click("timer1_Tick");
            Assert.Equal("00:10:00", Get<ToolStripStatusLabel>("ts_TimeDisplay").Text);
            Assert.EndsWith("default.wav", Get<System.Media.SoundPlayer>("SPlay").SoundLocation);
        }

        [Fact]
        public void MakeClip_GroupsTheSegmentsOfTheClipId()
        {
            MarkSegment("Corner kick");
            // This is the clip id in use before Make Clip.
            string clipId = Get<string>("SqlClipId");

            Ui.Answer(DialogResult.OK);
            Click("ts_MakeClip_Click");

            Assert.Equal(new[] { "Clip saved successfully ....!" }, Ui.Shown);
            // Make Clip is expected to move on to a new clip id.
            Assert.NotEqual(clipId, Get<string>("SqlClipId"));
            DataTable rows = Query("SELECT ClipGroup_Name FROM tb_MetaDataEntry WHERE Clip_Id = @ClipId", clipId);
            Assert.Equal(2, rows.Rows.Count);
            // Both stored rows of the segment are expected to get the same six-digit group name.
            Assert.All(rows.Rows.Cast<DataRow>(), row => Assert.Matches(@"^\d{6}$", (string)row["ClipGroup_Name"]));
        }

        [Fact]
        public void ClearGrid_RemovesTheRowsAndTheNextCtrlTOpensANewSegment()
        {
            MarkSegment("Free kick");

            // After the grid is cleared, the next segment is expected as two rows again, stored
            // twice under the current clip id.
            Click("btn_Clear_Click");
            Assert.Equal(0, grid.RowCount);
            MarkSegment("Throw-in");
            Assert.Equal(2, grid.RowCount);
            Assert.Contains("Throw-in", Cell(0, "ClipMetadata"));
            Assert.Equal(2, Query("SELECT Clip_Id FROM tb_MetaDataEntry WHERE Clip_Id = @ClipId", Get<string>("SqlClipId")).Rows.Count);

            // After ts_Clear, a single Ctrl+T opens a fresh segment and shows one row.
            Click("ts_Clear_Click");
            Assert.Equal(0, grid.RowCount);
            Key(Keys.Control | Keys.T);
            Assert.Equal(1, grid.RowCount);
        }

        [Fact]
        public void ViewScript_ShowsTheRowsNotesInAPopup()
        {
            MarkSegment("Header from the left");
            string shown = null;
            Ui.OnDialog = dialog => shown = ((FrmPopup)dialog).txt_Popup.Text;
            // Row 0 is the segment just closed.
            Ui.Set(form, "RowSelect", 0);

            Click("ViewScript_Click");

            Assert.Equal(Cell(0, "ClipMetadata"), shown);
        }

        [Fact]
        public void FolderTree_CountsFoldersAndVideoFiles_AndThePaneHides()
        {
            // One subfolder, two MP4 files whose extensions differ in case, and a .txt that must
            // not be counted.
            string folder = drive + "Match";
            Directory.CreateDirectory(folder + "/First half");
            File.WriteAllText(folder + "/game.mp4", "");
            File.WriteAllText(folder + "/replay.MP4", "");
            File.WriteAllText(folder + "/game.txt", "");
            TreeView tree = Get<TreeView>("treeView1");
            TreeNode node = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "");
            // Walks down from the empty-text node one path part at a time, selecting each node
            // before searching its children.
            foreach (string name in folder.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                tree.SelectedNode = node;
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
            }

            tree.SelectedNode = node;

            Assert.Equal("1 Folder(s)  2 File(s)", Get<ToolStripStatusLabel>("StatusLabel1").Text);
            // Ordinal order puts the capital F of First half before the lower-case names.
            Assert.Equal(new[] { "First half", "game.mp4", "replay.MP4" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n, StringComparer.Ordinal));
            // Folder view is expected to fold the first panel of FirstSplit.
            Click("btn_FolderView_Click");
            Assert.True(Get<SplitContainer>("FirstSplit").Panel1Collapsed);
        }

        [Fact]
        public void Settings_ReloadsAssignedKeysAndRebuildsAChangedChannel()
        {
            // Inside the settings dialog, F2 is assigned the text REPLAY and Master1AVCard.Change
            // is set before the dialog returns.
            Ui.OnDialog = dialog =>
            {
                Ui.Get<ComboBox>(dialog, "cmbFunctionKey").SelectedItem = "F2";
                Ui.Get<TextBox>(dialog, "txtKeyValue").Text = "REPLAY";
                Ui.Call(dialog, "btnAssign_Click", dialog, EventArgs.Empty);
                Master1AVCard.Change = true;
            };

            Click("btnSetting_Click");
            Key(Keys.F2);
            // F2 is expected to insert the newly assigned text with its spaces.
            Assert.Equal(" REPLAY  ", pad.Text);

            // The next tick is expected to clear the flag and rebuild the channel, which, with no
            // card, warns a fifth time.
            Click("timer1_Tick");
            Assert.False(Master1AVCard.Change);
            Assert.Equal(5, Ui.Shown.Count(text => text == "Please check the Capture Card"));
        }

        [Fact]
        public void Close_AsksThenSavesTheNotesInTheScriptFolder()
        {
            string folder = drive + "ScriptFile/MASTER 1/" + DateTime.Now.ToString("dd-MM-yyyy");
            pad.AppendText("closing notes");
            // The first close is expected to be cancelled, and no script folder is made.
            FormClosingEventArgs no = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Ui.Answer(DialogResult.No);
            Ui.Call(form, "LivePreview_FormClosing", form, no);
            Assert.True(no.Cancel);
            Assert.False(Directory.Exists(folder));

            Ui.Answer(DialogResult.Yes);
            // Disposing the captures ends in Mono's refusal to release the stand-in's graph.
            Record.Exception(() => Ui.Call(form, "LivePreview_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false)));

            // Exactly one script is expected, its name being 14 digits followed by 01.
            string script = Directory.GetFiles(folder).Single();
            Assert.Matches(@"\d{14}01\.txt$", script);
            Assert.Equal("closing notes", File.ReadAllText(script).Trim());
        }
    }
}
