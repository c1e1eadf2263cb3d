/*
 * Lets a user browse recording folders in two tree views, load one hour-long .mp4 recording's
 * clips into the DGView grid and a thumbnail list, and build an MLT XML timeline from chosen
 * clips. Selecting a tree node refills it with its subfolders and matching files and reports the
 * counts. Picking an .mp4 under a MASTER or ISO folder stores its path in
 * TreeSelectFile.FilePathName, which the loaders read. PopulateGDViewFile turns a per-channel
 * script text file into PlayList items in File_Object and grid rows, while PopulateGDView and
 * PopulateListView query tb_MetaDataEntry over the shared PublicModule.thisConnection.
 * Double-clicking a grid row appends a clip to Shotcut_Object, advances global_StPosition and
 * rewrites the whole timeline file through Write2ShotcutTimeLine, and ReadMltItems parses such a
 * file back into PlayList items. The loaders split the file name at fixed offsets: characters 0 to
 * 9 are yyyyMMddHH, and the two characters before the extension are a channel code.
 */
using DirectShowLib;
using MediaFoundation;
using MediaFoundation.Alt;
using MediaFoundation.EVR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Timers;

using System.Management;

using System.Globalization;
namespace LiveEditor
{
    public partial class FrmClipEditing : Form
    {
        /// <summary>
        /// Refreshes a story-tree node with its subfolders and .mlt project files when it is
        /// selected. The folder pass clears the node's children before adding folders, and the file
        /// pass only appends, so this order keeps both; if they were swapped, the folder pass would
        /// erase the listed projects.
        /// </summary>
        private void tv_Story_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            AddDirectoriesStory(e.Node);
            tv_Story.SelectedNode.Expand();
            AddFilesStory(e.Node, e.Node.FullPath.ToString());
            tv_Story.SelectedNode.Expand();
            // iDirectories and iFiles are fields reset by the two calls above, so the label shows
            // this node's counts; a folder that cannot be read reports 0 for that pass.
            StatusLabel1.Text = iDirectories.ToString() + " Folder(s)  " + iFiles.ToString() + " File(s)";
            if (e.Node.Nodes.Count == 0 && e.Node.Level != 0)
            {
            }
        }

