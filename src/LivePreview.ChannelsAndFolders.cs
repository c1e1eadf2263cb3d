/*
 * Starts up to four capture channels from their settings, lets one of them be the visible and
 * audible source, and fills a folder tree with subfolders and video files. Each ChannalN method
 * copies the video and audio source names from its settings into its capture object and attaches
 * its picture box as the preview. It then builds the graph and starts the capture only if the
 * capture reports that initialization succeeded. The tree's AfterSelect handler rebuilds the
 * selected node's children, folders first and then matching files, and shows both counts, which
 * AddDirectories and AddFiles leave in shared fields. The four Live button handlers each show one
 * channel's preview, bars and mute item, hide those of the others, and silence every other running
 * capture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using User.Windows.Forms;

namespace LiveEditor
{
    public partial class LivePreview : Form
    {
        /// <summary>
        /// Channel 1 alone sets AudioValume to 0 and calls SetupAudio after Start; the other three
        /// channels only start. Nothing here catches exceptions, so a null setting value fails on
        /// ToString and the exception goes to the caller.
        /// </summary>
        public void Channal1()
        {
            Cursor.Current = Cursors.WaitCursor;

            ch1_capture.VideosourceByName = this.ch1_Setting["VideoSource"].ToString();
            ch1_capture.AudioSourceByName = this.ch1_Setting["AudioSource"].ToString();
            ch1_capture.PreviewWindow = ch1_pic;
            ch1_capture.InitializeGraph();
            // Start runs only when m_Initialize is true after InitializeGraph; otherwise the
            // method just restores the default cursor and the channel stays stopped.
            if (ch1_capture.m_Initialize)
            {
                ch1_capture.Start();
                ch1_capture.AudioValume = 0;
                ch1_capture.SetupAudio();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same sequence as Channal1, applied to channel 2's settings, capture and picture box,
        /// without the audio volume and SetupAudio steps.
        /// </summary>
        public void Channal2()
        {
            Cursor.Current = Cursors.WaitCursor;

            ch2_capture.VideosourceByName = this.ch2_Setting["VideoSource"].ToString();
            ch2_capture.AudioSourceByName = this.ch2_Setting["AudioSource"].ToString();
            ch2_capture.PreviewWindow = ch2_pic;
            ch2_capture.InitializeGraph();
            if (ch2_capture.m_Initialize)
            {
                ch2_capture.Start();                
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same sequence as Channal2, applied to channel 3.
        /// </summary>
        public void Channal3()
        {
            Cursor.Current = Cursors.WaitCursor;

            ch3_capture.VideosourceByName = this.ch3_Setting["VideoSource"].ToString();
            ch3_capture.AudioSourceByName = this.ch3_Setting["AudioSource"].ToString();
            ch3_capture.PreviewWindow = ch3_pic;
            ch3_capture.InitializeGraph();
            if (ch3_capture.m_Initialize)
            {
                ch3_capture.Start();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same sequence as Channal2, applied to channel 4.
        /// </summary>
        public void Channal4()
        {
            Cursor.Current = Cursors.WaitCursor;

            ch4_capture.VideosourceByName = this.ch4_Setting["VideoSource"].ToString();
            ch4_capture.AudioSourceByName = this.ch4_Setting["AudioSource"].ToString();
            ch4_capture.PreviewWindow = ch4_pic;
            ch4_capture.InitializeGraph();
            if (ch4_capture.m_Initialize)
            {
                ch4_capture.Start();
            }
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Replaces the children of tnSubNode with one node per subfolder of the folder it stands
        /// for, counting them in iDirectories. The count is reset before the try, so if
        /// GetDirectories fails it stays 0, and because Clear runs only after that call succeeds,
        /// the old children remain. Every exception is swallowed, and EndUpdate sits after the
        /// catch, so it runs whether or not the listing succeeds.
        /// </summary>
        private void AddDirectories(TreeNode tnSubNode)
        {
            treeView1.BeginUpdate();

            iDirectories = 0;

            try
            {
                DirectoryInfo di;

                // The path comes from the node's FullPath, built from the texts of the node and
                // its ancestors; nodes with a selected image index below 11 get a trailing
                // backslash added.
                if (tnSubNode.SelectedImageIndex < 11)
                {
                    di = new DirectoryInfo(tnSubNode.FullPath + "\\");
                }
                else
                {
                    di = new DirectoryInfo(tnSubNode.FullPath);
                }

                DirectoryInfo[] diArray = di.GetDirectories();
                tnSubNode.Nodes.Clear();

                foreach (DirectoryInfo dir in diArray)
                {
                    iDirectories++;

                    // Folder nodes get image 5 and selected image 6; since 6 is below 11,
                    // selecting one of them later takes the trailing-backslash branch above.
                    TreeNode tnNode = new TreeNode(dir.Name);
                    tnNode.ImageIndex = 5;
                    tnNode.SelectedImageIndex = 6;

                    tnSubNode.Nodes.Add(tnNode);
                }
            }
            catch { }

            treeView1.EndUpdate();
        }

        /// <summary>
        /// Appends, without clearing, one node per file in strPath whose extension is in the video
        /// list, and counts them in iFiles. It relies on AddDirectories having cleared the node
        /// first, so calling it twice on its own would add each file twice. On failure the
        /// exception text goes to statusBar1 and iFiles keeps the number added before the error.
        /// </summary>
        private void AddFiles(TreeNode tnSubNode, string strPath)
        {
            iFiles = 0;

            try
            {
                DirectoryInfo di = new DirectoryInfo(strPath + "\\");
                FileInfo[] fiArray = di.GetFiles();

                foreach (FileInfo file in fiArray)
                {
                    // The extension is compared in upper case, so ".mp4", ".MP4" and ".Mp4" all match.
                    string extension = file.Extension.ToUpperInvariant();
                    if (extension == ".MP4" || extension == ".WMV" || extension == ".MOV" || extension == ".MKV" || extension == ".AVI" || extension == ".MPEG-2" || extension == ".AVCHD" || extension == ".FLV" || extension == ".F4V")
                    {
                        iFiles++;

                        // File nodes use image 7 for both states; 7 is also below 11, so selecting
                        // a file node sends AddDirectories down the trailing-backslash branch with
                        // the file's path.
                        TreeNode tnNode = new TreeNode(file.Name);
                        tnNode.ImageIndex = 7;
                        tnNode.SelectedImageIndex = 7;

                        tnSubNode.Nodes.Add(tnNode);
                    }
                }
            }
            catch (Exception ex)
            {
                statusBar1.Text = ex.ToString();
            }
        }

        /// <summary>
        /// Order matters: AddDirectories clears the node and adds folders, then AddFiles appends
        /// files, so folders list above files and both counts describe this node. For example, 3
        /// subfolders and 5 videos give "3 Folder(s)  5 File(s)".
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            AddDirectories(e.Node);
            treeView1.SelectedNode.Expand();

            AddFiles(e.Node, e.Node.FullPath);
            treeView1.SelectedNode.Expand();

            StatusLabel1.Text = iDirectories.ToString() + " Folder(s)  " + iFiles.ToString() + " File(s)";
        }

        /// <summary>
        /// Makes channel 1 the live source: only its picture box, its two bars and its mute item
        /// are shown. Its button turns red while the other three are enabled and turned black; this
        /// button's own Enabled state is left as it is.
        /// </summary>
        private void Live1_ButtonClick(object sender, EventArgs e)
        {            
            SourceName = "MASTER 1";
            ch1_pic.Visible = true;
            ch2_pic.Visible = false;
            ch3_pic.Visible = false;
            ch4_pic.Visible = false;
            Live1.ForeColor = Color.Red;
            Live2.Enabled = true;
            Live3.Enabled = true;
            Live4.Enabled = true;
            Live2.ForeColor = Color.Black;
            Live3.ForeColor = Color.Black;
            Live4.ForeColor = Color.Black;

            ch1_Bar1.Visible = true;
            ch1_Bar2.Visible = true;
            ch2_Bar1.Visible = false;
            ch2_Bar2.Visible = false;
            ch3_Bar1.Visible = false;
            ch3_Bar2.Visible = false;
            ch4_Bar1.Visible = false;
            ch4_Bar2.Visible = false;

            ts1_mute.Visible = true;
            ts2_mute.Visible = false;
            ts3_mute.Visible = false;
            ts4_mute.Visible = false;

            // Only running captures are changed. The selected channel is set to -10000 when its
            // mute item reads "Xr" and to 0 otherwise, while every other running channel gets
            // -10000, so none of them is heard.
            if (ch1_capture.m_bRunning) if (ts1_mute.Text == "Xr") { ch1_capture.SetAudio(-10000); } else { ch1_capture.SetAudio(0); }  // -10000 mute    
            if (ch2_capture.m_bRunning) ch2_capture.SetAudio(-10000);  // -10000 mute
            if (ch3_capture.m_bRunning) ch3_capture.SetAudio(-10000);  // -10000 mute
            if (ch4_capture.m_bRunning) ch4_capture.SetAudio(-10000);  // -10000 mute
        }

        /// <summary>
        /// Same pattern as Live1_ButtonClick for channel 2, named "ISO 1"; here ts2_mute decides
        /// channel 2's level and the other running channels are muted.
        /// </summary>
        private void Live2_ButtonClick(object sender, EventArgs e)
        {
            SourceName = "ISO 1";
            ch1_pic.Visible = false;
            ch2_pic.Visible = true;
            ch3_pic.Visible = false;
            ch4_pic.Visible = false;
            Live1.Enabled = true;
            Live2.ForeColor = Color.Red;
            Live3.Enabled = true;
            Live4.Enabled = true;
            Live1.ForeColor = Color.Black;
            Live3.ForeColor = Color.Black;
            Live4.ForeColor = Color.Black;

            ch1_Bar1.Visible = false;
            ch1_Bar2.Visible = false;
            ch2_Bar1.Visible = true;
            ch2_Bar2.Visible = true;
            ch3_Bar1.Visible = false;
            ch3_Bar2.Visible = false;
            ch4_Bar1.Visible = false;
            ch4_Bar2.Visible = false;

            ts1_mute.Visible = false;
            ts2_mute.Visible = true;
            ts3_mute.Visible = false;
            ts4_mute.Visible = false;

            if (ch1_capture.m_bRunning) ch1_capture.SetAudio(-10000);  // -10000 mute 
            if (ch2_capture.m_bRunning) if (ts2_mute.Text == "Xr") { ch2_capture.SetAudio(-10000); } else { ch2_capture.SetAudio(0); }  // -10000 mute    
            if (ch3_capture.m_bRunning) ch3_capture.SetAudio(-10000);  // -10000 mute
            if (ch4_capture.m_bRunning) ch4_capture.SetAudio(-10000);  // -10000 mute
        }

        /// <summary>
        /// Same pattern for channel 3, named "MASTER 2", with ts3_mute deciding its level.
        /// </summary>
        private void Live3_ButtonClick(object sender, EventArgs e)
        {
            SourceName = "MASTER 2";
            ch1_pic.Visible = false;
            ch2_pic.Visible = false;
            ch3_pic.Visible = true;
            ch4_pic.Visible = false;
            Live1.Enabled = true;
            Live2.Enabled = true;
            Live3.ForeColor = Color.Red;
            Live4.Enabled = true;
            Live1.ForeColor = Color.Black;
            Live2.ForeColor = Color.Black;
            Live4.ForeColor = Color.Black;

            ch1_Bar1.Visible = false;
            ch1_Bar2.Visible = false;
            ch2_Bar1.Visible = false;
            ch2_Bar2.Visible = false;
            ch3_Bar1.Visible = true;
            ch3_Bar2.Visible = true;
            ch4_Bar1.Visible = false;
            ch4_Bar2.Visible = false;

            ts1_mute.Visible = false;
            ts2_mute.Visible = false;
            ts3_mute.Visible = true;
            ts4_mute.Visible = false;

            if (ch1_capture.m_bRunning) ch1_capture.SetAudio(-10000);  // -10000 mute 
            if (ch2_capture.m_bRunning) ch2_capture.SetAudio(-10000);  // -10000 mute
            if (ch3_capture.m_bRunning) if (ts3_mute.Text == "Xr") { ch3_capture.SetAudio(-10000); } else { ch3_capture.SetAudio(0); }  // -10000 mute    
            if (ch4_capture.m_bRunning) ch4_capture.SetAudio(-10000);  // -10000 mute
        }

        /// <summary>
        /// Same pattern for channel 4, named "ISO 2", with ts4_mute deciding its level.
        /// </summary>
        private void Live4_ButtonClick(object sender, EventArgs e)
        {
            SourceName = "ISO 2";
            ch1_pic.Visible = false;
            ch2_pic.Visible = false;
            ch3_pic.Visible = false;
            ch4_pic.Visible = true;
            Live1.Enabled = true;
            Live2.Enabled = true;
            Live3.Enabled = true;
            Live4.ForeColor = Color.Red;
            Live1.ForeColor = Color.Black;
            Live2.ForeColor = Color.Black;
            Live3.ForeColor = Color.Black;

            ch1_Bar1.Visible = false;
            ch1_Bar2.Visible = false;
            ch2_Bar1.Visible = false;
            ch2_Bar2.Visible = false;
            ch3_Bar1.Visible = false;
            ch3_Bar2.Visible = false;
            ch4_Bar1.Visible = true;
            ch4_Bar2.Visible = true;

            ts1_mute.Visible = false;
            ts2_mute.Visible = false;
            ts3_mute.Visible = false;
            ts4_mute.Visible = true;

            if (ch1_capture.m_bRunning) ch1_capture.SetAudio(-10000);  // -10000 mute 
            if (ch2_capture.m_bRunning) ch2_capture.SetAudio(-10000);  // -10000 mute
            if (ch3_capture.m_bRunning) ch3_capture.SetAudio(-10000);  // -10000 mute
            if (ch4_capture.m_bRunning) if (ts4_mute.Text == "Xr" ) { ch4_capture.SetAudio(-10000); } else { ch4_capture.SetAudio(0); }  // -10000 mute    
        }
    }
}
