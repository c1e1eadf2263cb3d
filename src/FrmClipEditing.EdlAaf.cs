/*
 * Exports the current timeline in two file formats. One is an EDL and the other is a tab-separated
 * clip list. Before either export, the docked editor is made to save its project and the saved MLT
 * file is read again. Each export sends Ctrl+S to the window behind hWndDocked, waits briefly,
 * reloads the playlist and chain entries with ReadMltItems, and copies each chain's FilePath onto
 * the playlist entries that share its chain value. It then asks for a new file name and makes two
 * passes over the same entries: the first uses each clip's barcode as found, and the second swaps
 * the barcode's final digit for its paired track. The NewProject path set in ts_NewProject_Click
 * decides which MLT file the tab-separated export reads, while FCPedl reads whatever
 * ShotcutFileName already holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace LiveEditor
{
    public partial class FrmClipEditing : Form
    {
        /// <summary>
        /// Reads the timeline from ShotcutFileName as it stands and writes a TITLE and FCM header.
        /// It then writes one event per playlist entry, with record times running back to back from
        /// 00:00:00:00, followed by a second set of events for the same entries whose clip names
        /// carry the paired track digit. Nothing is written, and no message appears, if the chosen
        /// file already exists.
        /// </summary>
        public void FCPedl()
        {
            try
            {
                // The editor window must be in front for SendKeys' Ctrl+S to reach it, and the 100
                // ms pause gives it time to write the MLT file before it is read back below.
                SetForegroundWindow(hWndDocked);

                System.Windows.Forms.SendKeys.SendWait("^(s)");
                System.Threading.Thread.Sleep(100);
                // Both lists are cleared and then replaced by fresh reads, so entries from an
                // earlier export never carry over.
                playlist_Object.Clear();
                chain_Object.Clear();
                playlist_Object = ReadMltItems(ShotcutFileName, "playlist");
                chain_Object = ReadMltItems(ShotcutFileName, "chain");

                // Joins each playlist entry to its chain by the chain value. If several chains
                // match, the last one's FilePath wins, and an entry with no match keeps the
                // FilePath ReadMltItems gave it.
                foreach (PlayList pl in playlist_Object)
                {
                    for (int i = 0; i < chain_Object.Count; i++)
                    {
                        if (pl.chain == chain_Object[i].chain)
                        {
                            pl.FilePath = chain_Object[i].FilePath;
                        }
                    }
                }

                // ExportIso refers to the same list, not a copy; ToList in the loops below walks a
                // new list built from it.
                var ExportIso = playlist_Object;

                //EDL Field Data
                string EDLFieldData = "";
                // Track number
                int TrackNumber = 1;
                int PlaylistIndex = 1;
                string TimeLine_Start = "00:00:00:00";
                string filePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                string path;
                // The PROJECT folder is created when absent so the save dialog can open there.
                path = Path.Combine(ClassCommonpath.Commonpath, "PROJECT\\");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                saveFileDialog1.InitialDirectory = Path.GetFullPath(path);
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.ShowHelp = true;
                saveFileDialog1.Filter = "Project Files (*.edl)|*.edl||";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // A name that already exists is skipped without writing or warning.
                    if (File.Exists(saveFileDialog1.FileName) == false)
                    {
                        using (StreamWriter file = File.CreateText(saveFileDialog1.FileName))
                        {
                            // Takes the text after the last backslash, uppercased, then drops the
                            // last four characters to remove a dot and three-letter extension such
                            // as .MLT; a shorter name throws.
                            string EDLTitle = ShotcutFileName.ToUpper().Substring(ShotcutFileName.LastIndexOf("\\") + 1);
                            file.WriteLine("TITLE: " + EDLTitle.Substring(0, EDLTitle.Length - 4));
                            // WriteLine after the embedded \r\n leaves a blank line between the
                            // header and the first event.
                            file.WriteLine("FCM: NON-DROP FRAME\r\n");

                            // First pass. Source in and out take their hour from barcode
                            // characters 8 and 9 and keep Start_Time and End_Time from the fourth
                            // character on, dropping their own hour and colon. Record in is the
                            // running TimeLine_Start and record out adds the entry's Duration, so
                            // durations of 10 s and 5 s give record ranges 0–10 s and 10–15 s.
                            foreach (PlayList pl in ExportIso.ToList())
                            {

                                // The first 16 characters of the file name act as the clip bar
                                // code; every name shorter than 16 characters throws here and the
                                // export ends with the error shown.
                                string BarCode = pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16);
                                //Save track number
                                file.Write(TrackNumber.ToString("000"));
                                //Space till tape name
                                file.Write("  ");
                                //Save EDL video name
                                file.Write(pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 8));
                                //Space till time format
                                file.Write(" ");
                                //Time format
                                file.Write("AA/V");
                                //Space till channel format
                                file.Write("  ");
                                //Channel format
                                file.Write("C");
                                //Space till track number
                                file.Write("        ");
                                //Current Track Edit Start time
                                file.Write(BarCode.Substring(8, 2) + ":" + pl.Start_Time.Substring(3));
                                //Space untill Timeline start time of Track
                                file.Write(" ");
                                //Current Track Edit End time
                                file.Write(BarCode.Substring(8, 2) + ":" + pl.End_Time.Substring(3));
                                //Space untill Timeline Track Edit start time
                                file.Write(" ");
                                //Timeline Current Editing Track Start time file.
                                file.Write(TimeLine_Start);
                                //Space untill next track start time.
                                file.Write(" ");
                                //Timeline Current editing track Start time
                                TimeLine_Start = Sec2StringFramestruncate((TotalSecond(TimeLine_Start) + TotalSecond(pl.Duration)));
                                // TimeLine_Start now holds this event's record out, and it stays
                                // unchanged to become the next event's record in.
                                file.Write(TimeLine_Start);
                                //EDL New Line Write.
                                file.Write("  \r\n");
                                //EDL Video Name Addition
                                file.Write("* FROM CLIP NAME:");
                                file.Write("  ");
                                // The clip name is the full 16-character barcode, unlike the
                                // 8-character reel field written earlier on the event line.
                                file.Write(pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16));
                                file.Write("\r\n");
                                //EDL Comment.
                                file.WriteLine("* COMMENT: ");
                                // WriteLine already ends the COMMENT line, so this space and CRLF
                                // add a line holding a single space after each event.
                                file.Write(" ");
                                file.Write("\r\n");
                                //EDL end.
                                TrackNumber = TrackNumber + 1;

                                EDLFieldData = pl.TimeLine_End;
                            }
                            //EDL ISO File Write

                            string HourFirstEDL;
                            string IsoValue = "";
                            string IsoTrackValue = "";
                            // M1_Hour supplies the hour field of this pass's record times and
                            // starts at 01 while TimeLine_Start restarts at zero. This places the
                            // second set of events an hour further on than the first.
                            double M1_Hour = 1;
                            TimeLine_Start = "00:00:00:00";

                            // Second pass. TrackNumber is not reset, so with three entries the
                            // first pass numbers events 001–003 and this one 004–006.
                            foreach (PlayList pl in ExportIso.ToList())
                            {
                                string BarCode = pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16);

                                // The last barcode character picks the paired digit, with 1 and 2
                                // swapping and 3 and 4 swapping. Any other character keeps the
                                // previous entry's values, or an empty IsoTrackValue on the first
                                // entry.
                                if (BarCode.Substring(BarCode.Length - 1) == "1")
                                {
                                    IsoValue = "ISO 1";
                                    IsoTrackValue = "2";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "2")
                                {
                                    IsoValue = "MASTER 1";
                                    IsoTrackValue = "1";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "3")
                                {
                                    IsoValue = "ISO 2";
                                    IsoTrackValue = "4";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "4")
                                {
                                    IsoValue = "MASTER 2";
                                    IsoTrackValue = "3";
                                }

                                BarCode = pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16);
                                //Save Iso track number
                                file.Write(TrackNumber.ToString("000"));
                                //EDL Space till tape name
                                file.Write("  ");
                                //EDL Save video name
                                file.Write(pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 8));
                                //EDL Space till time format
                                file.Write(" ");
                                //EDL Time format
                                file.Write("AA/V");
                                //EDL Space till channel format
                                file.Write("  ");
                                //EDL Channel format
                                file.Write("C");
                                //Space till track number
                                file.Write("        ");
                                //Iso Current Track Edit Start time
                                file.Write(BarCode.Substring(8, 2) + ":" + pl.Start_Time.Substring(3));
                                //Space untill Timeline start time of Track
                                file.Write(" ");
                                //Iso Current Track Edit End time
                                file.Write(BarCode.Substring(8, 2) + ":" + pl.End_Time.Substring(3));
                                //Space untill Timeline Track Edit start time
                                file.Write(" ");
                                //Write hour
                                file.Write(M1_Hour.ToString("00") + ":" + TimeLine_Start.Substring(3));
                                //Space untill next track start time.
                                file.Write(" ");
                                //write another hour value

                                double RecordOutSeconds;
                                // The hour is bumped before record out is written but after record
                                // in was written. So start 3500 s with duration 200 s gives 3700 >
                                // 3599, M1_Hour becomes 2, record in shows hour 01 and record out
                                // shows hour 02.
                                RecordOutSeconds = TotalSecond(TimeLine_Start) + TotalSecond(pl.Duration);
                                // The ISO hour starts at 01 and rises by one each time the
                                // running position passes another full hour (3599 s, 7199 s, ...).
                                while (RecordOutSeconds > 3600 * M1_Hour - 1)
                                {
                                    M1_Hour = M1_Hour + 1;
                                }

                                // This recomputes the sum already held in RecordOutSeconds. Only
                                // the text after the first three characters is written, because
                                // the hour comes from M1_Hour.
                                TimeLine_Start = Sec2StringFramestruncate((TotalSecond(TimeLine_Start) + TotalSecond(pl.Duration)));

                                file.Write(M1_Hour.ToString("00") + ":" + TimeLine_Start.Substring(3));

                                //EDL New Line Write.
                                file.Write("  \r\n");
                                //EDL Video Name Addition
                                file.Write("* FROM CLIP NAME:");
                                file.Write("  ");
                                // The clip name is the first 15 barcode characters plus
                                // IsoTrackValue, so a name ending in 1 is listed ending in 2.
                                file.Write(pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 15) + IsoTrackValue);
                                file.Write("\r\n");
                                //EDL Comment.
                                file.WriteLine("* COMMENT: ");
                                file.Write(" ");
                                file.Write("\r\n");
                                //EDL end.
                                TrackNumber = TrackNumber + 1;

                                HourFirstEDL = BarCode.Substring(8, 2);
                            }
                            // Shown once both passes are written; leaving the using block then
                            // closes the file.
                            MessageBox.Show("EDL file saved successfully", "Export to PDF", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Any failure lands here, such as a short file name or a failed read. Lines
                // written before it stay in the file, because leaving the using block closes the
                // writer.
                MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Writes a tab-separated list with columns Name, Media Start, Media End, Reel, Comment 1
        /// and Last Modified. The first set of rows uses each barcode as found, and the second set
        /// swaps the barcode's final digit for its pair. Unlike FCPedl, it sets ShotcutFileName
        /// itself, from NewProject or a fixed default path.
        /// </summary>
        public void FCPAAF_Format()
        {
            try
            {
                // The save keystroke goes to the editor before ShotcutFileName is chosen below, so
                // the editor saves its own open project whichever file is then read.
                SetForegroundWindow(hWndDocked);
                System.Windows.Forms.SendKeys.SendWait("^(s)");
                System.Threading.Thread.Sleep(100);
                playlist_Object.Clear();
                chain_Object.Clear();
                // An empty NewProject means no project was named through ts_NewProject_Click, so
                // the default timeline path is read.
                if (NewProject == "")
                {
                    ShotcutFileName = Path.GetFullPath(@"C:\Encoder\ShotcutTimeline.mlt");
                }
                else
                {
                    ShotcutFileName = NewProject;
                }
                playlist_Object = ReadMltItems(ShotcutFileName, "playlist");
                chain_Object = ReadMltItems(ShotcutFileName, "chain");

                foreach (PlayList pl in playlist_Object)
                {
                    for (int i = 0; i < chain_Object.Count; i++)
                    {
                        if (pl.chain == chain_Object[i].chain)
                        {
                            pl.FilePath = chain_Object[i].FilePath;
                        }
                    }
                }

                var ExportIso = playlist_Object;

                // Track number
                int TrackNumber = 1;
                int TrackNumberDate = 0;
                int PlaylistIndex = 1;
                string VideoName = "";
                string TapeName = "";
                string TrackNumberDate_edl = "";
                string TrackNumber_edl = "";

                //AAF file path
                string path;
                // Prefers a folder named for today's date in dd-MM-yyyy form and falls back to
                // AAFfiles if it is absent; neither folder is created.
                path = Path.Combine(ClassCommonpath.Commonpath, "AAFfiles\\" + DateTime.Now.ToString("dd-MM-yyyy"));
                if (!Directory.Exists(path))
                {
                    path = Path.Combine(ClassCommonpath.Commonpath, "AAFfiles\\");
                }

                saveFileDialog1.InitialDirectory = Path.GetFullPath(path);
                saveFileDialog1.RestoreDirectory = true;
                saveFileDialog1.ShowHelp = true;
                saveFileDialog1.Filter = "Project Files (*.txt)|*.txt||";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (File.Exists(saveFileDialog1.FileName) == false)
                    {
                        using (StreamWriter file = File.CreateText(saveFileDialog1.FileName))
                        {
                            //AAF Header Data Capture
                            file.WriteLine("Name" + "\t" + "Media Start" + "\t" + "Media End" + "\t" + "Reel" + "\t" + "Comment 1" + "\t" + "Last Modified" + "\t");

                            foreach (PlayList pl in ExportIso.ToList())
                            {


                                // shotcut_name after its first character must parse as an integer,
                                // or Convert throws and the export ends in the catch. When the
                                // number differs from the previous entry's, the group count rises
                                // and track numbering restarts at 1. Groups count changes, not the
                                // number itself, so playlists 1, 3, 3 give groups 0, 1, 1 in this
                                // pass.
                                if (PlaylistIndex != Convert.ToInt32(pl.shotcut_name.Substring(1)))
                                {

                                    TrackNumberDate = TrackNumberDate + 1;
                                    TrackNumber = 1;
                                    PlaylistIndex = Convert.ToInt32(pl.shotcut_name.Substring(1));
                                }


                                // Name and Reel in this pass are the 16-character barcode
                                // unchanged.
                                string BarCode = pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16);
                                //AAF File ISO Count

                                if (TrackNumberDate < 10)
                                {
                                    // Counts below 10 get a leading zero, as the track number
                                    // below does, e.g. group 1, track 3 gives comment "0103 - 3",
                                    // and group 10 stays "10".
                                    TrackNumberDate_edl = "0" + TrackNumberDate;
                                }
                                else
                                {
                                    TrackNumberDate_edl = TrackNumberDate.ToString();
                                }

                                if (TrackNumber < 10)
                                {
                                    TrackNumber_edl = "0" + TrackNumber;
                                }
                                else
                                {
                                    TrackNumber_edl = TrackNumber.ToString();
                                }

                                // Here the last digit only picks a label: 1 gives MASTER 1, 2
                                // gives ISO 1, 3 gives MASTER 2 and 4 gives ISO 2. In both passes
                                // the label therefore matches the digit shown in Name and Reel.
                                // Any other character keeps the previous row's label.
                                if (BarCode.Substring(BarCode.Length - 1) == "1")
                                {
                                    VideoName = "MASTER 1";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "2")
                                {
                                    VideoName = "ISO 1";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "3")
                                {
                                    VideoName = "MASTER 2";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "4")
                                {
                                    VideoName = "ISO 2";
                                }

                                //Save Edl VideoName
                                file.Write(BarCode + "\t" + BarCode.Substring(8, 2) + ":" + pl.Start_Time.Substring(3) + "\t" + BarCode.Substring(8, 2) + ":" + pl.End_Time.Substring(3) + "\t" + BarCode + "\t" + TrackNumberDate_edl + TrackNumber_edl + " - " + TrackNumber + " " + VideoName + "\t" + DateTime.Now.ToString("ddd MMM dd, yyyy, hh:mm tt") + "\t");

                                // The row just written has Comment 1 made of the padded group and
                                // track, then the unpadded track and the label. Group 0, track 2
                                // with a barcode ending in 3 gives "0002 - 2 MASTER 2". Last
                                // Modified is the current time, read again for each row.
                                TrackNumber = TrackNumber + 1;
                                //Write text to new line
                                file.Write("\r\n");
                            }

                            // The counters restart for the second pass with the group at 1 instead
                            // of 0, so each playlist gets a group number one higher here than in
                            // the first pass. TapeName is not cleared.
                            TrackNumber = 1;
                            TrackNumberDate = 1;
                            PlaylistIndex = 1;
                            VideoName = "";
                            TrackNumberDate_edl = "";
                            TrackNumber_edl = "";
                            foreach (PlayList pl in ExportIso.ToList())
                            {
                                if (PlaylistIndex != Convert.ToInt32(pl.shotcut_name.Substring(1)))
                                {

                                    TrackNumberDate = TrackNumberDate + 1;
                                    TrackNumber = 1;
                                    PlaylistIndex = Convert.ToInt32(pl.shotcut_name.Substring(1));
                                }


                                string BarCode = pl.FilePath.Substring(pl.FilePath.LastIndexOf("\\") + 1, 16);
                                //AAF File ISO Count


                                if (TrackNumberDate < 10)
                                {
                                    TrackNumberDate_edl = "0" + TrackNumberDate;
                                }
                                else
                                {
                                    TrackNumberDate_edl = TrackNumberDate.ToString();
                                }

                                if (TrackNumber < 10)
                                {
                                    TrackNumber_edl = "0" + TrackNumber;
                                }
                                else
                                {
                                    TrackNumber_edl = TrackNumber.ToString();
                                }

                                // This is the same swap as the EDL's second pass. TapeName
                                // replaces the last barcode character in Name and Reel, so a
                                // barcode ending in 1 is listed ending in 2 and labelled ISO 1.
                                if (BarCode.Substring(BarCode.Length - 1) == "1")
                                {
                                    VideoName = "ISO 1";
                                    TapeName = "2";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "2")
                                {
                                    VideoName = "MASTER 1";
                                    TapeName = "1";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "3")
                                {
                                    VideoName = "ISO 2";
                                    TapeName = "4";
                                }

                                if (BarCode.Substring(BarCode.Length - 1) == "4")
                                {
                                    VideoName = "MASTER 2";
                                    TapeName = "3";
                                }


                                //Save Edl VideoName
                                file.Write(BarCode.Substring(0, BarCode.Length - 1) + TapeName + "\t" + BarCode.Substring(8, 2) + ":" + pl.Start_Time.Substring(3) + "\t" + BarCode.Substring(8, 2) + ":" + pl.End_Time.Substring(3) + "\t" + BarCode.Substring(0, BarCode.Length - 1) + TapeName + "\t" + TrackNumberDate_edl + TrackNumber_edl + " - " + TrackNumber + " " + VideoName + "\t" + DateTime.Now.ToString("ddd MMM dd, yyyy, hh:mm tt") + "\t");

                                TrackNumber = TrackNumber + 1;
                                //Write text to new line
                                file.Write("\r\n");
                            }
                            // Shown after both row sets are written, just before the using block
                            // closes the file.
                            MessageBox.Show("AAF file saved successfully", "Export to AAF", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }

            }
            catch (Exception error)
            {
                // Any failure ends the export here, including a non-numeric shotcut_name or a file
                // name shorter than 16 characters.
                MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }


        }

        /// <summary>
        /// Toolbar handler that runs the tab-separated export.
        /// </summary>
        private void ts_Aaffile_Click(object sender, EventArgs e)
        {
            FCPAAF_Format();
        }

        private void ts_UserReport_Click(object sender, EventArgs e)
        {
            // Opens the project search form modally, and control returns only after it closes.
            FrmProjectSearch frmProjectSearch = new FrmProjectSearch();
            frmProjectSearch.ShowDialog();
            return;
        }



        /// <summary>
        /// Clears the editor through ts_Clear's own click handler, then asks for a new .mlt name.
        /// The name is stored in NewProject, which FCPAAF_Format later reads as its timeline path;
        /// no file is created here.
        /// </summary>
        private void ts_NewProject_Click(object sender, EventArgs e)
        {
            ts_Clear.PerformClick();
            string Projectpath;
            Projectpath = Path.Combine(ClassCommonpath.Commonpath, "PROJECT");
            if (!Directory.Exists(Projectpath))
            {
                Directory.CreateDirectory(Projectpath);
            }
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.ShowHelp = true;
            saveFileDialog1.Filter = "Project Files (*.mlt)|*.mlt||";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(saveFileDialog1.FileName) == false)
                {
                    // Spaces become underscores across the whole path, folder names included, so
                    // the stored path can differ from the one chosen. An existing name is ignored
                    // and NewProject keeps its old value.
                    NewProject = saveFileDialog1.FileName.Replace(" ", "_");
                    // The label shows only the part after the last backslash.
                    lbl_ProjectName.Text = "Project Name : " + NewProject.Substring(NewProject.LastIndexOf('\\') + 1).Replace(" ", "_");

                }
            }

        }

        /// <summary>
        /// Frees the components container only when called through Dispose rather than a finalizer,
        /// then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
