/*
 * Manages the clip timeline behind this form: clips picked in grids or the file tree become
 * PlayList entries, which are written to a timeline XML project file or appended to it as new
 * chain elements. A first load goes through Write2ShotcutTimeLine with the whole Shotcut_Object
 * list, and later loads add chains with Add2Chin and Add2Project. The form fields ShotcutFileName,
 * NewProject, Shotcut_Object, TimeLine_Object, firstload and global_StPosition are shared across
 * these handlers, so the order of calls matters. Time strings are turned into 25 frame-per-second
 * durations by TimeToFrames and FramesToSpan, and those durations are added up into tick
 * positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DirectShowLib;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using iTextSharp.text.pdf;
using iTextSharp.text;


using System.Security.Principal;
using System.Threading;
using System.Globalization;

namespace LiveEditor
{
    public partial class FrmClipEditing : Form
    {
        /// <summary>
        /// Takes two times laid out as "HH:MM:SS", one separator and then milliseconds from index 9
        /// on. Both are turned into frame totals at 25 per second, and out minus in is returned as
        /// an "HH:MM:SS:FF" string. The frame field gets one extra frame, with carry. Example: in
        /// "10:00:00.000" and out "10:00:01.000" give 25 frames, which is 0 h, 0 min, 1 s and
        /// remainder 0, so the result is "00:00:01:01".
        /// </summary>
        private static string TimeToFrames(string intime, string Outtime)
        {
            int InHourFrames = (Int32.Parse(intime.Substring(0, 2))) * 3600 * 25;
            int InMinFrames = (Int32.Parse(intime.Substring(3, 2))) * 60 * 25;
            int InSecFrames = (Int32.Parse(intime.Substring(6, 2))) * 25;
            // The millisecond text is scaled to frames, so "480" gives 480/1000*25 = 12 frames.
            // The result is formatted and parsed again as an int.
            int InMillisecondFrames = Int32.Parse((Math.Round(Convert.ToDecimal(intime.Substring(9)) / 1000 * 25)).ToString("00"));
            int OutHourFrames = (Int32.Parse(Outtime.Substring(0, 2))) * 3600 * 25;
            int OutMinFrames = (Int32.Parse(Outtime.Substring(3, 2))) * 60 * 25;
            int OutSecFrames = (Int32.Parse(Outtime.Substring(6, 2))) * 25;
            int OutMillisecondFrames = Int32.Parse((Math.Round(Convert.ToDecimal(Outtime.Substring(9)) / 1000 * 25)).ToString("00"));
            int InTime = InHourFrames + InMinFrames + InSecFrames + InMillisecondFrames;
            int OutTime = OutHourFrames + OutMinFrames + OutSecFrames + OutMillisecondFrames;
            int TotalFrame = OutTime - InTime;
            int tHour = TotalFrame / (3600 * 25);
            int tMin = (TotalFrame % (3600 * 25)) / (60 * 25);
            int tSec = (TotalFrame % (3600 * 25)) % (60 * 25) / 25;
            // The +1 is applied before the carry checks. A remainder of 24 becomes 25, which moves
            // one second into tSec and leaves frame 0. If that makes tSec 60, one minute is
            // carried in the same way.
            int tFrame = (TotalFrame % (3600 * 25)) % (60 * 25) % 25 + 1;
            if (tFrame > 24)
            {
                tSec = tSec + 1;
                tFrame = (tFrame % 25);
            }
            if (tSec > 59)
            {
                tMin = tMin + 1;
                tSec = tSec % 60;
            }
            // Each field is padded to two digits. The hour is not capped, so 100 hours or more
            // prints three digits.
            string ConvertTime = tHour.ToString("00") + ":" + tMin.ToString("00") + ":" + tSec.ToString("00") + ":" + tFrame.ToString("00");
            return ConvertTime;

        }
        /// <summary>
        /// The span of an "HH:MM:SS:FF" time whose frame field counts 25ths of a second: frame 13
        /// is 13/25 s, not 0.13 s.
        /// </summary>
        private static TimeSpan FramesToSpan(string time)
        {
            // Each frame adds 40 ms (1000 / 25), so "00:00:02:05" gives 2 s + 200 ms = 2.2 s.
            // Index 9 onward must be a whole number or Convert.ToInt32 throws.
            return TimeSpan.ParseExact(time.Substring(0, 8), @"hh\:mm\:ss", null) + TimeSpan.FromMilliseconds(Convert.ToInt32(time.Substring(9)) * 40);
        }
        /// <summary>
        /// Returns the total frame count at 25 per second. It uses the same input layout and
        /// millisecond-to-frame scaling as TimeToFrames.
        /// </summary>
        private static int TimeToTotalFrames(string time)
        {
            int HourFrames = (Int32.Parse(time.Substring(0, 2))) * 3600 * 25;
            int MinFrames = (Int32.Parse(time.Substring(3, 2))) * 60 * 25;
            int SecFrames = (Int32.Parse(time.Substring(6, 2))) * 25;
            // Decimal Math.Round rounds halves to the even neighbour: "500" gives 12.5, which
            // becomes 12 frames, while "520" gives 13.
            int MillisecondFrames = Int32.Parse((Math.Round(Convert.ToDecimal(time.Substring(9)) / 1000 * 25)).ToString("00"));
            return HourFrames + MinFrames + SecFrames + MillisecondFrames;
        }

  
        /// <summary>
        /// Returns how many elements named NodeName the XML file holds, or 0 when the file name is
        /// empty. The load callers use this count as the number for the next "chain" id, so three
        /// chains in the file make the next id "chain3".
        /// </summary>
        private int ChainValueCount(string strFilename, string NodeName)
        {
            int ChainValue = 0;
            if (strFilename != "")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(strFilename);
                XmlElement root = doc.DocumentElement;
               
                XmlNodeList nodes;
                List<PlayList> ChainList = new List<PlayList>();
                // GetElementsByTagName matches at any depth, not only directly under the root.
                nodes = doc.GetElementsByTagName(NodeName);
                ChainValue = nodes.Count;
                
            }
            return ChainValue;
        }
        /// <summary>
        /// Loads the project file and builds one chain element for VideFile, with id "chain" plus
        /// ChValue and a fixed set of property children. It inserts that element under the root and
        /// saves the file in place. Nothing is written when strFilename is empty.
        /// </summary>
        private void Add2Chin(string strFilename, string NodeName, int ChValue, double FileDur, string VideFile)
        {
            if (strFilename != "")
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(strFilename);
                
                doc.PreserveWhitespace = true;
                XmlElement root = doc.DocumentElement;
                // Finds the first NodeName element directly under the mlt root. The new chain goes
                // before it. When there is none, InsertBefore with a null reference appends the
                // chain at the end of the root's children.
                XmlNode insertTarget = doc.SelectSingleNode("/mlt/" + NodeName);
                
                // To insert: one of the InsertBefore, InsertAfter, PrependChild or AppendChild methods of any XmlNode.               
                XmlElement chainElement = doc.CreateElement("chain");
                chainElement.SetAttribute("id", "chain" + ChValue);
                // The cast to long drops fractional seconds before scaling, so a 12.9 s file
                // becomes 12 s, or 120,000,000 ticks. The out attribute is that converted string
                // with a "0" appended, while the length property below gets the string without it.
                chainElement.SetAttribute("out", ConvertTimeToStr((long)FileDur * TimeSpan.TicksPerSecond) + "0");
                chainElement.IsEmpty = false;
                
                XmlElement lengthProperty = doc.CreateElement("property");
                lengthProperty.SetAttribute("name", "length");
                lengthProperty.InnerText = ConvertTimeToStr((long)FileDur * TimeSpan.TicksPerSecond);
                XmlElement eofProperty = doc.CreateElement("property");
                eofProperty.SetAttribute("name", "eof");
                eofProperty.InnerText = "pause";

                XmlElement resourceProperty = doc.CreateElement("property");
                resourceProperty.SetAttribute("name", "resource");
                resourceProperty.InnerText = VideFile;// Video File Path

                XmlElement serviceProperty = doc.CreateElement("property");
                serviceProperty.SetAttribute("name", "mlt_service");
                serviceProperty.InnerText = "avformat-novalidate";
                
                XmlElement seekableProperty = doc.CreateElement("property");
                seekableProperty.SetAttribute("name", "seekable");
                seekableProperty.InnerText = "1";
                XmlElement audioIndexProperty = doc.CreateElement("property");
                audioIndexProperty.SetAttribute("name", "audio_index");
                audioIndexProperty.InnerText = "1";
                XmlElement videoIndexProperty = doc.CreateElement("property");
                videoIndexProperty.SetAttribute("name", "video_index");
                videoIndexProperty.InnerText = "0";
                XmlElement muteOnPauseProperty = doc.CreateElement("property");
                muteOnPauseProperty.SetAttribute("name", "mute_on_pause");
                muteOnPauseProperty.InnerText = "0";
                XmlElement hashProperty = doc.CreateElement("property");
                hashProperty.SetAttribute("name", "shotcut:hash");
                // The same fixed text is written for every clip, whatever file VideFile names.
                hashProperty.InnerText = "d61181fc4fedeb95c5b345b9ddb1a9e1";
                XmlElement ignorePointsProperty = doc.CreateElement("property");
                ignorePointsProperty.SetAttribute("name", "ignore_points");
                ignorePointsProperty.InnerText = "0";
                XmlElement captionProperty = doc.CreateElement("property");
                captionProperty.SetAttribute("name", "shotcut:caption");
                // Takes at most 20 characters after the last backslash, the whole name of a
                // recording; a shorter file name is taken whole.
                captionProperty.InnerText = VideFile.Substring(VideFile.LastIndexOf(@"\") + 1, Math.Min(20, VideFile.Length - VideFile.LastIndexOf(@"\") - 1));

                XmlElement xmlProperty = doc.CreateElement("property");
                xmlProperty.SetAttribute("name", "xml");
                xmlProperty.InnerText = "was here";

                // The chain is attached to the document first and its properties are appended
                // afterwards. The property children end up in exactly the order of the AppendChild
                // calls below.
                root.InsertBefore(chainElement, insertTarget);
                chainElement.AppendChild(lengthProperty);
                chainElement.AppendChild(eofProperty);
                chainElement.AppendChild(resourceProperty);
                chainElement.AppendChild(serviceProperty);
                chainElement.AppendChild(seekableProperty);
                chainElement.AppendChild(audioIndexProperty);
                chainElement.AppendChild(videoIndexProperty);
                chainElement.AppendChild(muteOnPauseProperty);
                chainElement.AppendChild(hashProperty);
                chainElement.AppendChild(ignorePointsProperty);
                chainElement.AppendChild(captionProperty);
                chainElement.AppendChild(xmlProperty);
                
                // Overwrites strFilename, so a caller that reads the file again afterwards sees
                // the new chain.
                doc.Save(strFilename);


            }
        }

       
        /// <summary>
        /// Opens a saved project picked in the tree. It makes a dated backup and copies the file
        /// over the working timeline. It then fills playlist_Object from the file's playlist and
        /// chain entries and shows them in the project grid. Any exception ends in one generic
        /// error message.
        /// </summary>
        private void LoadShotcutProjectFromTreeView(string FileName)
        {
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string userProfile = System.Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // The folder is Documents\Backup\<dd-MM-yyyy>\ under the user profile, so each
                // day's backups land in their own folder.
                string BackupFolder = Path.Combine(userProfile, @"Documents\Backup" + "\\" + DateTime.Now.ToString("dd-MM-yyyy") + @"\");

                DirectoryInfo dir = new DirectoryInfo(BackupFolder);
                // If directory does not exist, create it.
                if (!dir.Exists)
                {
                    Directory.CreateDirectory(BackupFolder);
                }
                // The copy at the fixed C:\Encoder path is overwritten on every load.
                System.IO.File.Copy(FileName, Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt"), true);
                // The backup name is a timestamp, a dash and the original file name, so repeated
                // loads on the same day keep separate copies.
                System.IO.File.Copy(FileName, BackupFolder + DateTime.Now.ToString("ddMMyyyHHmmss") + "-" + FileName.Substring(FileName.LastIndexOf(@"\") + 1), true);
                lbl_ProjectName.Text = "Project Name : " + FileName.Substring(FileName.LastIndexOf(@"\") + 1) + "     ";
                // Both fields point at the chosen file, not at the C:\Encoder copy, so later
                // timeline writes go to the file the user picked.
                ShotcutFileName = FileName;
                NewProject = FileName;

                playlist_Object = ReadMltItems(ShotcutFileName, "playlist");
                chain_Object = ReadMltItems(ShotcutFileName, "chain");

                // Each playlist item takes FilePath from the first chain whose chain value matches
                // its own. Items with no match keep the FilePath that ReadMltItems gave them.
                foreach (PlayList item in playlist_Object)
                {
                    for (int i = 0; i < chain_Object.Count; i++)
                    {
                        if (item.chain == chain_Object[i].chain)
                        {
                            item.FilePath = chain_Object[i].FilePath;
                            break;
                        }
                    }
                }

                // Must run after FilePath is filled, because the grid and its database lookups
                // read item.FilePath.
                LoadProjectGridView();
                Cursor.Current = Cursors.Default;
                DiagnosticsProcess(ShotcutFileName);
                firstload = true;
                tp_Details.SelectedTab = tp_Details.TabPages["tp_ProjectDetails"];
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to load XML file......!");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rebuilds ProjecGridView with one row per playlist_Object item and makes Shotcut_Object
        /// refer to that same list. For each row it looks up a thumbnail, clip name and metadata in
        /// tb_MetaDataEntry, then shows the thumbnail at 40x50. A failure anywhere closes the
        /// shared connection, locks the grid and shows a message.
        /// </summary>
        public void LoadProjectGridView()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                tp_Details.SelectedTab = tp_Details.TabPages["tp_ProjectDetails"];
                List<PlayList> details = playlist_Object;
                Shotcut_Object = playlist_Object;

                int intCounter = 0;
                ProjecGridView.Rows.Clear();

                foreach (PlayList item in details.ToList())
                {
                    ProjecGridView.ReadOnly = false;
                    ProjecGridView.Rows.Add();
                    // Name, date and time come from ProjectFileName, not from the item, so every
                    // row shows the same project. Cutting four characters off the name removes a
                    // four-character ending such as ".mlt".
                    string ProjectName = ProjectFileName.Substring(ProjectFileName.LastIndexOf(@"\") + 1);
                    ProjecGridView.Rows[intCounter].Cells["PName"].Value = ProjectName.Substring(0, ProjectName.Length - 4);
                    ProjecGridView.Rows[intCounter].Cells["PDate"].Value = System.IO.File.GetCreationTime(ProjectFileName).ToString("dd/MM/yyyy");
                    ProjecGridView.Rows[intCounter].Cells["PTime"].Value = System.IO.File.GetCreationTime(ProjectFileName).ToString("HH:mm:ss");
                    ProjecGridView.Rows[intCounter].Cells["PStartTime"].Value = item.Start_Time.ToString();
                    ProjecGridView.Rows[intCounter].Cells["PEndTime"].Value = item.End_Time.ToString();
                    ProjecGridView.Rows[intCounter].Cells["PDuration"].Value = item.Duration;
                    ProjecGridView.Rows[intCounter].Cells["PFilePath"].Value = item.FilePath;

                    string strSQL1 = "SELECT top 1 StoryEditor FROM tb_ProjectEntry where SUBSTRING(tb_ProjectEntry.FilePath,13,16)=@ProjectFile order by StoryEditor desc ";
                    PublicModule.thisConnection.Open();
                    SqlCommand Extract1 = new SqlCommand(strSQL1, PublicModule.thisConnection);
                    Extract1.Parameters.AddWithValue("@ProjectFile", item.FilePath.Substring(item.FilePath.LastIndexOf(@"\") + 1, 16));
                    using (SqlDataAdapter adp = new SqlDataAdapter(Extract1))
                    {
                    }
                    PublicModule.thisConnection.Close();

                    // The times are compared as "hh:mi:ss" strings (style 108). Because both sides
                    // have the same width, text order matches time order. A metadata row matches
                    // when the item's range lies inside its Start_Time to End_Time range.
                    string strSQL = "SELECT ThumbnailImage,Clip_Name,Clip_MetaData FROM tb_MetaDataEntry where SUBSTRING(tb_MetaDataEntry.FilePath, 1,10) =@FileDate and @StartTime>= CONVERT(varchar(8),Start_Time,108) and @EndTime<= CONVERT(varchar(8), End_Time, 108)";
                    PublicModule.thisConnection.Open();
                    SqlCommand Extract = new SqlCommand(strSQL, PublicModule.thisConnection);
                    Extract.Parameters.AddWithValue("@FileDate", item.FilePath.Substring(item.FilePath.LastIndexOf(@"\") + 1, 10));
                    // The hour comes from characters 8 and 9 of the media file name, and minutes
                    // and seconds come from Start_Time. For example, name characters "14" with
                    // Start_Time "00:05:30:10" give "14:05:30".
                    Extract.Parameters.AddWithValue("@StartTime", item.FilePath.Substring(item.FilePath.LastIndexOf(@"\") + 9, 2) + ":" + item.Start_Time.Substring(3, 5));
                    Extract.Parameters.AddWithValue("@EndTime", item.FilePath.Substring(item.FilePath.LastIndexOf(@"\") + 9, 2) + ":" + item.End_Time.Substring(3, 5));
                    using (SqlDataAdapter Selectdata = new SqlDataAdapter(Extract))
                    {
                        using (DataTable dt = new DataTable())
                        {
                            try
                            {
                                Selectdata.Fill(dt);
                                // Only the first matching row is used. When the query fails or
                                // finds nothing, the inner catch leaves the clip name and metadata
                                // cells empty.
                                if (dt.Rows.Count > 0)
                                {
                                    item.ThumbnailImage = dt.Rows[0][0].ToString();
                                    ProjecGridView.Rows[intCounter].Cells["PClipName"].Value = dt.Rows[0][1].ToString();
                                    ProjecGridView.Rows[intCounter].Cells["PMetaData"].Value = dt.Rows[0][2].ToString();
                                    
                                }                                
                            }
                            catch { }
                        }
                    }
                    PublicModule.thisConnection.Close();
                    // When the query set no thumbnail, the path is null and File.Exists returns
                    // false, so the icon from the startup folder is shown instead.
                    if (File.Exists(item.ThumbnailImage))
                    {
                        using (Stream stream = File.OpenRead(item.ThumbnailImage))
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                            ProjecGridView.Rows[intCounter].Cells["PThumbnail"].Value = resizeImage(image, new Size(40, 50));
                    }
                    else
                    {
                        using (Stream stream = File.OpenRead(Application.StartupPath + "\\Folder Videos.ico"))
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                            ProjecGridView.Rows[intCounter].Cells["PThumbnail"].Value = resizeImage(image, new Size(40, 50));
                    }
                    intCounter++;                    
                }
                ProjecGridView.ReadOnly = true;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                // The connection is shared through PublicModule and is opened and closed per row.
                // Closing it here keeps a failure in the middle of the loop from leaving it open
                // for the next caller.
                PublicModule.thisConnection.Close();
                ProjecGridView.ReadOnly = true;
                MessageBox.Show("Failed to load project details......!");
            }
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// On a right click over a row, selects that row, stores its index in RowSelect for the
        /// menu handlers, and shows the Add Timeline, Delete and View Script menu. Delete is
        /// offered only when LoginRight is "3".
        /// </summary>
        private void DGView_MouseClick(object sender, MouseEventArgs e)
        {
            if (DGView.Rows.Count > 0)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // HitTest returns -1 when the click falls outside any row, and the check below
                    // skips that case.
                    RowSelect = DGView.HitTest(e.X, e.Y).RowIndex;
                    if (RowSelect >= 0)
                    {
                        DGView.Rows[RowSelect].Selected = true;
                        ContextMenu cMenu = new ContextMenu();
                        cMenu.MenuItems.Add(new MenuItem("&Add Timeline", Load2Timeline_Click));
                        if (CurRight.LoginRight == "3") cMenu.MenuItems.Add(new MenuItem("&Delete", Delete_Click));
                        cMenu.MenuItems.Add(new MenuItem("&View Script", ViewScript_Click));
                        cMenu.Show(DGView, new System.Drawing.Point(e.X, e.Y));                         
                    }
                }
            }
        }

		/// <summary>
		/// The first call builds a new timeline from the checked grid rows. Later calls append the
		/// checked rows as new chains to the existing project file instead.
		/// </summary>
		private void Load2Timeline_Click(object sender, EventArgs e)
        {
            if (firstload == false)
            {
                this.FirstLoadTimeline();
                firstload = true;
            }
            else
            {
                // Focuses the window behind hWndDocked, sends it Ctrl+S and waits 100 ms before
                // ProjectLoadTimeline reads and edits the project file.
                SetForegroundWindow(hWndDocked);
                SendKeys.SendWait("^(s)");
                Thread.Sleep(100);
                this.ProjectLoadTimeline();
                if (NewProject == "")
                {
                    ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                }
                else
                {
                    ShotcutFileName = NewProject;
                }
                DiagnosticsProcess(ShotcutFileName);
            }
            
		}
        /// <summary>
        /// Turns every checked DGView row into a PlayList entry with running timeline positions. It
        /// appends the entries to Shotcut_Object and writes the whole list through
        /// Write2ShotcutTimeLine. Nothing is written when no row is checked.
        /// </summary>
        private void FirstLoadTimeline()
        {
            if (DGView.Rows.Count > 0)
            {
                string FileName = TreeSelectFile.FilePathName;
                TimeLine_Object.Clear();
                int AddCount = 0;
                if (DGView.Rows.Count > 0)
                {
                    foreach (DataGridViewRow Dr in DGView.Rows)
                    {
                        DataGridViewCheckBoxCell ChkBox = Dr.Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;
                        DataGridViewTextBoxCell StartTime = Dr.Cells["Start_Time"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell EndTime = Dr.Cells["End_Time"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell StartPosition = Dr.Cells["Start_Position"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell EndPosition = Dr.Cells["End_Position"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell Duration = Dr.Cells["Duration"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell ClipId = Dr.Cells["Clip_Id"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell ThumbnailImage = Dr.Cells["ImagePath"] as DataGridViewTextBoxCell;

                        if (ChkBox.Value != null)
                        {
                            if ((bool)ChkBox.Value == true)
                            {
                                PlayList playList = new PlayList();
                                playList.Clip_Id = ClipId.Value.ToString();
                                // Only the first eight characters, the time of day, are parsed. A
                                // value that does not parse throws, and nothing in this method
                                // catches it.
                                string timeStr = System.DateTime.Parse(StartTime.Value.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                                // The position is minutes*60 + seconds, and the hour is dropped:
                                // "10:02:15" gives 135.
                                float StartPostion = Convert.ToInt32(timeStr.Substring(3, 2)) * 60 + Convert.ToInt32(timeStr.Substring(6, 2));
                                playList.Start_Position = StartPostion.ToString();
                                timeStr = System.DateTime.Parse(EndTime.Value.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                                float EndPos = Convert.ToInt32(timeStr.Substring(3, 2)) * 60 + Convert.ToInt32(timeStr.Substring(6, 2));
                                playList.End_Position = EndPos.ToString();
                                playList.Start_Time = StartTime.Value.ToString();
                                playList.End_Time = EndTime.Value.ToString();
                                // The row's duration is TimeToFrames, including its extra frame,
                                // read back as a TimeSpan.
                                TimeSpan span = FramesToSpan(TimeToFrames(StartTime.Value.ToString(), EndTime.Value.ToString()));
                                playList.TimeLine_Start = global_StPosition.ToString();
                                // Positions are running tick totals kept in global_StPosition
                                // across calls. Clips of 2 s and then 3 s starting at 0 get 0 to
                                // 20,000,000 and then 20,000,000 to 50,000,000.
                                global_DurPosition = (global_StPosition) + span.Ticks;
                                playList.TimeLine_End = global_DurPosition.ToString();
                                global_StPosition = global_DurPosition;
                                // Duration and Milliseconds both hold the total milliseconds,
                                // while Minutes and Seconds hold only those components of the
                                // span.
                                playList.Duration = Convert.ToString(span.TotalMilliseconds);
                                playList.Minutes = Convert.ToString(span.Minutes);
                                playList.Seconds = Convert.ToString(span.Seconds);
                                playList.Milliseconds = Convert.ToString(span.TotalMilliseconds);
                                playList.Ticks = Convert.ToString(span.Ticks);
                                playList.ThumbnailImage = ThumbnailImage.Value.ToString();
                                playList.FilePath = FileName;
                                TimeLine_Object.Add(playList);
                                AddCount++;
                                Tot_Duration = global_StPosition;
                            }
                        }
                    }
                    // Shotcut_Object is not cleared here, so the new entries are added after the
                    // ones already loaded, and the whole list is written out.
                    if (AddCount > 0)
                    {
                        foreach (PlayList item in TimeLine_Object)
                        {
                            Shotcut_Object.Add(item);
                        }
                        if (NewProject == "")
                        {
                            ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                        }
                        else
                        {
                            ShotcutFileName = NewProject;
                        }
                        Write2ShotcutTimeLine(ShotcutFileName, Shotcut_Object, Tot_Duration);
                        tp_Details.SelectedTab = tp_Details.TabPages["tp_MetaDetails"];
                        Cursor.Current = Cursors.Default;
                        DiagnosticsProcess(ShotcutFileName);
                    }
                }
            }

        }
        /// <summary>
        /// Builds PlayList entries from the checked rows the same way FirstLoadTimeline does. Each
        /// one is then appended to the existing project file as a new chain plus a project entry,
        /// and the file is not rewritten from scratch.
        /// </summary>
        private void ProjectLoadTimeline()
        {
            if (DGView.Rows.Count > 0)
            {
                
                string FileName = TreeSelectFile.FilePathName;

                TimeLine_Object.Clear();
                int AddCount = 0;
                if (DGView.Rows.Count > 0)
                {
                    foreach (DataGridViewRow Dr in DGView.Rows)
                    {
                        DataGridViewCheckBoxCell ChkBox = Dr.Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;
                        DataGridViewTextBoxCell StartTime = Dr.Cells["Start_Time"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell EndTime = Dr.Cells["End_Time"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell StartPosition = Dr.Cells["Start_Position"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell EndPosition = Dr.Cells["End_Position"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell Duration = Dr.Cells["Duration"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell ClipId = Dr.Cells["Clip_Id"] as DataGridViewTextBoxCell;
                        DataGridViewTextBoxCell ThumbnailImage = Dr.Cells["ImagePath"] as DataGridViewTextBoxCell;

                        if (ChkBox.Value != null)
                        {
                            if ((bool)ChkBox.Value == true)
                            {
                                PlayList playList = new PlayList();
                                playList.Clip_Id = ClipId.Value.ToString();
                                string timeStr = System.DateTime.Parse(StartTime.Value.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                                float StartPostion = Convert.ToInt32(timeStr.Substring(3, 2)) * 60 + Convert.ToInt32(timeStr.Substring(6, 2));
                                playList.Start_Position = StartPostion.ToString();
                                timeStr = System.DateTime.Parse(EndTime.Value.ToString().Substring(0, 8)).ToString("HH:mm:ss");
                                float EndPos = Convert.ToInt32(timeStr.Substring(3, 2)) * 60 + Convert.ToInt32(timeStr.Substring(6, 2));
                                playList.End_Position = EndPos.ToString();
                                playList.Start_Time = StartTime.Value.ToString();
                                playList.End_Time = EndTime.Value.ToString();
                                TimeSpan span = FramesToSpan(TimeToFrames(StartTime.Value.ToString(), EndTime.Value.ToString()));
                                playList.TimeLine_Start = global_StPosition.ToString();
                                global_DurPosition = (global_StPosition) + span.Ticks;
                                playList.TimeLine_End = global_DurPosition.ToString();
                                global_StPosition = global_DurPosition;
                                playList.Duration = Convert.ToString(span.TotalMilliseconds);
                                playList.Minutes = Convert.ToString(span.Minutes);
                                playList.Seconds = Convert.ToString(span.Seconds);
                                playList.Milliseconds = Convert.ToString(span.TotalMilliseconds);
                                playList.Ticks = Convert.ToString(span.Ticks);
                                playList.ThumbnailImage = ThumbnailImage.Value.ToString();
                                playList.FilePath = FileName;
                                TimeLine_Object.Add(playList);
                                AddCount++;
                                Tot_Duration = global_StPosition;
                            }
                        }
                    }
                    if (AddCount > 0)
                    {
                        // Cleared so that Shotcut_Object holds only the clips added in this call.
                        Shotcut_Object.Clear();
                        // Counted once before the loop, from the file ShotcutFileName names on
                        // entry. Each new clip then takes the next number.
                        int ChCount = ChainValueCount(ShotcutFileName, "chain");
                        foreach (PlayList item in TimeLine_Object)
                        {
                            Shotcut_Object.Add(item);
                            string start_time = item.Start_Time.Substring(0, 11);
                            // The hour is replaced by "00" and a "0" is appended, so a Start_Time
                            // of "10:05:30:12" becomes "00:05:30:120".
                            string startTime = "00:" + start_time.Substring(3, 2) + ":" + start_time.Substring(6, 2) + ":" + start_time.Substring(9, 2) + "0";
                            string end_time = item.End_Time.Substring(0, 11);
                            string endTime = "00:" + end_time.Substring(3, 2) + ":" + end_time.Substring(6, 2) + ":" + end_time.Substring(9, 2) + "0";

                            if (NewProject == "")
                            {
                                ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                            }
                            else
                            {
                                ShotcutFileName = NewProject;
                            }

                            // Add2Chin inserts before the first existing chain, so chains added in
                            // one pass end up in reverse order. chain3 goes in first and chain4 is
                            // then placed before it.
                            Add2Chin(ShotcutFileName, "chain", ChCount, getDuration(item.FilePath), item.FilePath);
                            Add2Project("chain" + ChCount, startTime, endTime);
                            ChCount++;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Adds the whole selected tree file as one clip that starts at the file's hour. With no
        /// timeline loaded it writes a new one. Otherwise it appends a chain and project entry like
        /// ProjectLoadTimeline. Any exception shows a generic error.
        /// </summary>
        private void FirstLoadFilesBrowser()
        {
            try
            {
                string FileName = TreeSelectFile.FilePathName;
                // Needs a file name of at least ten characters. Characters 8 and 9 of it are read
                // below as the hour.
                string FileTitle = TreeSelectFile.FilePathName.Substring(TreeSelectFile.FilePathName.LastIndexOf(@"\") + 1, 10);
                TimeLine_Object.Clear();
                int AddCount = 0;
                PlayList playList = new PlayList();

                double duration = getDuration(FileName);

                string timeStr = FileTitle.Substring(8, 2);
                playList.Start_Time = timeStr + ":00:00:00";
                // The first three characters of Sec2StringFrames's result are replaced by the file
                // hour and a colon. With hour "14" the start becomes "14:00:00:00".
                playList.End_Time = timeStr + ":" + Sec2StringFrames(duration).Substring(3);
                playList.FilePath = FileName;
                TimeLine_Object.Add(playList);
                AddCount++;
                if (AddCount > 0)
                {
                    // firstload selects between writing a new timeline and adding to the one
                    // already loaded. It is set to true after the first write.
                    if (firstload == false)
                    {
                        foreach (PlayList item in TimeLine_Object)
                        {
                            Shotcut_Object.Add(item);
                        }
                        if (NewProject == "")
                        {
                            ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                        }
                        else
                        {
                            ShotcutFileName = NewProject;
                        }
                        Write2ShotcutTimeLine(ShotcutFileName, Shotcut_Object, duration);
                        tp_Details.SelectedTab = tp_Details.TabPages["tp_ProjectDetails"];
                        Cursor.Current = Cursors.Default;
                        firstload = true;
                        DiagnosticsProcess(ShotcutFileName);
                    }
                    else
                    {
                        // The start "HH:00:00:00" becomes "00:00:00:000" through the same
                        // conversion used in ProjectLoadTimeline.
                        Shotcut_Object.Clear();
                        int ChCount = ChainValueCount(ShotcutFileName, "chain");
                        foreach (PlayList item in TimeLine_Object)
                        {
                            Shotcut_Object.Add(item);
                            string start_time = item.Start_Time.Substring(0, 11);
                            string startTime = "00:" + start_time.Substring(3, 2) + ":" + start_time.Substring(6, 2) + ":" + start_time.Substring(9, 2) + "0";
                            string end_time = item.End_Time.Substring(0, 11);
                            string endTime = "00:" + end_time.Substring(3, 2) + ":" + end_time.Substring(6, 2) + ":" + end_time.Substring(9, 2) + "0";

                            if (NewProject == "")
                            {
                                ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                            }
                            else
                            {
                                ShotcutFileName = NewProject;
                            }

                            Add2Chin(ShotcutFileName, "chain", ChCount, getDuration(item.FilePath), item.FilePath);
                            Add2Project("chain" + ChCount, startTime, endTime);

                            ChCount++;
                        }
                        DiagnosticsProcess(ShotcutFileName);
                        Cursor.Current = Cursors.Default;
                        
                    }
                }
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Failed to add file to timeline......!");
            }
        }

        /// <summary>
        /// Selects the node under a right click before showing the menu, because both menu handlers
        /// read tv_Files.SelectedNode.
        /// </summary>
        private void tv_Files_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.tv_Files.SelectedNode = e.Node;

                ContextMenu cMenu = new ContextMenu();
                cMenu.MenuItems.Add(new MenuItem("&View Script", LoadFileScript_Click));
                cMenu.MenuItems.Add(new MenuItem("&Add Timeline", FromFileLoad2Timeline_Click));
                cMenu.Show(tv_Files, new System.Drawing.Point(e.X, e.Y));
     
            }
        }
        /// <summary>
        /// Shows the script text file that belongs to the selected media file in a popup. Nothing
        /// happens when the file is missing or anything throws.
        /// </summary>
        private void LoadFileScript_Click(object sender, EventArgs e)
        {
            try
            {
                string FileName = tv_Files.SelectedNode.Text;
                // The camera code is the two characters before the last four, so a name ending
                // "02.mp4" maps to the ISO 1 folder. Codes other than 01 to 04 leave CamPath
                // empty.
                string Camera = FileName.Substring(FileName.Length - 6, 2);
                string CamPath = "";
                if (Camera == "01")
                {
                    CamPath = "MASTER 1";
                }
                if (Camera == "02")
                {
                    CamPath = "ISO 1";
                }
                if (Camera == "03")
                {
                    CamPath = "MASTER 2";
                }
                if (Camera == "04")
                {
                    CamPath = "ISO 2";
                }
                string[] formats = { "yyyyMMdd" };
                DateTimeStyles style = DateTimeStyles.AdjustToUniversal;
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                // The first eight characters must be a yyyyMMdd date, or ParseExact throws and the
                // empty catch ends the method.
                DateTime theDateTime = DateTime.ParseExact(FileName.Substring(0, 8), formats, provider, style);
                // The path is Commonpath\ScriptFile\<camera folder>\<dd-MM-yyyy>\<name without its
                // last four characters>.txt.
                string path = Path.Combine(ClassCommonpath.Commonpath, "ScriptFile" + @"\" + CamPath + @"\" + theDateTime.ToString("dd-MM-yyyy") + @"\" + FileName.Substring(0, FileName.Length - 4) + ".txt");
                if (System.IO.File.Exists(path))
                {
                    FrmPopup Fp = new FrmPopup(System.IO.File.ReadAllText(path));
                    Fp.ShowDialog();
                }
            }
            catch { }
        }
        /// <summary>
        /// Reads the selected file's script, splits it into clips at its time stamps, appends those
        /// clips to Shotcut_Object and writes the whole timeline. Nothing is added when the script
        /// file does not exist.
        /// </summary>
        private void FromFileLoad2Timeline_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int curPos;
                string StartTime = "", EndTime = "", Subject = "", slug = "";
                int Scount = 0;
                string FilewithFullPath = tv_Files.SelectedNode.FullPath;
                string FileName = tv_Files.SelectedNode.Text;
                string Camera = FileName.Substring(FileName.Length - 6, 2);
                // A line counts as a time stamp line when it contains "[ " followed by the file's
                // two-digit hour, taken from characters 8 and 9 of the name.
                string HoursF = "[ " + FileName.Substring(8, 2);
                string HoursFM = FileName.Substring(8, 2);
                string SlugSearch = "[ CLIPNAME";
                string CamPath = "";
                if (Camera == "01")
                {
                    CamPath = "MASTER 1";
                }
                if (Camera == "02")
                {
                    CamPath = "ISO 1";
                }
                if (Camera == "03")
                {
                    CamPath = "MASTER 2";
                }
                if (Camera == "04")
                {
                    CamPath = "ISO 2";
                }
                string[] formats = { "yyyyMMdd" };
                DateTimeStyles style = DateTimeStyles.AdjustToUniversal;
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                DateTime theDateTime = DateTime.ParseExact(FileName.Substring(0, 8), formats, provider, style);
                PlayList playList = new PlayList();
                string path = Path.Combine(ClassCommonpath.Commonpath, "ScriptFile" + @"\" + CamPath + @"\" + theDateTime.ToString("dd-MM-yyyy") + @"\" + FileName.Substring(0, FileName.Length - 4) + ".txt");
                if (System.IO.File.Exists(path))
                {
                    File_Object.Clear();
                    using (StreamReader reader = new StreamReader(path))
                    {
                        while (reader.Peek() >= 0)
                        {
                            string ShowLine = reader.ReadLine();
                            curPos = ShowLine.IndexOf(HoursF);
                            if (curPos >= 0)
                            {
                                // The 12-character time is taken from the first place the hour
                                // digits appear in the line.
                                curPos = ShowLine.IndexOf(HoursFM);
                                if (curPos >= 0)
                                {
                                    // The first stamp only sets StartTime. After that, each stamp
                                    // closes a clip from the previous stamp to itself and becomes
                                    // the next start, because Scount is reset to 0 and then raised
                                    // to 1. Stamps T1, T2 and T3 give clips T1 to T2 and T2 to T3.
                                    if (Scount == 1)
                                    {
                                        playList.Start_Time = StartTime;
                                        playList.End_Time = ShowLine.Substring(curPos, 12);
                                        EndTime = ShowLine.Substring(curPos, 12);
                                        Scount = 0;
                                        StartTime = EndTime;
                                        Subject = "";
                                        playList.FilePath = FilewithFullPath;
                                        File_Object.Add(playList);
                                        playList = new PlayList();
                                    }
                                    else
                                    {
                                        StartTime = ShowLine.Substring(curPos, 12);
                                    }
                                    Scount++;
                                }
                                curPos = ShowLine.IndexOf(SlugSearch);
                                if (curPos >= 0)
                                {
                                    slug = ShowLine.Substring(curPos);
                                    curPos = slug.IndexOf("]") + 1;
                                    slug = slug.Substring(0, curPos);
                                }
                            }
                            else
                            {
                                Subject = Subject + ShowLine + Environment.NewLine;
                            }
                        }
                        // After the last line, one more clip runs from the last stamp to
                        // HH:59:59:00. It is added even when the script had no stamps, and then
                        // its start is empty.
                        playList.Start_Time = StartTime;
                        playList.End_Time = HoursFM + ":" + "59" + ":" + "59" + ":" + "00";
                        playList.FilePath = FilewithFullPath;
                        File_Object.Add(playList);
                    }
                    foreach (PlayList item in File_Object)
                    {
                        Shotcut_Object.Add(item);
                    }
                    if (NewProject == "")
                    {
                        ShotcutFileName = Path.GetFullPath("C:\\Encoder" + "\\" + "ShotcutTimeline.mlt");
                    }
                    else
                    {
                        ShotcutFileName = NewProject;
                    }
                    // Writes the whole Shotcut_Object list, old entries included, with whatever
                    // Tot_Duration an earlier load left.
                    Write2ShotcutTimeLine(ShotcutFileName, Shotcut_Object, Tot_Duration);

                    tp_Details.SelectedTab = tp_Details.TabPages["tp_ProjectDetails"];
                    Cursor.Current = Cursors.Default;
                    firstload = true;
                    DiagnosticsProcess(ShotcutFileName);
                }
            }
            catch
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
