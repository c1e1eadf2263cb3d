/*
 * Builds a temporary common drive for each test instance, holding two MASTER 1 recordings, their
 * hour scripts and a PROJECT/News folder, and then creates the clip editing window on it.
 * ClassCommonpath.Commonpath is set before the form is created, and the form's project is set to
 * show.mlt right after, so timelines land in that file. The helpers click down trees, insert clips
 * into tb_MetaDataEntry and read show.mlt back. Dispose deletes the whole drive once the form is
 * gone.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace LiveEditor.Tests
{
    /// <summary>
    /// The editing room on a common drive of its own: two MASTER 1 recordings with their scripts, and
    /// a projects folder. Timelines go to a project chosen as New Project does.
    /// </summary>
    public abstract class EditingRoom : IDisposable
    {
        /// <summary>
        /// Three markers, one with a clip name and notes. The tests expect three segments from it,
        /// the last ending at the hour's final second.
        /// </summary>
        protected const string Script10 = " [ 10:00:05:00 ] Opening [ CLIPNAME : Intro ]\nCrowd at the gate\n[ 10:00:20:12 ] Speech\n[ 10:01:00:00 ]\nApplause\n";
        /// <summary>
        /// Each instance gets a new folder; Guid format N is 32 hex digits with no dashes.
        /// </summary>
        protected readonly string root = Path.Combine(Path.GetTempPath(), "clipediting-" + Guid.NewGuid().ToString("N"));
        protected readonly FrmClipEditing form;

        protected EditingRoom()
        {
            // Scripts sit under ScriptFile, then the channel, then the day as dd-MM-yyyy, and
            // carry the recording's name with .txt.
            string scripts = Path.Combine(root, "ScriptFile", "MASTER 1", "15-03-2024");
            Directory.CreateDirectory(scripts);
            Directory.CreateDirectory(Path.Combine(root, "MASTER 1"));
            Directory.CreateDirectory(Path.Combine(root, "PROJECT", "News"));
            // The two recordings last 95.5 s and 62 s; the timeline tests read these back as chain
            // lengths.
            Mp4(Path.Combine(root, "MASTER 1", "2024031510000001.mp4"), 95.5);
            Mp4(Path.Combine(root, "MASTER 1", "2024031511000001.mp4"), 62);
            File.WriteAllText(Path.Combine(scripts, "2024031510000001.txt"), Script10);
            File.WriteAllText(Path.Combine(scripts, "2024031511000001.txt"), " [ 11:00:10:00 ] Weather\n[ 11:00:40:00 ]\n");
            // The placeholder images are read beside the program, which is the test host here.
            foreach (string image in new[] { "No-image-icon.png", "Folder Videos.ico" })
                if (!File.Exists(Path.Combine(Application.StartupPath, image)))
                    File.Copy(Path.Combine(Path.GetDirectoryName(typeof(FrmClipEditing).Assembly.Location), image), Path.Combine(Application.StartupPath, image));
            Directory.CreateDirectory("C:/Encoder"); // the host editor's folder, beside the program under Mono
            // The trailing backslash matches the root + "\\" paths the tests build.
            ClassCommonpath.Commonpath = root + "\\";
            form = new FrmClipEditing();
            Ui.Set(form, "NewProject", root + "\\PROJECT\\News\\show.mlt");
            Ui.Answer(DialogResult.OK);
        }

        public void Dispose()
        {
            Ui.Answer(DialogResult.Yes);
            // The form is disposed before its drive is deleted.
            form.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>The smallest MP4 whose length TagLib reads: ftyp, and moov with a movie header.</summary>
        protected static void Mp4(string path, double seconds)
        {
            // Each value becomes four big-endian bytes, so Int(1000) gives 00 00 03 E8.
            byte[] Int(params int[] values) => values.SelectMany(v => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }).ToArray();
            byte[] Box(string type, params byte[][] parts)
            {
                byte[] body = parts.SelectMany(p => p).ToArray();
                // The size field includes the 8-byte header.
                return Int(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
            }
            // This is a version 0 movie header with these fields in order: zero creation and
            // modification times, timescale 1000, duration in ms (95.5 s gives 95500), rate 1.0,
            // volume 1.0, reserved bytes, the identity matrix, predefined zeros and next track id
            // 2. The body is 100 bytes, so the box is 108.
            byte[] mvhd = Box("mvhd", Int(0, 0, 0, 1000, (int)(seconds * 1000), 0x10000), new byte[] { 1, 0 }, new byte[10],
                Int(0x10000, 0, 0, 0, 0x10000, 0, 0, 0, 0x40000000), new byte[24], Int(2));
            // ftyp holds major brand isom, minor version 512 and compatible brands isom and mp41;
            // moov holds only the movie header.
            File.WriteAllBytes(path, Box("ftyp", Encoding.ASCII.GetBytes("isom"), Int(512), Encoding.ASCII.GetBytes("isommp41")).Concat(Box("moov", mvhd)).ToArray());
        }

        /// <summary>Clicks down a tree from its root node, as the user opens folders, and returns the last node.</summary>
        protected TreeNode Select(string tree, params string[] names)
        {
            TreeView view = Ui.Get<TreeView>(form, tree);
            TreeNode node = view.Nodes[0];
            // The trailing null makes the loop also select the last named node, run its
            // AfterSelect, and return it. Each child search runs after its parent's handler.
            foreach (string name in names.Concat(new string[] { null }))
            {
                view.SelectedNode = node;
                Ui.Call(form, tree + "_AfterSelect", view, new TreeViewEventArgs(node));
                if (name == null)
                    return node;
                // Single throws when no child, or more than one child, has that name.
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }
            return null;
        }

        protected void DoubleClick(string tree, TreeNode node)
        {
            // A left double-click, with a click count of 2, at 0,0 on the given node.
            Ui.Call(form, tree + "_NodeMouseDoubleClick", Ui.Get<TreeView>(form, tree), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
        }

        /// <summary>A clip of the MASTER 1 recording of its hour, as the logging window stores it.</summary>
        protected static void Clip(string clipId, string start, string end, string name, string notes, string group, string thumbnail)
        {
            using (SqlConnection db = new ComModules().thisConnection)
            {
                db.Open();
                // Source_Name and Entry_Date are fixed to MASTER 1 and 2024-03-15, and the clip id
                // is also written to Thumbnail.
                SqlCommand insert = new SqlCommand("INSERT INTO tb_MetaDataEntry (Clip_Id, Source_Name, Entry_Date, Start_Time, Start_DateTime, End_Time, Clip_Name, Clip_MetaData, "
                    + "ThumbnailImage, Thumbnail, FilePath, ClipGroup_Name) VALUES (@Clip_Id, 'MASTER 1', '2024-03-15', @Start, @StartDateTime, @End, @Name, @Notes, @Image, @Clip_Id, @File, @Group)", db);
                // Start_DateTime joins the date with the start's hh:mm:ss. FilePath names the
                // recording of the start's hour, so 11:00:10:00 gives 2024031511000001.mp4. A null
                // group is stored as DBNull.
                foreach (var value in new (string, object)[] { ("@Clip_Id", clipId), ("@Start", start), ("@StartDateTime", "2024-03-15 " + start.Substring(0, 8)), ("@End", end),
                    ("@Name", name), ("@Notes", notes), ("@Image", thumbnail), ("@File", "20240315" + start.Substring(0, 2) + "000001.mp4"), ("@Group", (object)group ?? DBNull.Value) })
                    insert.Parameters.AddWithValue(value.Item1, value.Item2);
                insert.ExecuteNonQuery();
            }
        }

        protected string Status => Ui.Get<ToolStripStatusLabel>(form, "StatusLabel1").Text;

        protected DataGridView Grid(string name) => Ui.Get<DataGridView>(form, name);

        /// <summary>The timeline's entries as "producer in-out" and its chains as "id length file".</summary>
        protected (string[] entries, string[] chains) Timeline()
        {
            XmlDocument mlt = new XmlDocument();
            mlt.Load(Path.Combine(root, "PROJECT", "News", "show.mlt"));
            // Entries come only from playlist0, and a chain's file is the text after the last
            // backslash of its resource.
            return (mlt.SelectNodes("/mlt/playlist[@id='playlist0']/entry").Cast<XmlElement>().Select(e => e.GetAttribute("producer") + " " + e.GetAttribute("in") + "-" + e.GetAttribute("out")).ToArray(),
                mlt.SelectNodes("/mlt/chain").Cast<XmlElement>().Select(c => c.GetAttribute("id") + " " + c.SelectSingleNode("property[@name='length']").InnerText + " "
                    + c.SelectSingleNode("property[@name='resource']").InnerText.Split('\\').Last()).ToArray());
        }
    }
}
