using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace LiveEditor.Tests
{
    /// <summary>
    /// The editing room on a common drive of its own: two MASTER 1 recordings with their scripts, and
    /// a projects folder. Timelines go to a project chosen as New Project does.
    /// </summary>
    public class ClipEditingTests : IDisposable
    {
        const string Script10 = " [ 10:00:05:00 ] Opening [ CLIPNAME : Intro ]\nCrowd at the gate\n[ 10:00:20:12 ] Speech\n[ 10:01:00:00 ]\nApplause\n";
        readonly string root = Path.Combine(Path.GetTempPath(), "clipediting-" + Guid.NewGuid().ToString("N"));
        readonly FrmClipEditing form;

        public ClipEditingTests()
        {
            string scripts = Path.Combine(root, "ScriptFile", "MASTER 1", "15-03-2024");
            Directory.CreateDirectory(scripts);
            Directory.CreateDirectory(Path.Combine(root, "MASTER 1"));
            Directory.CreateDirectory(Path.Combine(root, "PROJECT", "News"));
            Mp4(Path.Combine(root, "MASTER 1", "2024031510000001.mp4"), 95.5);
            Mp4(Path.Combine(root, "MASTER 1", "2024031511000001.mp4"), 62);
            File.WriteAllText(Path.Combine(scripts, "2024031510000001.txt"), Script10);
            File.WriteAllText(Path.Combine(scripts, "2024031511000001.txt"), " [ 11:00:10:00 ] Weather\n[ 11:00:40:00 ]\n");
            // The placeholder images are read beside the program, which is the test host here.
            foreach (string image in new[] { "No-image-icon.png", "Folder Videos.ico" })
                if (!File.Exists(Path.Combine(Application.StartupPath, image)))
                    File.Copy(Path.Combine(Path.GetDirectoryName(typeof(FrmClipEditing).Assembly.Location), image), Path.Combine(Application.StartupPath, image));
            ClassCommonpath.Commonpath = root + "\\";
            form = new FrmClipEditing();
            Ui.Set(form, "NewProject", root + "\\PROJECT\\News\\show.mlt");
            Ui.Answer(DialogResult.OK);
        }

        public void Dispose()
        {
            Ui.Answer(DialogResult.Yes);
            form.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>The smallest MP4 whose length TagLib reads: ftyp, and moov with a movie header.</summary>
        static void Mp4(string path, double seconds)
        {
            byte[] Int(params int[] values) => values.SelectMany(v => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }).ToArray();
            byte[] Box(string type, params byte[][] parts)
            {
                byte[] body = parts.SelectMany(p => p).ToArray();
                return Int(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
            }
            byte[] mvhd = Box("mvhd", Int(0, 0, 0, 1000, (int)(seconds * 1000), 0x10000), new byte[] { 1, 0 }, new byte[10],
                Int(0x10000, 0, 0, 0, 0x10000, 0, 0, 0, 0x40000000), new byte[24], Int(2));
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom"), Int(512), Encoding.ASCII.GetBytes("isommp41")).Concat(Box("moov", mvhd)).ToArray());
        }

        /// <summary>Clicks down a tree from its root node, as the user opens folders, and returns the last node.</summary>
        TreeNode Select(string tree, params string[] names)
        {
            TreeView view = Ui.Get<TreeView>(form, tree);
            TreeNode node = view.Nodes[0];
            foreach (string name in names.Concat(new string[] { null }))
            {
                view.SelectedNode = node;
                Ui.Call(form, tree + "_AfterSelect", view, new TreeViewEventArgs(node));
                if (name == null)
                    return node;
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            return null;
        }

        void DoubleClick(string tree, TreeNode node)
        {
            Ui.Call(form, tree + "_NodeMouseDoubleClick", Ui.Get<TreeView>(form, tree), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>A clip of the MASTER 1 recording of its hour, as the logging window stores it.</summary>
        static void Clip(string clipId, string start, string end, string name, string notes, string group, string thumbnail)
        {
            using (SqlConnection db = new ComModules().thisConnection)
            {
                db.Open();
                SqlCommand insert = new SqlCommand("INSERT INTO tb_MetaDataEntry (Clip_Id, Source_Name, Entry_Date, Start_Time, Start_DateTime, End_Time, Clip_Name, Clip_MetaData, "
                    + "ThumbnailImage, Thumbnail, FilePath, ClipGroup_Name) VALUES (@Clip_Id, 'MASTER 1', '2024-03-15', @Start, @StartDateTime, @End, @Name, @Notes, @Image, @Clip_Id, @File, @Group)", db);
                foreach (var value in new (string, object)[] { ("@Clip_Id", clipId), ("@Start", start), ("@StartDateTime", "2024-03-15 " + start.Substring(0, 8)), ("@End", end),
                    ("@Name", name), ("@Notes", notes), ("@Image", thumbnail), ("@File", "20240315" + start.Substring(0, 2) + "000001.mp4"), ("@Group", (object)group ?? DBNull.Value) })
                    insert.Parameters.AddWithValue(value.Item1, value.Item2);
                insert.ExecuteNonQuery();
            }
        }

        string Status => Ui.Get<ToolStripStatusLabel>(form, "StatusLabel1").Text;

        DataGridView Grid(string name) => Ui.Get<DataGridView>(form, name);

        /// <summary>The timeline's entries as "producer in-out" and its chains as "id length file".</summary>
        (string[] entries, string[] chains) Timeline()
        {
            XmlDocument mlt = new XmlDocument();
            mlt.Load(Path.Combine(root, "PROJECT", "News", "show.mlt"));
            return (mlt.SelectNodes("/mlt/playlist[@id='playlist0']/entry").Cast<XmlElement>().Select(e => e.GetAttribute("producer") + " " + e.GetAttribute("in") + "-" + e.GetAttribute("out")).ToArray(),
                mlt.SelectNodes("/mlt/chain").Cast<XmlElement>().Select(c => c.GetAttribute("id") + " " + c.SelectSingleNode("property[@name='length']").InnerText + " "
                    + c.SelectSingleNode("property[@name='resource']").InnerText.Split('\\').Last()).ToArray());
        }

        [Fact]
        public void Trees_ListFoldersWithTheRecordingsOrTheProjectsInThem()
        {
            File.WriteAllText(Path.Combine(root, "MASTER 1", "2024031510000001.txt"), "");
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "show.mlt"), "<mlt/>");
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "take.mp4"), "");

            Select("tv_Files");
            Assert.Equal("3 Folder(s)  0 File(s)", Status);
            TreeNode master = Select("tv_Files", "MASTER 1");
            Assert.Equal("0 Folder(s)  2 File(s)", Status);
            Assert.Equal(new[] { "2024031510000001.mp4", "2024031511000001.mp4" }, master.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
            TreeNode news = Select("tv_Story", "PROJECT", "News");
            Assert.Equal("0 Folder(s)  1 File(s)", Status);
            Assert.Equal("show.mlt", news.Nodes.Cast<TreeNode>().Single().Text);
        }

        [Fact]
        public void DoubleClickingAProject_CopiesItToTheEditorAndListsItsClipsWithTheirNotes()
        {
            Directory.CreateDirectory("C:/Encoder"); // the host editor's folder, beside the program under Mono
            string resource = root + "\\MASTER 1\\2024031511000001.mp4";
            string project = "<mlt><chain id=\"chain0\" out=\"00:01:02.00\"><property name=\"length\">00:01:02.00</property><property name=\"resource\">" + resource + "</property></chain>"
                + "<playlist id=\"playlist0\"><property name=\"shotcut:video\">1</property><property name=\"shotcut:name\">V1</property>"
                + "<entry producer=\"chain0\" in=\"00:00:10.000\" out=\"00:00:40.000\"/><entry producer=\"chain0\" in=\"00:00:40.000\" out=\"00:01:02.000\"/></playlist></mlt>";
            File.WriteAllText(Path.Combine(root, "PROJECT", "News", "show.mlt"), project);
            Clip("24", "11:00:10:00", "11:00:40:00", "Weather", "Rain at noon", null, "");

            DoubleClick("tv_Story", Select("tv_Story", "PROJECT", "News", "show.mlt"));

            Assert.Empty(Ui.Shown);
            Assert.Equal(project, File.ReadAllText("C:/Encoder/ShotcutTimeline.mlt"));
            Assert.Equal("Project Name : show.mlt     ", Ui.Get<Label>(form, "lbl_ProjectName").Text);
            Assert.Equal(new[] { "show 00:00:10:00 00:00:40:00 " + resource + " Weather", "show 00:00:40:00 00:01:02:00 " + resource + " " },
                Grid("ProjecGridView").Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", new[] { "PName", "PStartTime", "PEndTime", "PFilePath", "PClipName" }.Select(c => r.Cells[c].Value))));

            // View Script on a project row shows the notes stored for its clip.
            string shown = null;
            Ui.OnDialog = dialog => shown = ((FrmPopup)dialog).txt_Popup.Text;
            Ui.Call(form, "ProjectScript_Click", null, EventArgs.Empty);
            Assert.Equal("Rain at noon", shown);
        }

        [Fact]
        public void SelectingARecording_ListsTheSegmentsOfItsScript()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");

            Assert.Equal(new[] { "15-03-2024 10:00:05:00-10:00:20:12 [ CLIPNAME : Intro ] Crowd at the gate\n 5 20",
                "15-03-2024 10:00:20:12-10:01:00:00 [ CLIPNAME : Intro ]  20 60", "15-03-2024 10:01:00:00-10:59:59:00  Applause\n 60 3599" },
                Grid("DGView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Date"].Value + " " + (r.Cells["Start_Time"].Value + "-" + r.Cells["End_Time"].Value).Replace(" ", "")
                    + " " + r.Cells["Clip_Name"].Value + " " + r.Cells["ClipMetadata"].Value.ToString().Replace(Environment.NewLine, "\n") + " " + r.Cells["Start_Position"].Value + " " + r.Cells["End_Position"].Value));
            Assert.All(Grid("DGView").Rows.Cast<DataGridViewRow>(), r => Assert.IsAssignableFrom<Image>(r.Cells["Thumbnail"].Value));
        }

        [Fact]
        public void SelectingARecording_ShowsItsClipGroups_WhichADoubleClickAdds()
        {
            string thumbnail = root + "\\ThumbNail\\15032024100005.jpg";
            Directory.CreateDirectory(Path.Combine(root, "ThumbNail"));
            File.Copy(Path.Combine(Application.StartupPath, "No-image-icon.png"), Path.Combine(root, "ThumbNail", "15032024100005.jpg"));
            Clip("1503202410", "10:00:05:00", "10:00:20:12", "Gate", "", "Opening", thumbnail);
            Clip("1503202410", "10:00:20:12", "10:01:00:00", "Speech", "", "Opening", thumbnail);

            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            ListView groups = Ui.Get<ListView>(form, "LVClipThumbnail");
            Assert.Equal("Opening 1503202410", string.Join(",", groups.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.Tag)));

            Ui.Answer(DialogResult.Yes);
            IntPtr list = groups.Handle; // a list keeps its selection once it has a window
            groups.Items[0].Selected = true;
            Ui.Call(form, "LVClipThumbnail_DoubleClick", groups, EventArgs.Empty);
            Assert.Equal(new[] { "chain0 00:00:05.000-00:00:20.480", "chain1 00:00:20.480-00:01:00.000" }, Timeline().entries);
        }

        [Fact]
        public void DoubleClickingRecordings_AddsEachWholeToTheTimeline()
        {
            DoubleClick("tv_Files", Select("tv_Files", "MASTER 1", "2024031510000001.mp4"));
            (string[] entries, string[] chains) = Timeline();
            Assert.Equal(new[] { "chain0 00:00:00.000-00:01:35.000" }, entries);
            Assert.Equal(new[] { "chain0 00:01:35.00 2024031510000001.mp4" }, chains);

            // Later recordings are patched into the file.
            DoubleClick("tv_Files", Select("tv_Files", "MASTER 1", "2024031511000001.mp4"));
            (entries, chains) = Timeline();
            Assert.Equal(new[] { "chain0", "chain1" }, entries.Select(e => e.Split(' ')[0]));
            Assert.Equal(new[] { "chain1 00:01:02.00 2024031511000001.mp4", "chain0 00:01:35.00 2024031510000001.mp4" }, chains);
        }

        [Fact]
        public void AddTimeline_SplitsTheRecordingAtTheMarkersOfItsScript()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");

            Ui.Call(form, "FromFileLoad2Timeline_Click", null, EventArgs.Empty);

            (string[] entries, string[] chains) = Timeline();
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

            Assert.Equal(Script10, shown.Replace("\r\n", "\n"));
        }

        [Fact]
        public void TickedRowsAndADoubleClickedRow_GoToTheTimeline()
        {
            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            DataGridView grid = Grid("DGView");
            CheckBox header = Ui.Get<CheckBox>(form, "headerCheckBox");
            header.Checked = true;
            Ui.Call(form, "HeaderCheckBox_Clicked", header, EventArgs.Empty);
            Ui.Call(form, "DGView_CellContentClick", grid, new DataGridViewCellEventArgs(0, 2));
            Assert.Equal(new object[] { true, true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["checkBoxColumn"].Value));

            Ui.Call(form, "Load2Timeline_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "chain0 00:00:05.000-00:00:20.480", "chain1 00:00:20.480-00:01:00.000" }, Timeline().entries);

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

            Ui.Call(form, "FrmClipEditing_Shown", form, EventArgs.Empty);
            Ui.Call(form, "ShotcutTimeline_Resize", form, EventArgs.Empty);
            FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            Ui.Call(form, "FrmClipEditing_FormClosing", form, closing);

            Assert.False(form.TopMost);
            Assert.True(closing.Cancel);
            Assert.Equal(new[] { "Do you want to close this application?." }, Ui.Shown);
        }

        [Fact]
        public void Layout_PanelsFoldAndUnfold_TabsAndRowNumbersPaint()
        {
            form.Show();
            SplitContainer browser = Ui.Get<SplitContainer>(form, "SplitTopFirst"), details = Ui.Get<SplitContainer>(form, "SplitFirstHorizontal");
            Button up = Ui.Get<Button>(form, "btn_UpBrowser"), metaDataUp = Ui.Get<Button>(form, "btn_MetaDataUp");

            Ui.Call(form, "btn_FolderView_Click", null, EventArgs.Empty);
            Assert.True(browser.Panel1Collapsed && up.Visible);
            Ui.Call(form, "btn_UpBrowser_Click", null, EventArgs.Empty);
            Assert.False(browser.Panel1Collapsed || up.Visible);
            Ui.Call(form, "btn_StoryUp_Click", null, EventArgs.Empty);
            Assert.True(details.Panel1Collapsed && !metaDataUp.Visible);
            Ui.Call(form, "btn_StoryUp_Click", null, EventArgs.Empty);
            Ui.Call(form, "btn_MetaDataUp_Click", null, EventArgs.Empty);
            Assert.True(details.Panel2Collapsed && !details.Panel1Collapsed);
            Ui.Call(form, "btn_MetaDataUp_Click", null, EventArgs.Empty);

            Select("tv_Files", "MASTER 1", "2024031510000001.mp4");
            foreach (string tabs in new[] { "tp_Details", "tabControl_Browser" })
                for (int i = 0; i < 2; i++)
                    using (Bitmap bitmap = new Bitmap(100, 30))
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        Ui.Call(form, tabs + "_DrawItem", null, new DrawItemEventArgs(graphics, form.Font, new Rectangle(0, 0, 100, 30), i, DrawItemState.None));
            DataGridView grid = Grid("DGView");
            grid.DrawToBitmap(new Bitmap(grid.Width, grid.Height), new Rectangle(0, 0, grid.Width, grid.Height));
            Assert.Empty(Ui.Shown);
        }
    }
}