        /// <summary>
        /// Loads a .mlt project when it is double-clicked in the story tree. A node fewer than two
        /// levels deep has no grandparent, so Parent.Parent throws, as does Substring on a name
        /// under four characters; the empty catch then ends the handler without loading anything.
        /// </summary>
        private void tv_Story_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // First route: the file's grandparent folder is named PROJECT, in any letter case.
                if (tv_Story.SelectedNode.Parent.Parent.Text.ToUpper() == "PROJECT")
                {
                    // Compares the last four characters of the node text, upper-cased, so .mlt and
                    // .MLT both match.
                    if (e.Node.Text.Substring(e.Node.Text.Length - 4, 4).ToUpper() == ".MLT")
                    {
                        // The tree path serves as the file path because the root nodes hold folder
                        // paths, which AddDirectoriesFilesBrowes also relies on; the return skips
                        // the second route.
                        ProjectFileName = e.Node.FullPath.ToString();
                        LoadShotcutProjectFromTreeView(e.Node.FullPath.ToString());
                        return;
                    }
                }
                DateTime tryDateTime;
                // Second route: the grandparent folder text is parsed as dd-MM-yyyy, and the
                // parsed value, formatted back, is handed to IsValidDateTreeNode before the same
                // .mlt check and load.
                DateTime.TryParseExact(tv_Story.SelectedNode.Parent.Parent.Text, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out tryDateTime);
                if (IsValidDateTreeNode(tryDateTime.ToString("dd-MM-yyyy")))
                {
                    if (e.Node.Text.Substring(e.Node.Text.Length - 4, 4).ToUpper() == ".MLT")
                    {
                        ProjectFileName = e.Node.FullPath.ToString();
                        LoadShotcutProjectFromTreeView(e.Node.FullPath.ToString());
                        return;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes a files-tree node the way tv_Story_AfterSelect does, but with .mp4 files
        /// instead of projects, and loads a recording when the selection is a leaf file. The same
        /// folder-then-file order keeps both kinds of child node.
        /// </summary>
        private void tv_Files_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            AddDirectoriesFilesBrowes(e.Node);
            tv_Files.SelectedNode.Expand();
            AddFilesBrowes(e.Node, e.Node.FullPath.ToString());
            tv_Files.SelectedNode.Expand();
            StatusLabel1.Text = iDirectories.ToString() + " Folder(s)  " + iFiles.ToString() + " File(s)";
            // Only a leaf below the root qualifies, and its parent must be one of the four channel
            // folders that PopulateGDViewFile also maps from channel codes.
            if (e.Node.Nodes.Count == 0 && e.Node.Level != 0) {
                if ((tv_Files.SelectedNode.Parent.Text == "MASTER 1" || tv_Files.SelectedNode.Parent.Text == "MASTER 2" || tv_Files.SelectedNode.Parent.Text == "ISO 1" || tv_Files.SelectedNode.Parent.Text == "ISO 2")) {
                    string datNodePath = e.Node.FullPath.ToString();
                    if (e.Node.Text.Substring(e.Node.Text.Length - 4, 4).ToUpper() == ".MP4") {
                        // The first eight characters of the file name must parse as a yyyyMMdd
                        // date, because the later offset-based parsing depends on that layout.
                        if (IsValidDateTimeTest(datNodePath.Substring(datNodePath.LastIndexOf("\\") + 1, 8))) {
                            Cursor.Current = Cursors.WaitCursor;
                            // The grid is unbound before Rows.Clear because Windows Forms refuses
                            // to clear the rows of a data-bound grid, and PopulateGDViewFile adds
                            // its rows by hand.
                            DGView.DataSource = null;
                            // This shared selection is read by PopulateGDViewFile,
                            // PopulateListView and GridViewSelect.
                            TreeSelectFile.FilePathName = e.Node.FullPath.ToString();
                            headerCheckBox.Checked = false;
                            DGView.Rows.Clear();
                            // The grid is filled from the script file first, then the list view
                            // from the database; both read the same selected path.
                            PopulateGDViewFile();
                            PopulateListView();
                            tp_Details.SelectedTab = tp_Details.TabPages["tp_MetaDetails"];
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The story tree's folders under the node, listed as in the files tree.
        /// </summary>
        private void AddDirectoriesStory(TreeNode tnSubNode)
        {
            AddDirectoriesFilesBrowes(tnSubNode);
        }

        /// <summary>
        /// Appends the node's projects (.mlt); iFiles counts them.
        /// </summary>
        private void AddFilesStory(TreeNode tnSubNode, string strPath)
        {
            AddFilesOfType(tnSubNode, strPath, ".MLT");
        }

        /// <summary>
        /// The tree's folders under the node; iDirectories counts them.
        /// </summary>
        private void AddDirectoriesFilesBrowes(TreeNode tnSubNode)
        {
            // BeginUpdate and EndUpdate suppress repainting while the children change; EndUpdate
            // sits outside the try, so it still runs after a caught failure.
            tnSubNode.TreeView.BeginUpdate();
            // The count is reset before listing, so a failed listing leaves it at 0 rather than at
            // a previous node's value.
            iDirectories = 0;
            try
            {
                // The listing runs before Clear, so when the folder is missing or unreadable the
                // exception skips the clear and the node keeps its earlier children.
                DirectoryInfo[] diArray = new DirectoryInfo(tnSubNode.FullPath + "\\").GetDirectories();
                tnSubNode.Nodes.Clear();
                foreach (DirectoryInfo dir in diArray)
                {
                    iDirectories++;
                    tnSubNode.Nodes.Add(dir.Name);
                }
            }
            catch { }
            tnSubNode.TreeView.EndUpdate();
        }

        /// <summary>
        /// Appends the node's recordings (.mp4); iFiles counts them.
        /// </summary>
        private void AddFilesBrowes(TreeNode tnSubNode, string strPath)
        {
            AddFilesOfType(tnSubNode, strPath, ".MP4");
        }

        /// <summary>
        /// Appends one node for each file directly in the folder whose upper-cased extension equals
        /// extension, so extension must be passed in upper case with its dot. Children are not
        /// cleared here; callers run the folder pass first. If the folder cannot be listed, no
        /// nodes are added and iFiles stays 0.
        /// </summary>
        private void AddFilesOfType(TreeNode tnSubNode, string strPath, string extension)
        {
            iFiles = 0;
            try
            {
                foreach (FileInfo file in new DirectoryInfo(strPath + "\\").GetFiles())
                {
                    if (file.Extension.ToUpper() == extension)
                    {
                        iFiles++;
                        tnSubNode.Nodes.Add(file.Name);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the same checks as tv_Files_AfterSelect, but a double-click hands the recording
        /// to FirstLoadFilesBrowser and shows the project details tab instead of refilling the
        /// grid.
        /// </summary>
        private void tv_Files_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Nodes.Count == 0 && e.Node.Level != 0) {
                if ((tv_Files.SelectedNode.Parent.Text == "MASTER 1" || tv_Files.SelectedNode.Parent.Text == "MASTER 2" || tv_Files.SelectedNode.Parent.Text == "ISO 1" || tv_Files.SelectedNode.Parent.Text == "ISO 2")) {
                    string datNodePath = e.Node.FullPath.ToString();
                    if (e.Node.Text.Substring(e.Node.Text.Length - 4, 4).ToUpper() == ".MP4") {
                        if (IsValidDateTimeTest(datNodePath.Substring(datNodePath.LastIndexOf("\\") + 1, 8))) {
                            Cursor.Current = Cursors.WaitCursor;
                            TreeSelectFile.FilePathName = e.Node.FullPath.ToString();
                            FirstLoadFilesBrowser();
                            tp_Details.SelectedTab = tp_Details.TabPages["tp_ProjectDetails"];
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills DGView by binding it to the tb_MetaDataEntry rows stored for the selected
        /// recording's date, hour and source folder, then loads each row's thumbnail.
        /// </summary>
        private void PopulateGDView()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int intRecLoad = 0;
                // Characters 0 to 9 of the file name are yyyyMMddHH, and the pieces are sliced at
                // offsets 0, 4, 6 and 8.
                string DateTimeFile = TreeSelectFile.FilePathName.Substring(TreeSelectFile.FilePathName.LastIndexOf("\\") + 1, 10);
                string day = DateTimeFile.Substring(6, 2);
                string month = DateTimeFile.Substring(4, 2);
                string year = DateTimeFile.Substring(0, 4);
                string hour = DateTimeFile.Substring(8, 2);
                // The SQL date parameter is built as yyyy-MM-dd.
                string EntryDate = year + "-" + month + "-" + day;
                // The source is the parent folder's name, which is one of the channel folders the
                // tree handlers accept.
                string sourceName = tv_Files.SelectedNode.Parent.Text;

                // Rows match on date, on the hour of Start_DateTime and on source, and only where
                // Delete_Status is 1; CONVERT style 108 returns Start_DateTime and End_DateTime as
                // hh:mi:ss text.
                string selStr = "Select Entry_Date,Start_Time,End_Time,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Start_Position,End_Position,Clip_Id,Row_Id,RIGHT(CONVERT(VARCHAR,Start_DateTime,108),8) as Start_DateTime,RIGHT(CONVERT(VARCHAR,End_DateTime,108),8) as End_DateTime,Org_Start,Org_End,LoginUser from tb_MetaDataEntry where Entry_Date=@EntryDate and DATEPART(hour,CONVERT(TIME,Start_DateTime)) = @Hour and Source_Name= @SourceName  and Delete_Status=1";

                // The connection is shared by the form's queries. If Open throws, for instance
                // because the connection is already open, the outer catch closes it.
                PublicModule.thisConnection.Open();
                SqlCommand cmdSel = new SqlCommand(selStr, PublicModule.thisConnection);
                cmdSel.Parameters.AddWithValue("@EntryDate", EntryDate);
                cmdSel.Parameters.AddWithValue("@Hour", hour);
                cmdSel.Parameters.AddWithValue("@SourceName", sourceName);
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmdSel))
                {
                    using (DataTable datatable = new DataTable())
                    {
                        adapter.Fill(datatable);
                        DGView.DataSource = datatable;
                        intRecLoad = datatable.Rows.Count;
                    }
                }

                // Each row's thumbnail is loaded from the path in its ImagePath cell and scaled by
                // resizeImage to fit 50 by 50; a missing file falls back to No-image-icon.png
                // beside the executable. The streams can close at once because resizeImage draws
                // into a new bitmap.
                for (int i = 0; i < DGView.Rows.Count; ++i)
                {
                    if (File.Exists(DGView.Rows[i].Cells["ImagePath"].Value.ToString()))
                    {
                        using (Stream stream = File.OpenRead(DGView.Rows[i].Cells["ImagePath"].Value.ToString()))
                        using (Image image = Image.FromStream(stream))
                            DGView.Rows[i].Cells["Thumbnail"].Value = resizeImage(image, new Size(50, 50));
                    }
                    else
                    {
                        using (Stream stream0 = File.OpenRead(System.Windows.Forms.Application.StartupPath + "\\No-image-icon.png"))
                        using (Image image0 = Image.FromStream(stream0))
                            DGView.Rows[i].Cells["Thumbnail"].Value = resizeImage(image0, new Size(50, 50));
                    }
                }

                // Create mp2 Light Media File
                if (intRecLoad > 0 && TreeSelectFile.FilePathName.Substring(TreeSelectFile.FilePathName.LastIndexOf("\\") + 1, 10) == DateTime.Now.ToString("yyyyMMddHH"))
                {
                    try
                    {
                        File.Copy(TreeSelectFile.FilePathName, TreeSelectFile.FilePathName.Substring(0, TreeSelectFile.FilePathName.Length - 4) + ".mpg", true);
                    }
                    catch {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch
            {
                // The catch closes the connection and the close below runs again; closing an
                // already closed SqlConnection does not throw, so both paths end with the
                // connection closed.
                Cursor.Current = Cursors.Default;
                PublicModule.thisConnection.Close();
            }
            PublicModule.thisConnection.Close();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows one large icon for each clip group stored for the selected recording's date, hour
        /// and source folder. Each item's Tag holds its Clip_Id, and its image comes from the
        /// group's thumbnail file.
        /// </summary>
        private void PopulateListView()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                LVClipThumbnail.Items.Clear();
                LVClipThumbnail.BeginUpdate();
                // A new 85 by 85, 32-bit ImageList is built on each call and replaces the old one.
                System.Windows.Forms.ImageList imageList1 = new System.Windows.Forms.ImageList();
                LVClipThumbnail.View = View.LargeIcon;
                imageList1.ImageSize = new Size(85, 85);
                imageList1.ColorDepth = ColorDepth.Depth32Bit;

                string DateTimeFile = TreeSelectFile.FilePathName.Substring(TreeSelectFile.FilePathName.LastIndexOf("\\") + 1, 10);
                string day = DateTimeFile.Substring(6, 2);
                string month = DateTimeFile.Substring(4, 2);
                string year = DateTimeFile.Substring(0, 4);
                string hour = DateTimeFile.Substring(8, 2);
                string EntryDate = year + "-" + month + "-" + day;
                string sourceName = tv_Files.SelectedNode.Parent.Text;
                
                // GROUP BY Clip_Id gives one row per clip, and MAX picks a single thumbnail and
                // group name from that clip's rows; rows without a group name are left out.
                string selStr = "Select distinct Clip_Id,max(Thumbnail) as Thumbnail,max(ThumbnailImage) as ThumbnailImage,max(ClipGroup_Name) as ClipGroup_Name " +
                                "from tb_MetaDataEntry " +
                                "where Entry_Date=@EntryDate and DATEPART(hour,CONVERT(TIME,Start_DateTime)) = @Hour and " +
                                "ClipGroup_Name IS NOT NULL and Source_Name= @SourceName and Delete_Status=1 group by Clip_Id";

                PublicModule.thisConnection.Open();
                SqlCommand cmdSel = new SqlCommand(selStr, PublicModule.thisConnection);
                cmdSel.Parameters.AddWithValue("@EntryDate", EntryDate);
                cmdSel.Parameters.AddWithValue("@Hour", hour);
                cmdSel.Parameters.AddWithValue("@SourceName", sourceName);
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmdSel))
                {
                    using (DataTable datatable = new DataTable())
                    {
                        adapter.Fill(datatable);

                        // A missing thumbnail file makes File.OpenRead throw. The catch then ends
                        // the loop, keeping the items added so far and closing the connection.
                        for (int i = 0; i < datatable.Rows.Count; i++)
                        {
                            DataRow row = datatable.Rows[i];
                            //First set list view item to ClipGroup_Name
                            // The list keeps a copy, so the file and its image are released.
                            using (Stream stream = File.OpenRead(row["ThumbnailImage"].ToString()))
                            using (Image image = Image.FromStream(stream))
                                imageList1.Images.Add("Key" + row["Thumbnail"].ToString(), new Bitmap(image));
                            LVClipThumbnail.LargeImageList = imageList1;
                            ListViewItem lvItem = LVClipThumbnail.Items.Add(row["ClipGroup_Name"].ToString());
                            lvItem.Tag = row["Clip_Id"].ToString();
                            // The key ties the item to its image: an image stored under "Key" plus
                            // the Thumbnail value is shown by each item given that same ImageKey.
                            lvItem.ImageKey = "Key" + row["Thumbnail"].ToString();
                        }
                    }
                }

                PublicModule.thisConnection.Close();
                LVClipThumbnail.EndUpdate();
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                PublicModule.thisConnection.Close();
                LVClipThumbnail.EndUpdate();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Builds the clip rows for the selected recording from its script text file rather than
        /// from the database. Marker lines holding "[ " and the hour split the script into
        /// consecutive clips, and the text between markers becomes each clip's notes. Each clip
        /// becomes a PlayList in File_Object and a grid row. If no script file exists, File_Object
        /// and the grid stay as they were and ShotcutFileName is not set.
        /// </summary>
        private void PopulateGDViewFile()
        {
            Cursor.Current = Cursors.WaitCursor;
            int intRecLoad;
            string seqStart = "";
            string seqStop = "";
            string fxLine = "";
            string tagLine = "";
            int sequNo = 0;

            string DateTimeFile = TreeSelectFile.FilePathName.Substring(TreeSelectFile.FilePathName.LastIndexOf("\\") + 1, 10);
            string day = DateTimeFile.Substring(6, 2);
            string month = DateTimeFile.Substring(4, 2);
            string year = DateTimeFile.Substring(0, 4);
            string hour = DateTimeFile.Substring(8, 2);
            // The grid's Date column shows dd-MM-yyyy, unlike the yyyy-MM-dd used in the SQL
            // queries.
            string EntryDate = day + "-" + month + "-" + year;

            // The path and name come from the tree's selected node, which tv_Files_AfterSelect has
            // just stored in TreeSelectFile.FilePathName as well.
            string flnPath = tv_Files.SelectedNode.FullPath;
            string fileName = tv_Files.SelectedNode.Text;
            // The two characters before the four-character extension are the channel code; a name
            // ending in 03.mp4 gives 03.
            string ServerChn = fileName.Substring(fileName.Length - 6, 2);

            // A marker line contains "[ " followed by the recording's hour, taken from characters
            // 8 and 9 of the name; clip names follow "[ CLIPNAME".
            string ssHour = "[ " + fileName.Substring(8, 2);
            string Hourss =  fileName.Substring(8, 2);
            string Clipname = "[ CLIPNAME";
            string channelFolder = "";
            // Channel codes map to folders: 01 is MASTER 1, 02 is ISO 1, 03 is MASTER 2 and 04 is
            // ISO 2. Any other code leaves channelFolder empty, so the script path points at the
            // ScriptFile root.
            if (ServerChn == "01")
                channelFolder = "MASTER 1";
            if (ServerChn == "02")
                channelFolder = "ISO 1";
            if (ServerChn == "03")
                channelFolder = "MASTER 2";
            if (ServerChn == "04")
                channelFolder = "ISO 2";

            string[] format = new string[] { "yyyyMMdd" };

            CultureInfo enUS = new CultureInfo("en-US");
            DateTime fileDate = DateTime.ParseExact(fileName.Substring(0, 8), format, enUS, DateTimeStyles.AdjustToUniversal);
            PlayList clip = null;
            // The script is looked up under Commonpath, in ScriptFile, then the channel folder,
            // then a folder named for the dd-MM-yyyy date, as the recording's name with .txt in
            // place of its extension.
            string scriptPath = Path.Combine(ClassCommonpath.Commonpath, "ScriptFile\\" + channelFolder + "\\" + fileDate.ToString("dd-MM-yyyy") + "\\" + fileName.Substring(0, fileName.Length - 4) + ".txt");
            if (File.Exists(scriptPath))
            {
                // The list is cleared only when a script exists, so afterwards it holds this
                // recording's clips alone.
                File_Object.Clear();
                using (StreamReader sr = new StreamReader(scriptPath))
                {
                    clip = new PlayList();
                    while (sr.Peek() >= 0)
                    {
                        string sLine = sr.ReadLine();
                        // Lines without the hour marker are notes and are gathered into fxLine
                        // until a clip is closed.
                        int indexOf = sLine.IndexOf(ssHour);
                        // Get Start Time & Fx Line
                        if (indexOf >= 0)
                        {
                            // The 12-character time is read from the first occurrence of the hour
                            // digits in the line, so on a marker line the hour must not appear any
                            // earlier.
                            indexOf = sLine.IndexOf(Hourss);
                            if (indexOf >= 0)
                            {
                                // sequNo is 1 once a start time is held. Markers at times A, B and
                                // C give clips A to B and B to C here, because each end also
                                // becomes the next start and sequNo returns to 1 after the
                                // increment below; the clip starting at C is finished after the
                                // loop.
                                if (sequNo == 1)
                                {
                                    clip.Start_Time = seqStart;
                                    clip.End_Time = sLine.Substring(indexOf, 12);

                                    seqStop = sLine.Substring(indexOf, 12);
                                    sequNo = 0;
                                    seqStart = seqStop;
                                    // The notes gathered since the previous clip closed, including
                                    // any lines before the first marker, go to the clip closed
                                    // now.
                                    clip.Clip_MetaData = fxLine;
                                    fxLine = "";
                                    clip.FilePath = flnPath;
                                    // tagLine still holds the name from an earlier marker line,
                                    // because the clip-name check below runs after this clip is
                                    // closed; a name on a marker line therefore labels the clip
                                    // that starts there.
                                    clip.Clip_Name = tagLine; //Clip Name
                                    // The Id is today's date as ddMMyyyy followed by the current
                                    // time down to milliseconds.
                                    clip.Clip_Id = DateTime.Now.Date.ToString("ddMMyyyy") + DateTime.Now.ToString("HHmmssfff");
                                    // The thumbnail file name under Commonpath\ThumbNail is
                                    // ddMMyyyy, then the hour, then the minutes and seconds of the
                                    // clip's end time taken at offsets 3 and 6, then .jpg.
                                    clip.ThumbnailImage = string.Format(@"{0}\ThumbNail\" + day + month + year + hour + seqStop.Substring(3, 2) + seqStop.Substring(6, 2) + ".jpg", ClassCommonpath.Commonpath);
                                    File_Object.Add(clip);
                                    clip = new PlayList();
                                }
                                else
                                {
                                    seqStart = sLine.Substring(indexOf, 12);
                                }
                                sequNo++;
                            }
                            indexOf = sLine.IndexOf(Clipname);
                            if (indexOf >= 0)
                            {
                                // tagLine keeps the text from "[ CLIPNAME" through the first "]".
                                // With no "]", IndexOf gives -1, the length becomes 0 and the name
                                // is empty.
                                tagLine = sLine.Substring(indexOf);
                                indexOf = tagLine.IndexOf("]") + 1;
                                tagLine = tagLine.Substring(0, indexOf);
                            }
                        }
                        else
                        {
                            fxLine = fxLine + sLine + System.Environment.NewLine;
                        }
                    }
                    // The last clip runs from the final marker to the end of the hour, written as
                    // HH:59:59:00, and uses the placeholder icon as its thumbnail.
                    clip.Start_Time = seqStart;
                    clip.End_Time = Hourss + ":59:59" + ":00";
                    clip.FilePath = flnPath;
                    clip.Clip_MetaData = fxLine;
                    clip.Clip_Id = DateTime.Now.Date.ToString("ddMMyyyy") + DateTime.Now.ToString("HHmmssfff");
                    clip.ThumbnailImage = Application.StartupPath + "\\No-image-icon.png";
                    File_Object.Add(clip);
                }
                // Rows are written by running index, so the grid must be empty beforehand, as
                // tv_Files_AfterSelect ensures before it calls this method.
                intRecLoad = 0;
                foreach (var item in File_Object)
                {
                    DGView.ReadOnly = false;
                    DGView.Rows.Add();
                    DGView.Rows[intRecLoad].Cells["Clip_Id"].Value = item.Clip_Id;
                    DGView.Rows[intRecLoad].Cells["Clip_Name"].Value = item.Clip_Name;
                    DGView.Rows[intRecLoad].Cells["Date"].Value = EntryDate;
                    DGView.Rows[intRecLoad].Cells["Start_DateTime"].Value = item.Start_Time;
                    DGView.Rows[intRecLoad].Cells["End_DateTime"].Value = item.End_Time;
                    DGView.Rows[intRecLoad].Cells["Start_Time"].Value = item.Start_Time;
                    DGView.Rows[intRecLoad].Cells["End_Time"].Value = item.End_Time;
                    DGView.Rows[intRecLoad].Cells["Duration"].Value = TimeToFrames(item.Start_Time, item.End_Time);
                    // The clip's notes and its start and end within the hour in seconds, as for the
                    // stored clips, so that double-click, View Script and the exports read them.
                    DGView.Rows[intRecLoad].Cells["ClipMetadata"].Value = item.Clip_MetaData;
                    // Only minutes and seconds count, which gives the position within the
                    // hour-long file: a start of 10:12:34:05 yields 12 * 60 + 34 = 754.
                    DGView.Rows[intRecLoad].Cells["Start_Position"].Value = Convert.ToInt32(item.Start_Time.Substring(3, 2)) * 60 + Convert.ToInt32(item.Start_Time.Substring(6, 2));
                    DGView.Rows[intRecLoad].Cells["End_Position"].Value = Convert.ToInt32(item.End_Time.Substring(3, 2)) * 60 + Convert.ToInt32(item.End_Time.Substring(6, 2));
                    if (File.Exists(item.ThumbnailImage))
                    {
                        using (Stream stream = File.OpenRead(item.ThumbnailImage))
                        using (Image image = Image.FromStream(stream))
                            DGView.Rows[intRecLoad].Cells["Thumbnail"].Value = resizeImage(image, new Size(50, 50));
                    }
                    else
                    {
                        using (Stream stream0 = File.OpenRead(Application.StartupPath + "\\No-image-icon.png"))
                        using (Image image0 = Image.FromStream(stream0))
                            DGView.Rows[intRecLoad].Cells["Thumbnail"].Value = resizeImage(image0, new Size(50, 50));

                    }
                    // The unscaled thumbnail path is kept so that GridViewSelect can read it.
                    DGView.Rows[intRecLoad].Cells["ImagePath"].Value = item.ThumbnailImage;
                    intRecLoad = intRecLoad + 1;
                    
                }
                // Default ShotcutFileName Path and File Name.
                if (NewProject == "")
                {
                    ShotcutFileName = Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt");
                }
                else
                {
                    ShotcutFileName = NewProject;
                }
            }
        }

        /// <summary>
        /// Returns true only for exactly eight characters forming a real yyyyMMdd calendar date; a
        /// month of 13 or a non-digit fails. TryParseExact reports failure rather than throwing, so
        /// the catch is only a fallback.
        /// </summary>
        private bool IsValidDateTimeTest(string dateTime)
        {
            try
            {
                string[] format = new string[] { "yyyyMMdd" };
                DateTime tryDateTime;
                return DateTime.TryParseExact(dateTime, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out tryDateTime);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the same check to the dd-MM-yyyy folder-name form.
        /// </summary>
        private bool IsValidDateTreeNode(string dateTime)
        {
            try
            {
                string[] format = new string[] { "dd-MM-yyyy" };
                DateTime tryDateTime;
                return DateTime.TryParseExact(dateTime, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out tryDateTime);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scales an image to fit inside size while keeping its aspect ratio, using the smaller of
        /// the width and height ratios. A 200 by 100 image fitted into 50 by 50 gets ratios 0.25
        /// and 0.5, takes 0.25 and becomes 50 by 25. The int casts truncate, so a very thin image
        /// can yield a zero side, which the Bitmap constructor rejects. The caller owns the
        /// returned bitmap, and the input is not disposed.
        /// </summary>
        private static Image resizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;
            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);
            Bitmap bitmap = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(bitmap);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            return bitmap;
        }

        private void DGView_DoubleClick(object sender, EventArgs e)
        {
            GridViewSelect(DGView.CurrentRow.Index);            
        }

        /// <summary>
        /// Adds the chosen grid row as a clip at the end of the timeline and rewrites the whole
        /// timeline file. The row's times are expected as HH:mm:ss:FF. Each call extends
        /// Shotcut_Object and moves global_StPosition, so clips stack in the order they are chosen.
        /// </summary>
        private void GridViewSelect(int ItemSelectIndex)
        {
           if (DGView.Rows.Count > 0)
            {
                // The row's selection check box is cleared.
                DGView.Rows[ItemSelectIndex].Cells["checkBoxColumn"].Value = false;
                string FilePathName = TreeSelectFile.FilePathName;
                float Start_Position = float.Parse(DGView.Rows[ItemSelectIndex].Cells["Start_Position"].Value.ToString());
                float End_Position = float.Parse(DGView.Rows[ItemSelectIndex].Cells["End_Position"].Value.ToString());
                string Start_DateTime = DGView.Rows[ItemSelectIndex].Cells["Start_Time"].Value.ToString();
                string End_DateTime = DGView.Rows[ItemSelectIndex].Cells["End_Time"].Value.ToString();
                string Clip_Id = DGView.Rows[ItemSelectIndex].Cells["Clip_Id"].Value.ToString();
                string ThumbNail = DGView.Rows[ItemSelectIndex].Cells["ImagePath"].Value.ToString();
                
                PlayList clip = new PlayList();
                clip.Clip_Id = Clip_Id;
                            
                // The first eight characters parse as a time of day, and its minutes and seconds
                // give the offset within the hour; 10:12:34:05 gives 754.
                string StartDateTime = DateTime.Parse(Start_DateTime.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                float startSeconds = (Convert.ToInt32(StartDateTime.Substring(3, 2)) * 60 ) + Convert.ToInt32(StartDateTime.Substring(6, 2));                
                clip.Start_Position = startSeconds.ToString();

                string EndDateTime = DateTime.Parse(End_DateTime.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                float endSeconds = (Convert.ToInt32(EndDateTime.Substring(3, 2)) * 60) + Convert.ToInt32(EndDateTime.Substring(6, 2));                
                clip.End_Position = endSeconds.ToString();

                clip.Start_Time = Start_DateTime;
                clip.End_Time = End_DateTime;

                // TimeToFrames must return hh:mm:ss:FF, or ParseExact throws. The frame field is
                // in 1/25 s, so each frame adds 40 ms.
                TimeSpan ts = FramesToSpan(TimeToFrames(Start_DateTime, End_DateTime));
                // global_StPosition carries the end of the previous clip in milliseconds: clips of
                // 4 s and 6 s added in turn span 0 to 4000 and 4000 to 10000.
                clip.TimeLine_Start = global_StPosition.ToString();
                global_DurPosition = global_StPosition + ts.TotalMilliseconds;
                clip.TimeLine_End = global_DurPosition.ToString();
                global_StPosition = global_DurPosition;

                // Duration and Milliseconds both hold the total milliseconds, while Minutes and
                // Seconds are only the components of the span.
                clip.Duration = Convert.ToString(ts.TotalMilliseconds);
                clip.Minutes = Convert.ToString(ts.Minutes);
                clip.Seconds = Convert.ToString(ts.Seconds);
                clip.Milliseconds = Convert.ToString(ts.TotalMilliseconds);
                clip.Ticks = Convert.ToString(ts.Ticks);                
                clip.ThumbnailImage = ThumbNail;
                clip.FilePath = FilePathName;
                // Write2ShotcutTimeLine replaces the file each time, so the file holds every clip
                // added so far.
                Shotcut_Object.Add(clip);

                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    if (NewProject == "")
                    {
                        ShotcutFileName = Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt");
                    }
                    else
                    {
                        ShotcutFileName = NewProject;
                    }
                    Write2ShotcutTimeLine(ShotcutFileName, Shotcut_Object, Tot_Duration);
                    DiagnosticsProcess(ShotcutFileName);
                }
                catch
                {
                    // A failure while writing, such as a source file whose duration cannot be
                    // read, shows this message; the clip stays in Shotcut_Object.
                    MessageBox.Show("Failed to load XML file......!");
                    this.Cursor = Cursors.Default;
                }
                tp_Details.SelectedTab = tp_Details.TabPages["tp_MetaDetails"];
                this.Cursor = Cursors.Default;
            }
        }

        //To calc duration of video
        public double getDuration(string moviePath)
        {
            // Builds a fresh DirectShow filter graph for the file and keeps it in m_FilterGraph
            // and m_mediaCtrl in place of any earlier one. The duration is read from
            // IMediaPosition, which reports seconds as a double.
            m_FilterGraph = new FilterGraph() as IFilterGraph2;
            m_mediaCtrl = m_FilterGraph as IMediaControl;
            m_FilterGraph.RenderFile(moviePath, null);

            IMediaPosition mediaPos = null;
            mediaPos = m_FilterGraph as IMediaPosition;

            double dblDur = 0;
            mediaPos.get_Duration(out dblDur);
            return dblDur;
        }

        /// <summary>
        /// Writes the clips as an MLT XML timeline by hand, replacing any existing file. One chain
        /// per clip names the source file and its full length; playlist0 then has one entry per
        /// clip with its in and out points, and the tractor stacks the background and playlist0
        /// tracks.
        /// </summary>
        public void Write2ShotcutTimeLine(string fileName, List<PlayList> LoadClip, double Duration)
        {
            using (Stream sw = File.Create(fileName))
            {
                using (StreamWriter wr = new StreamWriter(sw, Encoding.UTF8))
                {
                    wr.WriteLine("<?xml version=\"1.0\" standalone=\"no\"?>");
                    wr.WriteLine("<mlt LC_NUMERIC=\"C\" version=\"7.7.0\" title=\"Shotcut version 22.04.25\" producer=\"main_bin\"> ");
                    // The profile fixes 720 by 576 at 25 frames per second, which matches the
                    // 25-frames-per-second conversions used below and in ReadMltItems.
                    wr.WriteLine("<profile description=\"automatic\" width=\"720\" height=\"576\" progressive=\"1\" sample_aspect_num=\"16\" sample_aspect_den=\"9\" display_aspect_num=\"16\" display_aspect_den=\"9\" frame_rate_num=\"25\" frame_rate_den=\"1\" colorspace=\"601\"/>");
                    wr.WriteLine("<playlist id=\"main_bin\">");
                    wr.WriteLine("<property name=\"xml_retain\">1</property>");
                    wr.WriteLine("</playlist>");
                    wr.WriteLine("<playlist id=\"background\"/>");
                    // chin numbers the chains and is reset before each loop, so the k-th entry
                    // refers to the k-th chain.
                    chin = 0;
                    foreach (PlayList objSC in LoadClip)
                    {
                        double iDuration = getDuration(objSC.FilePath);
                        // The cast binds to iDuration, so seconds are truncated before scaling to
                        // ticks: 12.9 s becomes 12 times TicksPerSecond, which is 120,000,000
                        // ticks.
                        string iHHMMSSFF = ConvertTimeToStr((long)iDuration*TimeSpan.TicksPerSecond);
                        wr.WriteLine("<chain id=\"chain" + chin + "\" out=\"" + iHHMMSSFF + "\">");
                        wr.WriteLine("<property name=\"length\">"+ iHHMMSSFF + "</property>");
                        wr.WriteLine(" <property name=\"eof\">pause</property>");
                        wr.WriteLine("<property name=\"resource\">" + objSC.FilePath + "</property>");
                        wr.WriteLine("<property name=\"mlt_service\">avformat-novalidate</property>");
                        wr.WriteLine("<property name=\"seekable\">1</property>");
                        wr.WriteLine("<property name=\"audio_index\">1</property>");
                        wr.WriteLine("<property name=\"video_index\">0</property>");
                        wr.WriteLine("<property name=\"mute_on_pause\">0</property>");
                        wr.WriteLine("<property name=\"shotcut:hash\">d61181fc4fedeb95c5b345b9ddb1a9e1</property>");
                        wr.WriteLine("<property name=\"ignore_points\">0</property>");
                        // The caption is at most the first 20 characters of the file name.
                        wr.WriteLine("<property name=\"shotcut:caption\">" + objSC.FilePath.Substring(objSC.FilePath.LastIndexOf("\\") + 1, Math.Min(20, objSC.FilePath.Length - objSC.FilePath.LastIndexOf("\\") - 1)) + "</property>");
                        wr.WriteLine("<property name=\"xml\">was here</property>");
                        wr.WriteLine("</chain>");
                        chin = chin + 1;
                    }
                    wr.WriteLine("<playlist id=\"playlist0\">");
                    wr.WriteLine("<property name=\"shotcut:video\">1</property>");
                    wr.WriteLine("<property name=\"shotcut:name\">V1</property>");                    
                    chin = 0;
                    foreach (PlayList objSC in LoadClip)
                    {
                        string inDateTime = DateTime.Parse(objSC.Start_Time.Substring(0, 8)).ToString("HH:mm:ss");
                        string inFrameTime = objSC.Start_Time;
                        double inSeconds = (Convert.ToInt32(inDateTime.Substring(3, 2)) * 60) + Convert.ToInt32(inDateTime.Substring(6, 2)) + Convert.ToInt32(inFrameTime.Substring(9, 2));

                        string outDateTime = DateTime.Parse(objSC.End_Time.Substring(0, 8)).ToString("HH:mm:ss");
                        string outFrameTime = objSC.End_Time;
                        double outSeconds = (Convert.ToInt32(outDateTime.Substring(3, 2)) * 60) + Convert.ToInt32(outDateTime.Substring(6, 2)) + Convert.ToInt32(outFrameTime.Substring(9, 2));

                        // In and out points are written as 00:mm:ss.mmm. The hour is replaced by
                        // 00 and the frame field becomes milliseconds at 40 per frame, so
                        // 10:12:34:05 is written as 00:12:34.200.
                        wr.WriteLine("<entry producer=\"chain" + chin + "\" in=\"00:" + inDateTime.Substring(3, 5) + "." + (Math.Round(Convert.ToDecimal(inFrameTime.Substring(9, 2)) * 1000 / 25)).ToString("000") + "\" out=\"00:" + outDateTime.Substring(3, 5) + "." + (Math.Round(Convert.ToDecimal(outFrameTime.Substring(9, 2)) * 1000 / 25)).ToString("000") + "\"/>");
                        chin = chin + 1;
                    }
                    wr.WriteLine("</playlist>");
                    // Duration is truncated to long and passed to ConvertTimeToStr without the
                    // scaling to ticks that the chain lengths get.
                    wr.WriteLine("<tractor id=\"tractor0\" title=\"Shotcut version 22.04.25\" in=\"00:00:00.000\" out=\"" + ConvertTimeToStr((long)Duration) + "\">");
                    wr.WriteLine(" <property name=\"shotcut\">1</property>");
                    wr.WriteLine("<property name=\"shotcut:projectAudioChannels\">2</property>");
                    wr.WriteLine("<property name=\"shotcut:projectFolder\">0</property>");
                    wr.WriteLine("<track producer=\"background\"/>");
                    wr.WriteLine("<track producer=\"playlist0\"/>");
                    wr.WriteLine("</tractor>");
                    wr.WriteLine("</mlt>");
                }
            }
        }

        /// <summary>
        /// Parses an MLT file into PlayList items for the elements named NodeName. For chain
        /// elements, each chain gives one item with its id, length and resource. For playlist
        /// elements, each entry whose producer contains "chain" gives one item with its in and out
        /// times and a running timeline position in seconds. An empty file name returns null
        /// instead of a list.
        /// </summary>
        private static List<PlayList> ReadMltItems(string strFilename, string NodeName)
        {
            if (strFilename != "")
            {
                bool blnEntry = false;
                string strElem = "";
                string strVal = "";
                string strTimeLineName = "";
                string inTime = "";
                string outTime = "";
                double startSeconds = 0;
                double endSeconds = 0;
                XmlDocument xmlDoc = new XmlDocument();
                // A null XmlResolver keeps the parser from fetching external resources that the
                // file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strFilename);

                XmlElement root = xmlDoc.DocumentElement;
                XmlNodeList nodeList;
                List<PlayList> items = new List<PlayList>();
                nodeList = xmlDoc.GetElementsByTagName(NodeName);
                foreach (XmlNode node in nodeList)
                {
                    PlayList chainItem = new PlayList();
                    blnEntry = false;
                    strTimeLineName = "";
                    foreach (XmlNode child in node)
                    {
                        PlayList entryItem = new PlayList();
                        switch(child.Name)
                        {
                            case "property":
                                if (child.Attributes["name"].Value == "length")
                                {
                                    strVal = child.InnerText;
                                    chainItem.length = child.InnerText;
                                    int Checbool;
                                    // The chain id is read from fixed offsets of the parent's
                                    // markup, which assumes the element begins with the chain tag
                                    // and its id attribute exactly as Write2ShotcutTimeLine writes
                                    // them. Characters 11 to 16 hold chain and the first digit,
                                    // and characters 17 and 18 are added when they are digits. For
                                    // chain12, character 17 is 2 and character 18 is the closing
                                    // quote, giving chain1 plus 2. Ids with more than three digits
                                    // are cut to three.
                                    bool IsDigit = int.TryParse(child.ParentNode.OuterXml.Substring(17, 1).Trim(), out Checbool);
                                    if (IsDigit == true)
                                    {
                                        IsDigit = int.TryParse(child.ParentNode.OuterXml.Substring(18, 1).Trim(), out Checbool);
                                        if (IsDigit == true)
                                        {
                                            chainItem.chain = child.ParentNode.OuterXml.Substring(11, 6).Trim() + child.ParentNode.OuterXml.Substring(17, 2).Trim();
                                        }
                                        else
                                        {
                                            chainItem.chain = child.ParentNode.OuterXml.Substring(11, 6).Trim() + child.ParentNode.OuterXml.Substring(17, 1).Trim();
                                        }                                        
                                    }
                                    else
                                    {
                                        chainItem.chain = child.ParentNode.OuterXml.Substring(11, 6).Trim();
                                    }
                                    
                                    blnEntry = true;
                                }
                                if (child.Attributes["name"].Value == "resource")
                                {
                                    strVal = child.InnerText;
                                    chainItem.FilePath = child.InnerText;
                                    blnEntry = true;
                                }
                                if (child.Attributes["name"].Value == "shotcut:video")
                                {
                                    strVal = child.InnerText;
                                    blnEntry = true;
                                }
                                // A track name starts a new timeline, so its clock returns to
                                // zero.
                                if (child.Attributes["name"].Value == "shotcut:name")
                                {
                                    strVal = child.InnerText;
                                    strTimeLineName = child.InnerText;
                                    startSeconds = 0;
                                    endSeconds = 0;
                                    blnEntry = true;
                                }
                                break;
                            case "blank":
                                inTime = child.Attributes["length"].Value;
                                // A blank's length string is split at fixed offsets 0, 3 and 6
                                // into hours, minutes and seconds. The result pushes the clock
                                // forward without adding an item.
                                double blankSeconds = (Convert.ToInt32(inTime.Substring(0, 2)) * 3600) + Convert.ToInt32(inTime.Substring(3, 2)) * 60 + Convert.ToInt32(inTime.Substring(6, 2));
                                // For example, a blank of 00:01:30.000 gives 0 * 3600 + 1 * 60 +
                                // 30 = 90 seconds.
                                endSeconds = startSeconds + blankSeconds;
                                break;
                            case "entry":
                                blnEntry = false;
                                strVal = "{" + child.Attributes["in"].Value + "}" + "{" + child.Attributes["out"].Value + "}";
                                if (child.Attributes["producer"].Value.Contains("chain")==true)
                                {
                                    entryItem.chain = child.Attributes["producer"].Value;
                                    // The millisecond part after the dot is turned back into
                                    // frames at 25 per second, so 00:12:34.200 becomes
                                    // 00:12:34:05, reversing Write2ShotcutTimeLine.
                                    entryItem.Start_Time = child.Attributes["in"].Value.Substring(0, 8) + ":" + (Math.Round(Convert.ToDecimal(child.Attributes["in"].Value.Substring(9)) / 1000 * 25)).ToString("00");
                                    entryItem.End_Time = child.Attributes["out"].Value.Substring(0, 8) + ":" + (Math.Round(Convert.ToDecimal(child.Attributes["out"].Value.Substring(9)) / 1000 * 25)).ToString("00");                                    
                                    entryItem.Duration = TimeToFrames(child.Attributes["in"].Value, child.Attributes["out"].Value);

                                    entryItem.shotcut_name = strTimeLineName;
                                    entryItem.TimeLine_Start = startSeconds.ToString();
                                    string tDur = TimeToFrames(child.Attributes["in"].Value, child.Attributes["out"].Value);
                                    // Only the hours, minutes and seconds of the duration count,
                                    // so its frame part adds no time.
                                    double entrySeconds = Convert.ToInt32(tDur.Substring(0, 2)) * 3600 + Convert.ToInt32(tDur.Substring(3, 2)) * 60 + Convert.ToInt32(tDur.Substring(6, 2));
                                    endSeconds = startSeconds + entrySeconds;                                    
                                    entryItem.TimeLine_End = endSeconds.ToString();
                                    blnEntry = true;
                                }
                                break;
                        }

                        // Only entries that reference a chain become items, and other entries
                        // advance no time.
                        if (blnEntry == true && child.Name == "entry" && child.Attributes["producer"].Value.Contains("chain") == true)
                        {
                            strElem = strElem + strVal + ",";
                            items.Add(entryItem);
                            strVal = "";
                        }
                        // This runs after every child, so each entry or blank starts where the
                        // previous one ended, and properties leave the clock unchanged.
                        startSeconds = endSeconds;
                    }
                    // A chain that had a length or resource property is added once, after all its
                    // children have been read.
                    if (blnEntry == true && node.Name == "chain")
                    {
                        items.Add(chainItem);
                    }
                }
                return items;
            }
            else
                return null;
        }
    }
}
