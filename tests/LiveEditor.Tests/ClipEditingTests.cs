/*
 * Drives the clip editing window by calling its event handlers by name, on the temporary drive
 * that EditingRoom builds for each test. Trees are walked with Select and DoubleClick, and grids
 * and the list view are read back cell by cell. Timeline changes are checked by parsing show.mlt
 * with Timeline. Clips are put in the database with Clip before the recording is selected, so that
 * grouping and naming can find them. Popup texts are read from the FrmPopup given to Ui.OnDialog,
 * which is set before the handler that opens the popup is called.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace LiveEditor.Tests
{
    /// <summary>The editing room's trees, timelines and popups.</summary>
    public class ClipEditingTests : EditingRoom
    {
        [Fact]
        public void Trees_ListFoldersWithTheRecordingsOrTheProjectsInThem()
        {
            // A .txt beside the recordings must not be listed: MASTER 1 is expected to show only
            // its two .mp4 files.
            File.WriteAllText(Path.Combine(root, "MASTER 1", "2024031510000001.txt"), "");
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "show.mlt"), "<mlt/>");
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "take.mp4"), "");

            Select("tv_Files");
            // At the root, ScriptFile, MASTER 1 and PROJECT make up the three folders; no
            // ThumbNail folder exists yet.
            Assert.Equal("3 Folder(s)  0 File(s)", Status);
            TreeNode master = Select("tv_Files", "MASTER 1");
            Assert.Equal("0 Folder(s)  2 File(s)", Status);
            // The names are sorted before comparing, so the tree's own order does not matter.
            Assert.Equal(new[] { "2024031510000001.mp4", "2024031511000001.mp4" }, master.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
            // take.mp4 sits beside show.mlt, yet the project tree is expected to count and list
            // only the .mlt file.
            TreeNode news = Select("tv_Story", "PROJECT", "News");
            Assert.Equal("0 Folder(s)  1 File(s)", Status);
            Assert.Equal("show.mlt", news.Nodes.Cast<TreeNode>().Single().Text);
        }

        [Fact]
        public void DoubleClickingAProject_CopiesItToTheEditorAndListsItsClipsWithTheirNotes()
        {
            // The path uses backslashes; Timeline takes the file name after the last backslash.
            string resource = root + "\\MASTER 1\\2024031511000001.mp4";
            // One chain, the 62 s recording, cut by two playlist entries: 10 s to 40 s and 40 s to
            // 62 s.
            string project = "<mlt><chain id=\"chain0\" out=\"00:01:02.00\"><property name=\"length\">00:01:02.00</property><property name=\"resource\">" + resource + "</property></chain>"
                + "<playlist id=\"playlist0\"><property name=\"shotcut:video\">1</property><property name=\"shotcut:name\">V1</property>"
                + "<entry producer=\"chain0\" in=\"00:00:10.000\" out=\"00:00:40.000\"/><entry producer=\"chain0\" in=\"00:00:40.000\" out=\"00:01:02.000\"/></playlist></mlt>";
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "show.mlt"), project);
            // Hour 11 of the recording plus the first entry's 10 s gives 11:00:10:00, so this clip
            // matches only the first project row.
            Clip("24", "11:00:10:00", "11:00:40:00", "Weather", "Rain at noon", null, "");

            DoubleClick("tv_Story", Select("tv_Story", "PROJECT", "News", "show.mlt"));

            Assert.Empty(Ui.Shown);
            // The project is expected to be copied unchanged to the host editor's timeline file.
            Assert.Equal(project, File.ReadAllText("C:/Encoder/ShotcutTimeline.mlt"));
            Assert.Equal("Project Name : show.mlt     ", Ui.Get<Label>(form, "lbl_ProjectName").Text);
            // Entry times are expected in frame form, so 00:00:10.000 becomes 00:00:10:00. No clip
            // starts at 11:00:40:00, so the second row's name is empty.
            Assert.Equal(new[] { "show 00:00:10:00 00:00:40:00 " + resource + " Weather", "show 00:00:40:00 00:01:02:00 " + resource + " " },
                Grid("ProjecGridView").Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", new[] { "PName", "PStartTime", "PEndTime", "PFilePath", "PClipName" }.Select(c => r.Cells[c].Value))));

            // View Script on a project row shows the notes stored for its clip.
            string shown = null;
            Ui.OnDialog = dialog => shown = ((FrmPopup)dialog).txt_Popup.Text;
            // The notes shown are those stored with Clip above, which appear nowhere in the
            // project file.
            Ui.Call(form, "ProjectScript_Click", null, EventArgs.Empty);
            Assert.Equal("Rain at noon", shown);
        }

        [Fact]
        public void SelectingARecording_ListsTheSegmentsOfItsScript()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");

            // Script10's three markers give three segments: 10:00:05:00 to 10:00:20:12, then to
            // 10:01:00:00, and the last one runs to 10:59:59:00. Positions are whole seconds into
            // the hour, so 20:12 gives 20 and 59:59 gives 3599. The first segment's clip name is
            // expected on the second segment too, and text on a marker line is not part of the
            // notes.
            Assert.Equal(new[] { "15-03-2024 10:00:05:00-10:00:20:12 [ CLIPNAME : Intro ] Crowd at the gate\n 5 20",
                "15-03-2024 10:00:20:12-10:01:00:00 [ CLIPNAME : Intro ]  20 60", "15-03-2024 10:01:00:00-10:59:59:00  Applause\n 60 3599" },
                Grid("DGView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Date"].Value + " " + (r.Cells["Start_Time"].Value + "-" + r.Cells["End_Time"].Value).Replace(" ", "")
                    + " " + r.Cells["Clip_Name"].Value + " " + r.Cells["ClipMetadata"].Value.ToString().Replace(Environment.NewLine, "\n") + " " + r.Cells["Start_Position"].Value + " " + r.Cells["End_Position"].Value));
            // No ThumbNail files exist, yet every row is expected to hold an Image.
            Assert.All(Grid("DGView").Rows.Cast<DataGridViewRow>(), r => Assert.IsAssignableFrom<Image>(r.Cells["Thumbnail"].Value));
        }

        [Fact]
        public void SelectingARecording_ShowsItsClipGroups_WhichADoubleClickAdds()
        {
            // The thumbnail is a copy of the placeholder image, saved under the path that both
            // clips store.
            string thumbnail = root + "\\ThumbNail\\15032024100005.jpg";
            Directory.CreateDirectory(Path.Combine(root, "ThumbNail"));
            File.Copy(Path.Combine(Application.StartupPath, "No-image-icon.png"), Path.Combine(root, "ThumbNail", "15032024100005.jpg"));
            // Both clips share one id and one group and sit at the first two script markers. The
            // list is expected to show one item per group, with the clip id in its Tag.
            Clip("1503202410", "10:00:05:00", "10:00:20:12", "Gate", "", "Opening", thumbnail);
            Clip("1503202410", "10:00:20:12", "10:01:00:00", "Speech", "", "Opening", thumbnail);

            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            ListView groups = Ui.Get<ListView>(form, "LVClipThumbnail");
            Assert.Equal("Opening 1503202410", string.Join(",", groups.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.Tag)));

            Ui.Answer(DialogResult.Yes);
            IntPtr list = groups.Handle; // a list keeps its selection once it has a window
            groups.Items[0].Selected = true;
            Ui.Call(form, "LVClipThumbnail_DoubleClick", groups, EventArgs.Empty);
            // Both clips are added. 10:00:20:12 becomes 00:00:20.480 because 12 frames count as
            // 480 ms, 40 ms each.
            Assert.Equal(new[] { "chain0 00:00:05.000-00:00:20.480", "chain1 00:00:20.480-00:01:00.000" }, Timeline().entries);
        }

        [Fact]
        public void DoubleClickingRecordings_AddsEachWholeToTheTimeline()
        {
            // The whole recording becomes one entry starting from zero, and its chain length comes
            // from the 95.5 s header that Mp4 wrote.
            DoubleClick("tv_Files", Select("tv_Files", "MASTER 1", "2024031510000001.mp4"));
            (string[] entries, string[] chains) = Timeline();
            Assert.Equal(new[] { "chain0 00:00:00.000-00:01:35.480" }, entries);
            Assert.Equal(new[] { "chain0 00:01:35.00 2024031510000001.mp4" }, chains);

            // Later recordings are patched into the file.
            DoubleClick("tv_Files", Select("tv_Files", "MASTER 1", "2024031511000001.mp4"));
            (entries, chains) = Timeline();
            // The playlist keeps the order of adding, chain0 then chain1, while the new chain
            // element is expected ahead of chain0 in the file.
            Assert.Equal(new[] { "chain0", "chain1" }, entries.Select(e => e.Split(' ')[0]));
            Assert.Equal(new[] { "chain1 00:01:02.00 2024031511000001.mp4", "chain0 00:01:35.00 2024031510000001.mp4" }, chains);
        }

        [Fact]
        public void AddTimeline_SplitsTheRecordingAtTheMarkersOfItsScript()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");

            Ui.Call(form, "FromFileLoad2Timeline_Click", null, EventArgs.Empty);

            (string[] entries, string[] chains) = Timeline();
            // Each script segment gets its own entry and its own chain on the same file. Times
            // count from the start of the hour, so 10:59:59:00 becomes 00:59:59.000.
            Assert.Equal(new[] { "chain0 00:00:05.000-00:00:20.480", "chain1 00:00:20.480-00:01:00.000", "chain2 00:01:00.000-00:59:59.000" }, entries);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => "chain" + i + " 00:01:35.00 2024031510000001.mp4"), chains);
        }

        [Fact]
        public void ViewScript_ShowsTheRecordingsScript()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            string shown = null;
            Ui.OnDialog = dialog => shown = ((FrmPopup)dialog).txt_Popup.Text;

            Ui.Call(form, "LoadFileScript_Click", null, EventArgs.Empty);

            // Line endings are reduced to line feeds before comparing with the script as written.
            Assert.Equal(Script10, shown.Replace("\r\n", "\n"));
        }

        [Fact]
        public void TickedRowsAndADoubleClickedRow_GoToTheTimeline()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            DataGridView grid = Grid("DGView");
            CheckBox header = Ui.Get<CheckBox>(form, "headerCheckBox");
            header.Checked = true;
            // The header box is ticked first, and then the handler that passes its state to the
            // rows is called.
            Ui.Call(form, "HeaderCheckBox_Clicked", header, EventArgs.Empty);
            // A content click on column 0 of the third row is expected to untick that row alone.
            Ui.Call(form, "DGView_CellContentClick", grid, new DataGridViewCellEventArgs(0, 2));
            Assert.Equal(new object[] { true, true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["checkBoxColumn"].Value));

            // Only the two ticked segments are expected to reach the timeline.
            Ui.Call(form, "Load2Timeline_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "chain0 00:00:05.000-00:00:20.480", "chain1 00:00:20.480-00:01:00.000" }, Timeline().entries);
            Assert.Contains("in=\"00:00:00.000\" out=\"00:00:55.080\"", File.ReadAllText(Path.Combine(root, "PROJECT", "News", "show.mlt"))); // 15 s 1 f + 40 s 1 f

            // The double-click takes the row of the current cell, here the unticked third row, and
            // appends it last.
            grid.CurrentCell = grid.Rows[2].Cells["Date"];
            Ui.Call(form, "DGView_DoubleClick", grid, EventArgs.Empty);
            Assert.Equal("chain2 00:01:00.000-00:59:59.000", Timeline().entries.Last());
        }

        [Fact]
        public void ViewScriptOfARow_ShowsItsNotes()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            string shown = null;
            Ui.OnDialog = dialog => shown = ((FrmPopup)dialog).txt_Popup.Text;
            Ui.Set(form, "RowSelect", 2);

            Ui.Call(form, "ViewScript_Click", null, EventArgs.Empty);

            Assert.Equal("Applause" + Environment.NewLine, shown.Replace("\r\n", Environment.NewLine));
        }

        [Fact]
        public void DockedEditor_StartsAndClosesWithoutTheHostEditor()
        {
            Ui.Answer(DialogResult.No);

            // Shown, Resize and FormClosing are each called once, with the form as the sender and
            // no host editor running.
            Ui.Call(form, "FrmClipEditing_Shown", form, EventArgs.Empty);
            Ui.Call(form, "ShotcutTimeline_Resize", form, EventArgs.Empty);
            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Ui.Call(form, "FrmClipEditing_FormClosing", form, closing);

            // The form is expected to lose TopMost, the close to be cancelled, and the close
            // question to be the only message.
            Assert.False(form.TopMost);
            Assert.True(closing.Cancel);
            Assert.Equal(new[] { "Do you want to close this application?." }, Ui.Shown);
        }

        [Fact]
        public void Layout_PanelsFoldAndUnfold_TabsAndRowNumbersPaint()
        {
            // The form is shown so that Visible can read true for the buttons, because a WinForms
            // control reports Visible only while its form is shown.
            form.Show();
            SplitContainer browser = Ui.Get<SplitContainer>(form, "SplitTopFirst"), details = Ui.Get<SplitContainer>(form, "SplitFirstHorizontal");
            Button up = Ui.Get<Button>(form, "btn_UpBrowser"), metaDataUp = Ui.Get<Button>(form, "btn_MetaDataUp");

            // Each button toggles its panel, so the calls come in pairs that restore the layout.
            // Folder view folds the browser and shows the up button, and up unfolds it and hides
            // again.
            Ui.Call(form, "btn_FolderView_Click", null, EventArgs.Empty);
            Assert.True(browser.Panel1Collapsed && up.Visible);
            Ui.Call(form, "btn_UpBrowser_Click", null, EventArgs.Empty);
            Assert.False(browser.Panel1Collapsed || up.Visible);
            // Story up folds the details' first panel and hides the metadata up button. Its second
            // call undoes that before metadata up folds the second panel.
            Ui.Call(form, "btn_StoryUp_Click", null, EventArgs.Empty);
            Assert.True(details.Panel1Collapsed && !metaDataUp.Visible);
            Ui.Call(form, "btn_StoryUp_Click", null, EventArgs.Empty);
            Ui.Call(form, "btn_MetaDataUp_Click", null, EventArgs.Empty);
            Assert.True(details.Panel2Collapsed && !details.Panel1Collapsed);
            Ui.Call(form, "btn_MetaDataUp_Click", null, EventArgs.Empty);

            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            // Tabs 0 and 1 of each tab control are painted into a 100 by 30 bitmap; the only check
            // is that nothing shows a message.
            foreach (string tabs in new[] { "tp_Details", "tabControl_Browser" })
                for (int i = 0; i < 2; i++)
                    using (Bitmap bitmap = new Bitmap(100, 30))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        Ui.Call(form, tabs + "_DrawItem", null, new DrawItemEventArgs(graphics, form.Font, new Rectangle(0, 0, 100, 30), i, DrawItemState.None));
            DataGridView grid = Grid("DGView");
            // Drawing the filled grid to a bitmap runs its row painting, row numbers included.
            grid.DrawToBitmap(new Bitmap(grid.Width, grid.Height), new Rectangle(0, 0, grid.Width, grid.Height));
            Assert.Empty(Ui.Shown);
        }
    }
}
