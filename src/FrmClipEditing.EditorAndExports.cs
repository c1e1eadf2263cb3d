/*
 * Drives an embedded shotcut.exe editor and the clip grid. Clip rows picked from the thumbnail
 * list are read from tb_MetaDataEntry, turned into PlayList items laid end to end on a tick-based
 * timeline, and written to an .mlt project file. The editor is then relaunched on that file, and
 * its main window is re-parented into the ShotcutTimeline control and kept sized to it.
 * LoadProcess and DiagnosticsProcess share the dockProcess, hWndDocked and hWndOriginalParent
 * fields, and each kills running shotcut processes before starting a new one. Checked grid rows
 * can have Delete_Status set to 0 or be exported to PDF, while the Excel export writes every row;
 * static helpers format seconds or ticks as zero-padded clock strings and parse "hh:mm:ss:ff"
 * strings at 25 frames per second.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Excel = Microsoft.Office.Interop.Excel;
using System.Threading;

namespace LiveEditor
{
    public partial class FrmClipEditing : Form
    {
        /// <summary>
        /// Appends an entry element carrying producer, in and out attributes to each playlist whose
        /// shotcut:name property reads V1. The file used is NewProject, or the fixed
        /// ShotcutTimeline.mlt path when NewProject is empty. The three arguments are written
        /// unchanged as attribute strings, so the caller must already format in and out the way the
        /// project file expects.
        /// </summary>
        public void Add2Project(string chain, string intime, string outtime)
        {
            Boolean playlist_status = false;

            string LoadFile = "";
            if (NewProject == "")
            { LoadFile = Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt"); }
            else { LoadFile = NewProject; }

            XmlDocument doc = new XmlDocument();
            doc.Load(LoadFile);
            XmlElement root = doc.DocumentElement;
            XmlNodeList playlist_element = doc.GetElementsByTagName("playlist");

            if (File.Exists(LoadFile))
            {
                doc.Load(LoadFile);

                // playlist_status is set only by the V1 name property and is cleared after every
                // child, so exactly the property child that matched triggers the append, and the
                // new entry goes to the end of that playlist's children.
                foreach (XmlNode playlist in playlist_element)
                {

                    foreach (XmlNode node in playlist)
                    {
                        switch (node.Name)
                        {
                            case "property":
                                // Attributes["name"] is read without a check, so every property
                                // child of a playlist is expected to carry a name attribute.
                                if (node.Attributes["name"].Value == "shotcut:name")
                                {

                                    if (node.InnerText == "V1")
                                        playlist_status = true;
                                }

                                break;

                            case "entry":
                                break;
                        }

                        if (playlist_status)
                        {
                            XmlElement item = doc.CreateElement("entry");
                            item.SetAttribute("producer", chain);
                            item.SetAttribute("in", intime);
                            item.SetAttribute("out", outtime);
                            playlist.AppendChild(item);
                        }
                        playlist_status = false;
                    }

                    // The file is saved once per playlist visited, whether or not anything was
                    // appended, so a project without a V1 playlist is rewritten unchanged.
                    doc.Save(LoadFile);
                }
            }
        }

        /// <summary>
        /// Restarts shotcut.exe on LoadTimeline.mlt and docks its main window into ShotcutTimeline.
        /// Unlike DiagnosticsProcess, it also empties Shotcut_Object, discarding the clip list
        /// built by ListViewSelect. Any exception ends the docking without a message, with TopMost
        /// and the cursor restored.
        /// </summary>
        private void LoadProcess()
        {

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Process[] processes = null;
                // Every process named shotcut is killed, not only the one this form started
                // earlier.
                processes = Process.GetProcessesByName("shotcut");
                foreach (Process p in processes)
                    p.Kill();

                // hWndDocked must be zeroed here because the wait loop below runs only while it is
                // zero; a leftover handle from the killed instance would skip the wait and dock a
                // window that no longer exists.
                if (hWndDocked != IntPtr.Zero)
                {
                    hWndParent = IntPtr.Zero;
                    hWndDocked = IntPtr.Zero;
                }

                this.TopMost = true;
                Shotcut_Object.Clear();
                startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                startInfo.UseShellExecute = true;
                startInfo.FileName = @"C:\Encoder\shotcut.exe";
                startInfo.Arguments = @"C:\Encoder\LoadTimeline.mlt";
                startInfo.CreateNoWindow = true;

                dockProcess = new Process();
                dockProcess = System.Diagnostics.Process.Start(startInfo);

                System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(1).TotalMilliseconds);

                // Polls until the new process reports a main window handle. Refresh is needed
                // because Process caches MainWindowHandle. If the process exits first, the method
                // returns with nothing docked and hWndDocked still zero.
                while (hWndDocked == IntPtr.Zero)
                {
                    dockProcess.WaitForInputIdle();
                    dockProcess.Refresh();

                    if (dockProcess.HasExited)
                    {
                        this.TopMost = false;
                        Cursor.Current = Cursors.Default;
                        return;
                    }

                    hWndDocked = dockProcess.MainWindowHandle;
                }

                IntPtr parentHandle = dockProcess.MainWindowHandle;

                // The handler is removed before it is added, so restarts leave a single one.
                this.SizeChanged -= new System.EventHandler(ShotcutTimeline_Resize);
                this.SizeChanged += new System.EventHandler(ShotcutTimeline_Resize);

                // The docked window is made a child of the ShotcutTimeline control, and the value
                // SetParent returns is kept in hWndOriginalParent.
                hWndOriginalParent = SetParent(hWndDocked, ShotcutTimeline.Handle);

                // Calling the resize handler directly sizes the window once now; later form
                // resizes reach it through the SizeChanged subscription.
                ShotcutTimeline_Resize(new System.Object(), new System.EventArgs());

                Cursor.Current = Cursors.Default;
                this.TopMost = false;

            }
            catch
            {
                this.TopMost = false;
                Cursor.Current = Cursors.Default;
            }

            this.TopMost = false;
        }

        /// <summary>
        /// Runs the same kill, relaunch and dock sequence as LoadProcess, but opens the given
        /// project file and leaves Shotcut_Object untouched, so ListViewSelect can write a timeline
        /// from that list and then show it.
        /// </summary>
        private void DiagnosticsProcess(string LoadFile)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Process[] processes = null;
                processes = Process.GetProcessesByName("shotcut");
                foreach (Process p in processes)
                    p.Kill();

                if (hWndDocked != IntPtr.Zero)
                {
                    hWndParent = IntPtr.Zero;
                    hWndDocked = IntPtr.Zero;
                }

                this.TopMost = true;
                startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.UseShellExecute = true;
                startInfo.FileName = @"C:\Encoder\shotcut.exe";
                startInfo.Arguments = LoadFile;
                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                startInfo.CreateNoWindow = true;

                dockProcess = new Process();
                dockProcess = System.Diagnostics.Process.Start(startInfo);

                System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(1).TotalMilliseconds);

                while (hWndDocked == IntPtr.Zero)
                {
                    dockProcess.WaitForInputIdle();
                    dockProcess.Refresh();

                    if (dockProcess.HasExited)
                    {
                        this.TopMost = false;
                        Cursor.Current = Cursors.Default;
                        return;
                    }

                    hWndDocked = dockProcess.MainWindowHandle;
                }

                IntPtr parentHandle = dockProcess.MainWindowHandle;

                this.SizeChanged -= new System.EventHandler(ShotcutTimeline_Resize);
                this.SizeChanged += new System.EventHandler(ShotcutTimeline_Resize);

                hWndOriginalParent = SetParent(hWndDocked, ShotcutTimeline.Handle);

                ShotcutTimeline_Resize(new System.Object(), new System.EventArgs());

                this.TopMost = false;
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                this.TopMost = false;
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Places the docked window 9 pixels left of and above the control's origin and makes it 22
        /// pixels wider and 7 taller than the control; an 800 by 600 control gives an 822 by 607
        /// window at (-9, -9). It is subscribed only after docking has set hWndDocked.
        /// </summary>
        private void ShotcutTimeline_Resize(object sender, System.EventArgs e)
        {
            MoveWindow(hWndDocked, -9, -9, ShotcutTimeline.Width + 22, ShotcutTimeline.Height + 7, true);
        }

        /// <summary>
        /// Sets Delete_Status to 0 for every checked grid row, matched by its Row_Id and Clip_Id,
        /// with one UPDATE per row, then reloads the grid once through PopulateGDView. A null
        /// checkbox value counts as unchecked.
        /// </summary>
        private void Delete_Click(object sender, System.EventArgs e)
        {
            if (DGView.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in DGView.Rows)
                {
                    DataGridViewCheckBoxCell cell = row.Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;

                    if (cell.Value != null)
                    {
                        if ((Boolean)cell.Value)
                        {
                            String Row_Id = row.Cells["Row_Id"].Value.ToString();
                            String Clip_Id = row.Cells["Clip_Id"].Value.ToString();

                            string query = "";
                            // Clip_Id is cast to NUMERIC(18,0) in SQL before the comparison, so
                            // the string parameter is matched by numeric value rather than as
                            // text.
                            query = "UPDATE tb_MetaDataEntry SET Delete_Status=0 WHERE Row_Id= @Row_Id and  CAST(Clip_Id AS NUMERIC(18,0)) = @Clip_Id ";
                            // The shared PublicModule.thisConnection is opened and closed around
                            // each row, so it must be closed when this handler starts, or Open
                            // throws.
                            PublicModule.thisConnection.Open();
                            SqlCommand cmd = new SqlCommand(query, PublicModule.thisConnection);
                            cmd.Parameters.AddWithValue("@Row_Id", Row_Id);
                            cmd.Parameters.AddWithValue("@Clip_Id", Clip_Id);
                            cmd.ExecuteNonQuery();
                            PublicModule.thisConnection.Close();
                            cmd.Dispose();
                        }
                    }
                }
                PopulateGDView();
            }
        }

        private void ViewScript_Click(object sender, System.EventArgs e)
        {
            // RowSelect must be below the grid's row count; the selected row's ClipMetadata text
            // goes to a modal FrmPopup.
            if (RowSelect < DGView.RowCount)
            {
                FrmPopup popup = new FrmPopup(DGView.Rows[RowSelect].Cells["ClipMetadata"].Value.ToString());
                popup.ShowDialog();
            }

        }
        private void ProjectScript_Click(object sender, System.EventArgs e)
        {
            // Works like ViewScript_Click, but indexes ProjecGridView with the same RowSelect and
            // shows its PMetaData cell.
            if (RowSelect < ProjecGridView.RowCount)
            {
                FrmPopup popup = new FrmPopup(ProjecGridView.Rows[RowSelect].Cells["PMetaData"].Value.ToString());
                popup.ShowDialog();
            }

        }
        /// <summary>
        /// Asks before closing. Yes kills every running process named shotcut, including the docked
        /// one, and lets the form close even if killing fails, after showing the error. No cancels
        /// the close.
        /// </summary>
        private void FrmClipEditing_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            DialogResult dr = MessageBox.Show("Do you want to close this application?.", "Exit Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr == DialogResult.Yes)
            {
                try
                {
                    Process[] processes = null;
                    processes = Process.GetProcessesByName("shotcut");
                    foreach (Process p in processes)
                        p.Kill();
                }
                catch (Exception E)
                {
                    MessageBox.Show(E.Message, "Player", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Formats a tick count as HH:MM:SS.mmm by splitting whole milliseconds with DivRem. For
        /// example, 3,723,456 ms gives h 1, mi 2, s 3 and f 456, so "01:02:03.456". Hours are not
        /// wrapped at 24.
        /// </summary>
        private string ConvertTimeToStr(long time)
        {
            int ms = (int)(time / TimeSpan.TicksPerMillisecond);

            int mi;
            int h = Math.DivRem(ms, 3600000, out mi);
            int s;
            mi = Math.DivRem(mi, 60000, out s);
            int f;
            s = Math.DivRem(s, 1000, out f);

            // The millisecond part goes through IntToStr: values under 10 get one leading zero (7
            // gives "07"), 10 to 99 get one through Sec2Zero (45 gives "045"), and larger values
            // stay as they are.
            string result = IntToStr2(h) + ":" + IntToStr2(mi) + ":" + IntToStr2(s) + "." + IntToStr(f);
            return result;
        }

        /// <summary>
        /// Uses the same split as ConvertTimeToStr with the hour field dropped, so any whole hours
        /// vanish: 3,723,456 ms gives "02:03.456".
        /// </summary>
        private string ConvertTimeToStrNoHour(long time)
        {
            int ms = (int)(time / TimeSpan.TicksPerMillisecond);
            int mi;
            int h = Math.DivRem(ms, 3600000, out mi);
            int s;
            mi = Math.DivRem(mi, 60000, out s);
            int f;
            s = Math.DivRem(s, 1000, out f);

            string result = IntToStr2(mi) + ":" + IntToStr2(s) + "." + IntToStr(f);
            return result;
        }

        /// <summary>
        /// Pads 0 to 9 to two digits; 10 and above are returned as they are.
        /// </summary>
        private string IntToStr2(int val)
        {
            if (val < 10) return "0" + val.ToString();
            else return val.ToString();
        }

        private string IntToStr(int val)
        {
            if (val < 10) return "0" + val.ToString();
            else return Sec2Zero(val);
        }
        /// <summary>
        /// Adds one zero below 100, so 42 gives "042" and 7 gives "07".
        /// </summary>
        private string IntToStr3(int val)
        {
            if (val < 100) return "0" + val.ToString();
            else return val.ToString();
        }

        /// <summary>
        /// Returns HH:MM:SS:FF. The frame part is the fraction of a second at 25 frames per second.
        /// </summary>
        public static String Sec2StringFrames(double seconds)//if actual frame using function
        {
            double secs = seconds;
            int h = (int)(secs / 3600);
            secs %= 3600;
            int m = (int)(secs / 60);
            secs %= 60;
            int milliseconds = (int)Math.Round(secs * 1000);
            // For 3725.5 seconds: h is 1 with 125.5 left, m is 2 with 5.5 left, milliseconds are
            // 5500, and frames are 500*25/1000 = 12, giving "01:02:05:12". Integer division
            // truncates partial frames, so 5.99 seconds gives 990*25/1000 = 24.
            int frames = ((milliseconds % 1000) * 25) / 1000;

            string sSecs = ((int)secs).ToString();
            String sMins = m.ToString();
            String sHours = h.ToString();
            String sFrames = frames.ToString();

            if (h < 10) { sHours = sHours.Insert(0, "0"); }
            if (m < 10) { sMins = sMins.Insert(0, "0"); }
            // The padding test uses the fractional secs, so 9.7 seconds still counts as below 10
            // and prints "09".
            if (secs < 10) { sSecs = sSecs.Insert(0, "0"); }
            if (frames < 10) { sFrames = sFrames.Insert(0, "0"); }
            string FinalResult = sHours + ":" + sMins + ":" + sSecs + ":" + sFrames;
            return FinalResult;
        }

        /// <summary>
        /// Works like Sec2StringFrames but rounds the fraction to the nearest frame;
        /// Convert.ToInt32 rounds halves to even, so a 0.5 fraction gives 12.5 and then 12. When
        /// rounding reaches 25, the seconds go up by one and frames become 0: 5.99 s gives fraction
        /// 0.99, then 24.75, then 25, so "00:00:06:00" where Sec2StringFrames gives "00:00:05:24".
        /// </summary>
        public static String Sec2StringFramestruncate(double seconds)//if fractional frames using function
        {
            double secs = seconds;
            int h = (int)(secs / 3600);
            secs %= 3600;
            int m = (int)(secs / 60);
            secs %= 60;
            double fraction = 0, totfrms = 0;

            fraction = secs - (int)secs;
            totfrms = Convert.ToInt32(Math.Round(fraction, 3) * 25);
            if (totfrms > 24)
            {
                secs = (int)secs + 1;
                totfrms = totfrms % 25;
            }

            string sSecs = ((int)secs).ToString();
            String sMins = m.ToString();
            String sHours = h.ToString();
            String sFrames = totfrms.ToString();

            if (h < 10) { sHours = sHours.Insert(0, "0"); }
            if (m < 10) { sMins = sMins.Insert(0, "0"); }
            if (secs < 10) { sSecs = sSecs.Insert(0, "0"); }
            if (totfrms < 10) { sFrames = sFrames.Insert(0, "0"); }
            string FinalResult = sHours + ":" + sMins + ":" + sSecs + ":" + sFrames;
            return FinalResult;
        }

        /// <summary>
        /// Parses a fixed-position "hh:mm:ss:ff" string: two digits each at offsets 0, 3 and 6,
        /// plus a frame count divided by 25 and rounded to 3 decimals. "00:01:02:12" gives 60 + 2 +
        /// 0.48 = 62.48. Strings that are too short, or non-digits at those offsets, throw from
        /// Substring or Convert.
        /// </summary>
        private static double TotalSecond(string time)//It converts string value time to double value seconds only
        {
            double result = 0;

            int h = Convert.ToInt32(time.Substring(0, 2)) * 3600;
            int m = Convert.ToInt32(time.Substring(3, 2)) * 60;
            int s = Convert.ToInt32(time.Substring(6, 2));
            // A seconds field above 59 carries its whole minute (60 seconds) out of the field.
            if (s > 59)
            {
                m = m + 60;
                s = s - 60;
            }
            // Substring(9) takes the rest of the string, so a frame field of any length is
            // accepted.
            decimal dec = Math.Round(Convert.ToDecimal(time.Substring(9)) / 25, 3);
            result = h + m + s + Convert.ToDouble(dec);
            return result;
        }

        /// <summary>
        /// Left-pads with zeros by magnitude: 45 gives "045" and 123 stays "123". Below 10 both
        /// inserts apply, so 7 gives "0007"; IntToStr only calls it for values of 10 and up.
        /// </summary>
        public static string Sec2Zero(double Milliseconds)
        {
            string sMilli = Milliseconds.ToString();
            if (Milliseconds < 100)
            {
                sMilli = sMilli.Insert(0, "0");
            }
            if (Milliseconds < 10)
            {
                sMilli = sMilli.Insert(0, "00");
            }
            return sMilli;
        }

        /// <summary>
        /// Returns whole seconds only: 3725.9 gives "01:02:05", because the int cast drops the
        /// fraction instead of rounding it.
        /// </summary>
        public static String Sec2String(double seconds)
        {
            double secs = seconds;
            int h = (int)(secs / 3600);
            secs %= 3600;
            int m = (int)(secs / 60);
            secs %= 60;

            string sSecs = ((int)secs).ToString();
            String sMins = m.ToString();
            String sHours = h.ToString();

            if (h < 10) { sHours = sHours.Insert(0, "0"); }
            if (m < 10) { sMins = sMins.Insert(0, "0"); }
            if (secs < 10) { sSecs = sSecs.Insert(0, "0"); }
            string FinalResult = sHours + ":" + sMins + ":" + sSecs;
            return FinalResult;
        }

        private void LVClipThumbnail_DoubleClick(object sender, EventArgs e)
        {
            // The Tag of the first selected item is used as the Clip_Id, so an item must be
            // selected when the double-click arrives.
            ListViewSelect(LVClipThumbnail.SelectedItems[0].Tag.ToString());
        }

        /// <summary>
        /// After confirmation, reads the rows for one Clip_Id of the source named by the parent of
        /// the selected tree node. It appends a PlayList for each row to Shotcut_Object, writes
        /// that list as the project timeline and relaunches the docked editor on it. Shotcut_Object
        /// is appended to here and not cleared; LoadProcess is where it is emptied.
        /// </summary>
        private void ListViewSelect(string ListSelect)
        {
            DialogResult dr = MessageBox.Show("Do you want to clear the project and load the meta data clip list...?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr == DialogResult.Yes)
            {
                String sQuery = "Select Clip_Id,Start_Time,End_Time,Start_Position,End_Position,Duration,Thumbnail,ThumbnailImage,ClipGroup_Name from tb_MetaDataEntry where Clip_Id=@Clip_Id and Source_Name= @Source_Name";
                PublicModule.thisConnection.Open();
                SqlCommand cmd = new SqlCommand(sQuery, PublicModule.thisConnection);
                try
                {
                    cmd.Parameters.AddWithValue("@Clip_Id", ListSelect);
                    // tv_Files.SelectedNode must be a child node, because its parent's text is
                    // used as the Source_Name.
                    cmd.Parameters.AddWithValue("@Source_Name", tv_Files.SelectedNode.Parent.Text);
                    String FilePath = TreeSelectFile.FilePathName;

                    using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                    {
                        using (DataTable table = new DataTable())
                        {
                            adapter.Fill(table);

                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                PlayList playList = new PlayList();

                                playList.Clip_Id = table.Rows[i]["Clip_Id"].ToString();
                                string start_Position = table.Rows[i]["Start_Time"].ToString();
                                // Only the first eight characters are kept and reparsed to
                                // HH:mm:ss, which drops any fraction of a second.
                                start_Position = DateTime.Parse(start_Position.Substring(0, 8)).ToString("HH:mm:ss"); //("00:15:47.2300000");

                                // Start_Position is minutes*60 + seconds and leaves out the hour
                                // field, so the sample 00:15:47 gives 15*60 + 47 = 947.
                                float StPos = (Convert.ToInt32(start_Position.Substring(3, 2)) * 60) + (Convert.ToInt32(start_Position.Substring(6, 2)));
                                playList.Start_Position = StPos.ToString();

                                string end_Position = table.Rows[i]["End_Time"].ToString();
                                end_Position = DateTime.Parse(end_Position.Substring(0, 8)).ToString("HH:mm:ss"); //("00:16:11.4640000");
                                float EndPos = (Convert.ToInt32(end_Position.Substring(3, 2)) * 60) + (Convert.ToInt32(end_Position.Substring(6, 2)));
                                playList.End_Position = EndPos.ToString();

                                playList.Start_Time = table.Rows[i]["Start_Time"].ToString();
                                playList.End_Time = table.Rows[i]["End_Time"].ToString();

                                // TimeToFrames must return "hh:mm:ss:ff", ff in 25ths of a second.
                                // This span is the clip's length.
                                TimeSpan span = FramesToSpan(TimeToFrames(table.Rows[i]["Start_Time"].ToString(), table.Rows[i]["End_Time"].ToString()));

                                // global_StPosition is a running tick offset: each clip starts
                                // where the previous one ended, and the offset then advances by
                                // the clip's span. Two clips of 10 s and 5 s starting from zero
                                // span 0 to 100,000,000 ticks and 100,000,000 to 150,000,000.
                                // Nothing here resets it, so repeated loads keep extending the
                                // same offset.
                                playList.TimeLine_Start = (global_StPosition).ToString();
                                global_DurPosition = (global_StPosition + span.Ticks);
                                playList.TimeLine_End = (global_DurPosition).ToString();
                                global_StPosition = global_DurPosition;

                                // Duration and Milliseconds both hold the span's total
                                // milliseconds, while Minutes and Seconds hold only those
                                // components; a 75.5 s span gives 75500, 1 and 15.
                                playList.Duration = Convert.ToString(span.TotalMilliseconds);
                                playList.Minutes = Convert.ToString(span.Minutes);
                                playList.Seconds = Convert.ToString(span.Seconds);
                                playList.Milliseconds = Convert.ToString(span.TotalMilliseconds);

                                playList.Ticks = Convert.ToString(span.Ticks);

                                playList.ThumbnailImage = table.Rows[i]["ThumbnailImage"].ToString();

                                playList.FilePath = FilePath;

                                Shotcut_Object.Add(playList);
                            }
                        }
                    }
                }
                finally
                {
                    PublicModule.thisConnection.Close();
                }
                
                // The finally above has closed the connection. Both catch and finally close it
                // again, which does nothing, and dispose the command, on success and on failure.
                try
                {

                    Cursor = Cursors.WaitCursor;

                    if (NewProject == "")
                    { ShotcutFileName = Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt"); }
                    else { ShotcutFileName = NewProject; }

                    // Write2ShotcutTimeLine produces the project file from the accumulated list
                    // and Tot_Duration, and DiagnosticsProcess then starts the editor on that same
                    // file, so the write must finish before the relaunch.
                    Write2ShotcutTimeLine(ShotcutFileName, Shotcut_Object, Tot_Duration);
                    DiagnosticsProcess(ShotcutFileName);
                }
                catch
                {
                    PublicModule.thisConnection.Close();
                    cmd.Dispose();
                    MessageBox.Show("Failed to load XML file......!");
                    Cursor = Cursors.Default;
                }
                finally
                {
                    PublicModule.thisConnection.Close();
                    cmd.Dispose();
                    Cursor = Cursors.Default;
                }
            }
            Cursor = Cursors.Default;
        }

        private void DGView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the 1-based row number in each row's header, 10 pixels right of and 4 down
            // from the row's top-left corner.
            using (SolidBrush brush = new SolidBrush(DGView.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.InheritedRowStyle.Font, brush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 4);
            }
        }
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            //HeaderCheckBox clicked
            foreach (DataGridViewRow row in DGView.Rows)
            {
                // Copies the header checkbox state to every row's checkBoxColumn cell, whichever
                // state it is in.
                DataGridViewCheckBoxCell cell = row.Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;
                cell.Value = headerCheckBox.Checked;//set value based on header check box
            }

        }

        private void DGView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            //DGView cell click
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                bool allChecked = true;
                foreach (DataGridViewRow row in DGView.Rows)
                {
                    if (!Convert.ToBoolean(row.Cells["checkBoxColumn"].EditedFormattedValue))//check if all records are checked
                    {
                        allChecked = false;
                        break;
                    }
                }
            }
        }

        private void DGView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            //DGView cell content click
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
            {
                DataGridViewCheckBoxCell chk = DGView.Rows[e.RowIndex].Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;
                DGView.BeginEdit(true);
                if (chk.Value == null || !(bool)chk.Value)
                {
                    chk.Value = true;
                }
                else
                {
                    chk.Value = false;
                }
                DGView.EndEdit();
            }
        }
        /// <summary>
        /// Builds a five-column PDF table of the checked rows and saves it in the user's Downloads
        /// folder. Any exception is swallowed without a message.
        /// </summary>
        private void ts_ExportPDF_Click(object sender, EventArgs e)
        {
            try
            {

                if (DGView.Rows.Count > 0)
                {
                    PdfPTable pdftable = new PdfPTable(5);
                    //custom cell 
                    pdftable.DefaultCell.Padding = 3;
                    pdftable.WidthPercentage = 90;
                    pdftable.HorizontalAlignment = Element.ALIGN_CENTER;
                    pdftable.DefaultCell.BorderWidth = 1;

                    Cursor = Cursors.WaitCursor;
                    // Header cells follow the grid's column order, while each row's data cells are
                    // added in the fixed order Start_Time, End_Time, Duration, Clip_Name,
                    // ClipMetadata. PdfPTable fills cells left to right in rows of five, so labels
                    // match data only while the grid shows those columns in that order.
                    foreach (DataGridViewColumn col in DGView.Columns)
                    {
                        if (col.HeaderText == "Start Time" || col.HeaderText == "End Time" || col.HeaderText == "Duration"
                        || col.HeaderText == "Clip Name" || col.HeaderText == "Clip Metadata")
                        {
                            PdfPCell pdfcell = new PdfPCell(new Phrase(col.HeaderText));
                            pdfcell.BackgroundColor = new iTextSharp.text.BaseColor(240, 240, 240);
                            pdftable.AddCell(pdfcell);
                        }
                    }

                    foreach (DataGridViewRow row in DGView.Rows)
                    {
                        DataGridViewCheckBoxCell cell = row.Cells["checkBoxColumn"] as DataGridViewCheckBoxCell;

                        if (cell.Value != null)
                        {
                            if ((Boolean)cell.Value)
                            {
                                DataGridViewTextBoxCell startTimeCell = row.Cells["Start_Time"] as DataGridViewTextBoxCell;
                                pdftable.AddCell(startTimeCell.Value.ToString());

                                DataGridViewTextBoxCell endTimeCell = row.Cells["End_Time"] as DataGridViewTextBoxCell;
                                pdftable.AddCell(endTimeCell.Value.ToString());

                                DataGridViewTextBoxCell durationCell = row.Cells["Duration"] as DataGridViewTextBoxCell;
                                pdftable.AddCell(durationCell.Value.ToString());

                                DataGridViewTextBoxCell clipNameCell = row.Cells["Clip_Name"] as DataGridViewTextBoxCell;
                                pdftable.AddCell(clipNameCell.Value.ToString());

                                DataGridViewTextBoxCell metadataCell = row.Cells["ClipMetadata"] as DataGridViewTextBoxCell;
                                pdftable.AddCell(metadataCell.Value.ToString());

                            }
                        }
                    }
                    string pathString;
                    pathString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                    var pathName = Path.Combine(pathString, "Downloads\\");

                    if (!System.IO.Directory.Exists(pathName))
                    {
                        System.IO.Directory.CreateDirectory(pathName);
                    }

                    // FileMode.Create replaces an existing file, so two exports within the same
                    // second leave only the later one.
                    using (FileStream stream = new FileStream(pathName + DateTime.Now.ToString("dd-MM-yyyy") + "_" + DateTime.Now.ToString("HHmmss") + "_MetaDataExport.pdf", FileMode.Create))
                    {

                        Document pdfDoc = new Document(PageSize.A2, 10, 10, 10, 0);

                        PdfWriter writer = PdfWriter.GetInstance(pdfDoc, stream);

                        // The document has to be opened after PdfWriter is bound to it and before
                        // Add; Close writes the finished PDF to the stream.
                        pdfDoc.Open();

                        pdfDoc.Add(pdftable);
                        pdfDoc.Close();
                        stream.Close();
                        Cursor = Cursors.Default;
                        MessageBox.Show("Export to pdf successfully", "Export to PDF", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the headers and every grid row, checked or not, to a new workbook through Excel
        /// automation and saves it as .xlsx in Downloads. Exceptions are not caught here.
        /// </summary>
        private void ts_Excel_Click(object sender, EventArgs e)
        {
            if (DGView.Rows.Count > 0)
            {
                Cursor = Cursors.WaitCursor;
                string pathString;
                pathString = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                var pathName = Path.Combine(pathString, "Downloads\\");

                if (!System.IO.Directory.Exists(pathName))
                {
                    System.IO.Directory.CreateDirectory(pathName);
                }
                pathName = (pathName
                       + DateTime.Now.ToString("dd-MM-yyyy") + "_" + DateTime.Now.ToString("HHmmss") + "_MetaDataExport.xlsx");

                Excel.Application oXL;
                Excel._Workbook oWB;

                Excel._Worksheet oSheet;
                oXL = new Excel.Application();
                oWB = oXL.Workbooks.Add();
                oXL.Visible = false;

                //Get a reference to the first worksheet.
                oSheet = oWB.Sheets["Sheet1"];

                //Rename the worksheet.
                oSheet = oWB.ActiveSheet;
                oSheet.Name = "MetaData Export";

                // Left-aligns columns C to E for the first 1000 rows, regardless of where the
                // exported columns land.
                oSheet.Range["C1", "E1000"].Cells.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

                for (int i = 0; i < DGView.Columns.Count; i++)
                {
                    if (DGView.Columns[i].HeaderText == "Start Time" || DGView.Columns[i].HeaderText == "End Time" || DGView.Columns[i].HeaderText == "Duration"
                        || DGView.Columns[i].HeaderText == "Clip Name" || DGView.Columns[i].HeaderText == "Clip Metadata")
                    {
                        // Grid index i is used unchanged as the sheet column number, so exported
                        // values keep their grid positions and skipped grid columns leave empty
                        // sheet columns between them.
                        oSheet.Cells[1, i] = DGView.Columns[i].HeaderText;


                        if (DGView.Columns[i].HeaderText == "Clip Name")
                        {
                            oSheet.Cells[1, i].ColumnWidth = 35;
                        }
                        else if (DGView.Columns[i].HeaderText == "Clip Metadata") { oSheet.Cells[1, i].ColumnWidth = 100; }
                        else
                        {
                            oSheet.Cells[1, i].ColumnWidth = 18;
                        }
                    }
                }


                // Data starts at sheet row 2 because row 1 holds the headers.
                for (int i = 0; i < DGView.Rows.Count; i++)
                {
                    for (int j = 0; j < DGView.Columns.Count; j++)
                    {
                        if (DGView.Columns[j].HeaderText == "Start Time" || DGView.Columns[j].HeaderText == "End Time" || DGView.Columns[j].HeaderText == "Duration"
                        || DGView.Columns[j].HeaderText == "Clip Name" || DGView.Columns[j].HeaderText == "Clip Metadata")
                        {
                            oSheet.Cells[(i + 2), j] = DGView.Rows[i].Cells[j].Value.ToString();
                        }
                    }
                }

                oWB.SaveAs(pathName, Type.Missing,
                   Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                   Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing,
                   Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                oXL.Quit();

                Cursor = Cursors.Default;
                MessageBox.Show("Export to Excel successfully", "Export to Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void LVClipThumbnail_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A left-button drag of a thumbnail runs the same confirmed load as a double-click.
            if (e.Button == MouseButtons.Left)
            {
                ListViewSelect(LVClipThumbnail.SelectedItems[0].Tag.ToString());
            }
        }

        private void btn_FolderView_Click(object sender, EventArgs e)
        {
            try
            {
                // Collapses the first panel and shows btn_UpBrowser; when the panel is already
                // collapsed, nothing changes.
                if (!SplitTopFirst.Panel1Collapsed)
                {
                    SplitTopFirst.Panel1Collapsed = true;
                    btn_UpBrowser.Visible = true;
                }
            }
            catch
            {

            }

        }

        private void ts_LoginSetting_Click(object sender, EventArgs e)
        {

            try
            {
                // Shows SettingForm modally and, once it closes, turns FunSetting.Enable back off
                // if it was set; exceptions are swallowed.
                SettingForm.ShowDialog();
                if (FunSetting.Enable)
                {
                    FunSetting.Enable = false;
                }
            }
            catch
            {
            }
        }
    }

}
