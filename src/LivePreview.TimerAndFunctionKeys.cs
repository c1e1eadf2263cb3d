/*
 * Reloads each channel's settings when its card reports a change, and on the first tick of a new
 * hour saves the script text box to a dated file and restarts each running capture. Each tick also
 * refreshes the clock and elapsed-time labels, plays a sound at six fixed tick counts, turns each
 * running capture's audio levels into meter bar values, and then increments the tick counter
 * iCount. Other handlers mark clips in the database, load shortcut texts from an XML file, format
 * seconds as time codes, toggle panels and mute buttons, and check registry values and a file that
 * can end the process. SourceName is shared state: it picks the saved file's suffix and decides
 * which mute button acts. RowSelect is set by a right click on the grid and read later by the View
 * Script menu item.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;
using System.Management;
using System.Media;
using User.Windows.Forms;
namespace LiveEditor
{
	public partial class LivePreview : Form
    {
        /// <summary>
        /// iCount goes up by one per tick and is shown through Sec2String as seconds, so the
        /// elapsed display only keeps pace with real time when the timer interval is one second.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
		{
            // Each card's Change flag is cleared before its settings are read again, so one change
            // causes one reload. The four checks are independent, so several channels can reload
            // in the same tick.
            if (Master1AVCard.Change)
            {
                Master1AVCard.Change = false;
                ch1_Setting = ChannelSetting.FunSetting("MASTER1");
                Channal1();
            }
            if (Master2AVCard.Change)
            {
                Master2AVCard.Change = false;
                ch2_Setting = ChannelSetting.FunSetting("MASTER2");
                Channal2();
            }
            if (ISO1AVCard.Change)
            {
                ISO1AVCard.Change = false;
                ch3_Setting = ChannelSetting.FunSetting("ISO1");
                Channal3();
            }
            if (ISO2AVCard.Change)
            {
                ISO2AVCard.Change = false;
                ch4_Setting = ChannelSetting.FunSetting("ISO2");
                Channal4();
            }
            // This block runs on the first tick of each new hour, so a tick that drifts past
            // second 0 still makes the cut.
            if (DateTime.Now.Hour != tickHour)
            {
                // tickHour is updated before anything else in the block, so if the save or a
                // restart throws, the block still does not run again until the hour changes.
                tickHour = DateTime.Now.Hour;
                // The suffix stays empty when SourceName matches none of the four names, which
                // gives a file name with no suffix. MASTER 2 maps to 03 and ISO 1 maps to 02, not
                // in channel order.
                string feedSuffix = "";
                SendKeyFunction();
                if (SourceName == "MASTER 1")
                    feedSuffix = "01";
                if (SourceName == "MASTER 2")
                    feedSuffix = "03";
                if (SourceName == "ISO 1")
                    feedSuffix = "02";
                if (SourceName == "ISO 2")
                    feedSuffix = "04";
                // The folder is Commonpath\ScriptFile\<SourceName>\<dd-MM-yyyy of the previous
                // hour>. At 00:00 on the 5th, AddHours(-1) gives the 4th's folder, so the last
                // hour of a day is filed with that day.
                var ScriptPath = Path.Combine(ClassCommonpath.Commonpath, @"ScriptFile\" + SourceName + @"\" + DateTime.Now.AddHours(-1).ToString("dd-MM-yyyy"));
                // Directory.CreateDirectory also creates any missing parent folders, such as
                // ScriptFile or the source folder, so the first save for a new day or source needs
                // no setup.
                if (!Directory.Exists(ScriptPath))
                    Directory.CreateDirectory(ScriptPath);
                // The folder's date and the name's date and hour are those of the hour just
                // finished: a save at 14:00:00 writes yyyyMMdd + "13" + "0000" + suffix + ".txt".
                fileName = string.Format(ScriptPath + "\\" + DateTime.Now.AddHours(-1).ToString("yyyyMMddHH") + "0000" + feedSuffix + ".txt", ClassCommonpath.Commonpath);
                // The whole current content of richTextBox1 is written as plain text, so any rich
                // formatting is dropped. A file with the same name, for example from a second save
                // within the same hour, is replaced.
                richTextBox1.SaveFile(fileName, RichTextBoxStreamType.PlainText);
                // Only captures that are already running are stopped and started again. Stopped
                // channels stay stopped. The restarts happen after the script file is written, in
                // channel order 1 to 4.
                if (ch1_capture.m_bRunning)
                {
                    ch1_capture.Stop();
                    ch1_capture.Start();
                }
                if (ch2_capture.m_bRunning == true)
                {
                    ch2_capture.Stop();
                    ch2_capture.Start();
                }               
                if (ch3_capture.m_bRunning == true)
                {
                    ch3_capture.Stop();
                    ch3_capture.Start();
                }
                if (ch4_capture.m_bRunning == true)
                {
                    ch4_capture.Stop();
                    ch4_capture.Start();
                }
            }
            // The wall-clock label is refreshed on every tick, whether or not any capture runs.
            ts_CurrentTime.Text = DateTime.Now.ToString("HH:mm:ss");
            // Every branch writes Sec2String(iCount), so the label shows the tick count as
            // hh:mm:ss whichever channel is running. For example, iCount 3725 shows 01:02:05.
            if (ch1_capture.m_bRunning && ch1_pic.Visible)
                ts_TimeDisplay.Text = Sec2String(this.iCount);
            else if (ch2_capture.m_bRunning && ch2_pic.Visible)
                ts_TimeDisplay.Text = Sec2String(this.iCount);
            else if (ch3_capture.m_bRunning && ch3_pic.Visible)
                ts_TimeDisplay.Text = Sec2String(this.iCount);
            else if (ch4_capture.m_bRunning && ch4_pic.Visible)
                ts_TimeDisplay.Text = Sec2String(this.iCount);
            else
                ts_TimeDisplay.Text = Sec2String(this.iCount);
            // The sound fires only at these six counts, which are 600 ticks apart (ten minutes at
            // one tick per second). Counts above 3600 match none of them.
            if (this.iCount == 600 || this.iCount == 1200 || this.iCount == 1800 || (this.iCount == 2400 || this.iCount == 3000) || this.iCount == 3600)
            {
                // A new SoundPlayer is built from default.wav in the startup folder each time.
                // Play returns without waiting for the sound to end, so the rest of the tick
                // carries on at once.
                this.SPlay = new System.Media.SoundPlayer(Application.StartupPath + "\\default.wav");
                this.SPlay.Play();
            }
            // Each level and peak becomes Math.Log10(value) × DbMultiplier − DbOffset, cut toward
            // zero by the int cast. A raw value of 100, for example, gives 2 × DbMultiplier −
            // DbOffset before truncation.
            if (ch1_capture.m_bRunning)
            {
                int AudioLeft = (int)(Math.Log10(LivePreview.ch1_capture.AudioLeft) * DbMultiplier - DbOffset);
                int PeakLeft = (int)(Math.Log10(LivePreview.ch1_capture.PeakLeft) * DbMultiplier - DbOffset);
                int AudioRight = (int)(Math.Log10(LivePreview.ch1_capture.AudioRight) * DbMultiplier - DbOffset);
                int PeakRight = (int)(Math.Log10(LivePreview.ch1_capture.PeakRight) * DbMultiplier - DbOffset);
                // A bar is set only when the level is positive and the peak is strictly above it.
                // The peak is written as MaximumValue before Value, so the new value is never
                // above the current maximum when assigned. Otherwise, including when the peak
                // equals the level, the bar shows 0.
                if (AudioLeft > 0 && PeakLeft > AudioLeft)
                {
                    ch1_Bar1.MaximumValue = PeakLeft;
                    ch1_Bar1.Value = AudioLeft;
                }
                else
                    ch1_Bar1.Value = 0;
                // The right channel follows the same rule on its own, so one bar can show a level
                // while the other shows 0.
                if (AudioRight > 0 && PeakRight > AudioRight)
                {
                    ch1_Bar2.MaximumValue = PeakRight;
                    ch1_Bar2.Value = AudioRight;
                }
                else
                    ch1_Bar2.Value = 0;
            }            
            // Uses the same conversion and bar rule as channel 1, applied to ch2_capture and the
            // ch2 bars.
            if (ch2_capture.m_bRunning)
            {
                int AudioLeft = (int)(Math.Log10(LivePreview.ch2_capture.AudioLeft) * DbMultiplier - DbOffset);
                int PeakLeft = (int)(Math.Log10(LivePreview.ch2_capture.PeakLeft) * DbMultiplier - DbOffset);
                int AudioRight = (int)(Math.Log10(LivePreview.ch2_capture.AudioRight) * DbMultiplier - DbOffset);
                int PeakRight = (int)(Math.Log10(LivePreview.ch2_capture.PeakRight) * DbMultiplier - DbOffset);
                if (AudioLeft > 0 && PeakLeft > AudioLeft)
                {
                    ch2_Bar1.MaximumValue = PeakLeft;
                    ch2_Bar1.Value = AudioLeft;
                }
                else
                    ch2_Bar1.Value = 0;
                if (AudioRight > 0 && PeakRight > AudioRight)
                {
                    ch2_Bar2.MaximumValue = PeakRight;
                    ch2_Bar2.Value = AudioRight;
                }
                else
                    ch2_Bar2.Value = 0;
            }          
            // Uses the same conversion and bar rule as channel 1, applied to ch3_capture and the
            // ch3 bars.
            if (ch3_capture.m_bRunning)
            {
                int AudioLeft = (int)(Math.Log10(LivePreview.ch3_capture.AudioLeft) * DbMultiplier - DbOffset);
                int PeakLeft = (int)(Math.Log10(LivePreview.ch3_capture.PeakLeft) * DbMultiplier - DbOffset);
                int AudioRight = (int)(Math.Log10(LivePreview.ch3_capture.AudioRight) * DbMultiplier - DbOffset);
                int PeakRight = (int)(Math.Log10(LivePreview.ch3_capture.PeakRight) * DbMultiplier - DbOffset);
                if (AudioLeft > 0 && PeakLeft > AudioLeft)
                {
                    ch3_Bar1.MaximumValue = PeakLeft;
                    ch3_Bar1.Value = AudioLeft;
                }
                else
                    ch3_Bar1.Value = 0;
                if (AudioRight > 0 && PeakRight > AudioRight)
                {
                    ch3_Bar2.MaximumValue = PeakRight;
                    ch3_Bar2.Value = AudioRight;
                }
                else
                    ch3_Bar2.Value = 0;
            }
            // Uses the same conversion and bar rule as channel 1, applied to ch4_capture and the
            // ch4 bars.
            if (ch4_capture.m_bRunning)
            {
                int AudioLeft = (int)(Math.Log10(LivePreview.ch4_capture.AudioLeft) * DbMultiplier - DbOffset);
                int PeakLeft = (int)(Math.Log10(LivePreview.ch4_capture.PeakLeft) * DbMultiplier - DbOffset);
                int AudioRight = (int)(Math.Log10(LivePreview.ch4_capture.AudioRight) * DbMultiplier - DbOffset);
                int PeakRight = (int)(Math.Log10(LivePreview.ch4_capture.PeakRight) * DbMultiplier - DbOffset);
                if (AudioLeft > 0 && PeakLeft > AudioLeft)
                {
                    ch4_Bar1.MaximumValue = PeakLeft;
                    ch4_Bar1.Value = AudioLeft;
                }
                else
                    ch4_Bar1.Value = 0;
                if (AudioRight > 0 && PeakRight > AudioRight)
                {
                    ch4_Bar2.MaximumValue = PeakRight;
                    ch4_Bar2.Value = AudioRight;
                }
                else
                    ch4_Bar2.Value = 0;
            }
            // The counter is incremented last, so the display and the sound check in one tick see
            // the same count.
            ++this.iCount;
        }

        /// <summary>
        /// Scales the image to fit inside size while keeping its aspect ratio, by using the smaller
        /// of the two scale factors. For 400×200 into 100×100, the scales are 0.25 and 0.5; 0.25 is
        /// picked, and the result is a 100×50 bitmap.
        /// </summary>
        private static Image resizeImage(Image imgToResize, Size size)
        {
            int width = imgToResize.Width;
            int height = imgToResize.Height;
            float widthScale = (float)size.Width / width;
            float heightScale = (float)size.Height / height;
            float scale;
            if (heightScale < widthScale)
            {
                scale = heightScale;
            }
            else
            {
                scale = widthScale;
            }
            // The products are truncated, so a very thin image can give a side of 0, and the
            // Bitmap constructor throws for a zero width or height.
            int newWidth = (int)((double)width * scale);
            int newHeight = (int)((double)height * scale);
            // The caller owns the returned bitmap. The source image is only drawn from, and this
            // method does not dispose it.
            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(imgToResize, 0, 0, newWidth, newHeight);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Stores in ClipTextSelectEnd the caret's column within its line. For example, a caret at
        /// index 57 on a line whose first character is at index 50 gives 7.
        /// </summary>
        private void richTextBox1_MouseDown(object sender, MouseEventArgs e)
        {
            int selectionStart = richTextBox1.SelectionStart;
            int lineFromCharIndex = richTextBox1.GetLineFromCharIndex(selectionStart);
            int firstCharIndexFromLine = richTextBox1.GetFirstCharIndexFromLine(lineFromCharIndex);
            ClipTextSelectEnd = selectionStart - firstCharIndexFromLine;
        }

        /// <summary>
        /// Does nothing when the grid is empty. Otherwise it stamps the current HHmmss into
        /// ClipGroup_Name on every tb_MetaDataEntry row whose Clip_Id, cast to a number, equals
        /// SqlClipId. It then starts a new SqlClipId and shows a confirmation.
        /// </summary>
        private void btn_MakeClip_Click(object sender, EventArgs e)
        {
            if (DGView.RowCount <= 0)
                return;
            SqlCommand sqlCommand = new SqlCommand("UPDATE tb_MetaDataEntry SET ClipGroup_Name= '" + DateTime.Now.ToString("HHmmss") + "' WHERE CAST(Clip_Id AS NUMERIC(18,0))=@ClipId", PublicModule.thisConnection);
            // A null SqlClipId is sent as DBNull. An equality test against NULL matches no row, so
            // in that case the update changes nothing.
            sqlCommand.Parameters.AddWithValue("@ClipId", (object)SqlClipId ?? DBNull.Value);
            // The shared connection is opened and closed around this one command, and closed
            // even when ExecuteNonQuery throws.
            PublicModule.thisConnection.Open();
            try
            {
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                PublicModule.thisConnection.Close();
                sqlCommand.Dispose();
            }
            // The new id is ddMMyyyy followed by HHmmssfff, which is 8 + 9 = 17 digits and fits
            // the NUMERIC(18,0) cast in the query. If ExecuteNonQuery throws, this line and the
            // message are never reached, so the old id stays.
            SqlClipId = DateTime.Now.Date.ToString("ddMMyyyy") + DateTime.Now.ToString("HHmmssfff");
            MessageBox.Show("Clip saved successfully ....!", "Confirmation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the settings form closes. The Function key texts are
            // reloaded only if that form set FunSetting.Enable. The flag is cleared afterwards, so
            // a later close reloads only after a new change.
            SettingForm.ShowDialog();
            if (FunSetting.Enable)
            {
                LoadFunctionKey("Function");
                FunSetting.Enable = false;
            }
        }

        /// <summary>
        /// Reads FunctionKey.xml from the startup folder and returns quietly if the file is absent.
        /// For every element named chan_name, each child named Alt_A to Alt_Z, Control_0 to
        /// Control_9, Control_A to Control_Z or F1 to F12 copies its InnerText into the matching
        /// field. Control_x goes to Cont_x and Fn goes to FnKey. Children with other names are
        /// skipped.
        /// </summary>
        public void LoadFunctionKey(string chan_name)
        {
            string filename = Application.StartupPath + "\\FunctionKey.xml";
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            xmlDocument.XmlResolver = null;
            if (!File.Exists(filename))
                return;
            // A malformed file makes Load throw XmlException, and this method does not catch it.
            xmlDocument.Load(filename);
            // Later groups or repeated children overwrite earlier values. A key missing from the
            // file keeps whatever value its field already had.
            foreach (XmlNode groupNode in xmlDocument.GetElementsByTagName(chan_name))
            {
                foreach (XmlNode xmlNode in groupNode)
                {
                    switch (xmlNode.Name)
                    {
                        // Every case assigns only when chan_name is "Function", so a call with any
                        // other group name assigns nothing, even if that group has matching
                        // children.
                        case "Alt_A":
                            if (chan_name == "Function")
                            {
                                Alt_A = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_B":
                            if (chan_name == "Function")
                            {
                                Alt_B = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_C":
                            if (chan_name == "Function")
                            {
                                Alt_C = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_D":
                            if (chan_name == "Function")
                            {
                                Alt_D = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_E":
                            if (chan_name == "Function")
                            {
                                Alt_E = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_F":
                            if (chan_name == "Function")
                            {
                                Alt_F = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_G":
                            if (chan_name == "Function")
                            {
                                Alt_G = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_H":
                            if (chan_name == "Function")
                            {
                                Alt_H = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_I":
                            if (chan_name == "Function")
                            {
                                Alt_I = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_J":
                            if (chan_name == "Function")
                            {
                                Alt_J = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_K":
                            if (chan_name == "Function")
                            {
                                Alt_K = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_L":
                            if (chan_name == "Function")
                            {
                                Alt_L = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_M":
                            if (chan_name == "Function")
                            {
                                Alt_M = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_N":
                            if (chan_name == "Function")
                            {
                                Alt_N = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_O":
                            if (chan_name == "Function")
                            {
                                Alt_O = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_P":
                            if (chan_name == "Function")
                            {
                                Alt_P = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_Q":
                            if (chan_name == "Function")
                            {
                                Alt_Q = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_R":
                            if (chan_name == "Function")
                            {
                                Alt_R = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_S":
                            if (chan_name == "Function")
                            {
                                Alt_S = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_T":
                            if (chan_name == "Function")
                            {
                                Alt_T = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_U":
                            if (chan_name == "Function")
                            {
                                Alt_U = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_V":
                            if (chan_name == "Function")
                            {
                                Alt_V = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_W":
                            if (chan_name == "Function")
                            {
                                Alt_W = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_X":
                            if (chan_name == "Function")
                            {
                                Alt_X = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_Y":
                            if (chan_name == "Function")
                            {
                                Alt_Y = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Alt_Z":
                            if (chan_name == "Function")
                            {
                                Alt_Z = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_0":
                            if (chan_name == "Function")
                            {
                                Cont_0 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_1":
                            if (chan_name == "Function")
                            {
                                Cont_1 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_2":
                            if (chan_name == "Function")
                            {
                                Cont_2 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_3":
                            if (chan_name == "Function")
                            {
                                Cont_3 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_4":
                            if (chan_name == "Function")
                            {
                                Cont_4 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_5":
                            if (chan_name == "Function")
                            {
                                Cont_5 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_6":
                            if (chan_name == "Function")
                            {
                                Cont_6 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_7":
                            if (chan_name == "Function")
                            {
                                Cont_7 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_8":
                            if (chan_name == "Function")
                            {
                                Cont_8 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_9":
                            if (chan_name == "Function")
                            {
                                Cont_9 = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_A":
                            if (chan_name == "Function")
                            {
                                Cont_A = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_B":
                            if (chan_name == "Function")
                            {
                                Cont_B = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_C":
                            if (chan_name == "Function")
                            {
                                Cont_C = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_D":
                            if (chan_name == "Function")
                            {
                                Cont_D = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_E":
                            if (chan_name == "Function")
                            {
                                Cont_E = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_F":
                            if (chan_name == "Function")
                            {
                                Cont_F = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_G":
                            if (chan_name == "Function")
                            {
                                Cont_G = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_H":
                            if (chan_name == "Function")
                            {
                                Cont_H = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_I":
                            if (chan_name == "Function")
                            {
                                Cont_I = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_J":
                            if (chan_name == "Function")
                            {
                                Cont_J = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_K":
                            if (chan_name == "Function")
                            {
                                Cont_K = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_L":
                            if (chan_name == "Function")
                            {
                                Cont_L = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_M":
                            if (chan_name == "Function")
                            {
                                Cont_M = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_N":
                            if (chan_name == "Function")
                            {
                                Cont_N = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_O":
                            if (chan_name == "Function")
                            {
                                Cont_O = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_P":
                            if (chan_name == "Function")
                            {
                                Cont_P = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_Q":
                            if (chan_name == "Function")
                            {
                                Cont_Q = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_R":
                            if (chan_name == "Function")
                            {
                                Cont_R = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_S":
                            if (chan_name == "Function")
                            {
                                Cont_S = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_T":
                            if (chan_name == "Function")
                            {
                                Cont_T = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_U":
                            if (chan_name == "Function")
                            {
                                Cont_U = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_V":
                            if (chan_name == "Function")
                            {
                                Cont_V = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_W":
                            if (chan_name == "Function")
                            {
                                Cont_W = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_X":
                            if (chan_name == "Function")
                            {
                                Cont_X = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_Y":
                            if (chan_name == "Function")
                            {
                                Cont_Y = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "Control_Z":
                            if (chan_name == "Function")
                            {
                                Cont_Z = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F1":
                            if (chan_name == "Function")
                            {
                                F1Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F2":
                            if (chan_name == "Function")
                            {
                                F2Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F3":
                            if (chan_name == "Function")
                            {
                                F3Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F4":
                            if (chan_name == "Function")
                            {
                                F4Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F5":
                            if (chan_name == "Function")
                            {
                                F5Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F6":
                            if (chan_name == "Function")
                            {
                                F6Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F7":
                            if (chan_name == "Function")
                            {
                                F7Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F8":
                            if (chan_name == "Function")
                            {
                                F8Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F9":
                            if (chan_name == "Function")
                            {
                                F9Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F10":
                            if (chan_name == "Function")
                            {
                                F10Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F11":
                            if (chan_name == "Function")
                            {
                                F11Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                        case "F12":
                            if (chan_name == "Function")
                            {
                                F12Key = xmlNode.InnerText;
                                break;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures Commonpath\PathName exists as a folder. The Exists check only skips the call,
        /// because CreateDirectory also does nothing for a folder that already exists.
        /// </summary>
        private void DirectorPathCreate(string PathName)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(ClassCommonpath.Commonpath + "\\" + PathName);
            if (directoryInfo.Exists)
                return;
            Directory.CreateDirectory(ClassCommonpath.Commonpath + "\\" + PathName);
        }

        /// <summary>
        /// Formats seconds as hh:mm:ss with each part padded to two digits and fractions dropped.
        /// For 3725.9: hours are 1, the remainder is 125.9, minutes are 2 and seconds are 5.9,
        /// giving 01:02:05. Hours do not wrap at 24, so 90000 gives 25:00:00, and 360000 or more
        /// gives three hour digits.
        /// </summary>
        public static string Sec2String(double seconds)
        {
            int hours = (int)(seconds / 3600.0);
            double secondsOfHour = seconds % 3600.0;
            int minutes = (int)(secondsOfHour / 60.0);
            double secondsOfMinute = secondsOfHour % 60.0;
            string secondsText = ((int)secondsOfMinute).ToString();
            string minutesText = minutes.ToString();
            string hoursText = hours.ToString();
            if (hours < 10)
                hoursText = hoursText.Insert(0, "0");
            if (minutes < 10)
                minutesText = minutesText.Insert(0, "0");
            // The padding test uses the unrounded remainder, so 9.7 seconds pads to 09.
            if (secondsOfMinute < 10.0)
                secondsText = secondsText.Insert(0, "0");
            return hoursText + ":" + minutesText + ":" + secondsText;
        }

        /// <summary>
        /// Gives the same hh:mm:ss as Sec2String plus a fourth two-digit field. That field is the
        /// whole seconds times 1000, divided by 41 and taken modulo 24. The fraction is dropped
        /// first, so for 5.9 s: 5000 / 41 = 121 and 121 % 24 = 1, giving 00:00:05:01.
        /// </summary>
        public static string Sec2StringFrames(double seconds)
        {
            int hours = (int)(seconds / 3600.0);
            double secondsOfHour = seconds % 3600.0;
            int minutes = (int)(secondsOfHour / 60.0);
            double secondsOfMinute = secondsOfHour % 60.0;
            // The cast applies to secondsOfMinute before the multiplication, so only whole seconds
            // reach the frame step.
            int wholeMilliseconds = (int)secondsOfMinute * 1000;
            int frames = wholeMilliseconds / 41 % 24;
            string secondsText = ((int)secondsOfMinute).ToString();
            string minutesText = minutes.ToString();
            string hoursText = hours.ToString();
            string framesText = frames.ToString();
            if (hours < 10)
                hoursText = hoursText.Insert(0, "0");
            if (minutes < 10)
                minutesText = minutesText.Insert(0, "0");
            if (secondsOfMinute < 10.0)
                secondsText = secondsText.Insert(0, "0");
            if (frames < 10)
                framesText = framesText.Insert(0, "0");
            return hoursText + ":" + minutesText + ":" + secondsText + ":" + framesText;
        }

        /// <summary>
        /// Toggles FirstSplit's first panel and moves MainSplit's splitter. It goes to half the
        /// primary screen width minus 30 when the panel is shown, and to a third when hidden; on a
        /// 1920-wide screen that is 930 or 640. The button caption switches between two single
        /// characters.
        /// </summary>
        private void btn_FolderView_Click(object sender, EventArgs e)
        {
            if (FirstSplit.Panel1Collapsed)
            {
                FirstSplit.Panel1Collapsed = false;
                MainSplit.SplitterDistance = Screen.PrimaryScreen.Bounds.Width / 2 - 30;
                btn_FolderView.Text = "Ù";
            }
            else
            {
                FirstSplit.Panel1Collapsed = true;
                MainSplit.SplitterDistance = Screen.PrimaryScreen.Bounds.Width / 3;
                btn_FolderView.Text = "Ü";
            }
        }

        /// <summary>
        /// Acts only on a right click over an existing row. It selects that row, stores its index
        /// in RowSelect and opens a one-item menu at the pointer. A click outside any row gives
        /// RowIndex -1, which is stored and then returned on.
        /// </summary>
        private void DGView_MouseClick(object sender, MouseEventArgs e)
        {
            if (DGView.Rows.Count <= 0 || e.Button != MouseButtons.Right)
                return;
            RowSelect = DGView.HitTest(e.X, e.Y).RowIndex;
            if (RowSelect < 0)
                return;
            DGView.Rows[RowSelect].Selected = true;
            // A new context menu is built on every right click, and its item calls
            // ViewScript_Click.
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(new MenuItem("&View Script", new EventHandler(ViewScript_Click)));
            contextMenu.Show(DGView, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Opens FrmPopup modally with the ClipMetadata cell text of the row chosen in
        /// DGView_MouseClick. The RowCount check covers rows removed in between, for example by a
        /// Clear, which leaves RowCount at 0.
        /// </summary>
        private void ViewScript_Click(object sender, EventArgs e)
        {
            if (RowSelect >= DGView.RowCount)
                return;
            new FrmPopup(DGView.Rows[RowSelect].Cells["ClipMetadata"].Value.ToString()).ShowDialog();
        }

        /// <summary>
        /// Opens or creates HKCU\Software\Logger. If nlg or DVE holds the character 0x0F, the
        /// process ends at once. A logger.prx file next to the executable whose trimmed text is a
        /// single dot shows the regist dialog and returns true. Otherwise, when DVE, Auther and
        /// logger.prx all exist, a date is read from the file. More than 45 days past that date
        /// writes 0x0F to both values and exits.
        /// </summary>
        private bool RegistryCheck()
        {
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\Logger");
            if (registryKey.GetValue("nlg") != null && Convert.ToChar(registryKey.GetValue("nlg")) == '\x000F')
                Environment.Exit(0);
            if (registryKey.GetValue("DVE") != null && Convert.ToChar(registryKey.GetValue("DVE")) == '\x000F')
                Environment.Exit(0);
            if (File.Exists(Application.StartupPath + "\\logger.prx") && File.ReadAllText(Application.StartupPath + "\\logger.prx").Trim() == ".")
            {
                regist.ShowDialog();
                return true;
            }
            if (registryKey != null && registryKey.GetValue("DVE") != null && (registryKey.GetValue("Auther") != null && File.Exists(Application.StartupPath + "\\logger.prx")))
            {
                string[] strArray = File.ReadAllLines(Application.StartupPath + "\\logger.prx");
                // Each of the first three characters of line one, minus its fixed offset, becomes
                // an int, and these are joined as day-month-20year. Convert.ToDateTime parses that
                // text with the current culture. A first line shorter than three characters makes
                // Substring throw.
                DateTime dateTime = Convert.ToDateTime(string.Concat(new object[5]
        {
           Convert.ToChar(strArray[0].Substring(0, 1)) - 132,
           "-",
           Convert.ToChar(strArray[0].Substring(1, 1)) - 128,
           "-20",
           Convert.ToChar(strArray[0].Substring(2, 1)) - 138
        }));
                // TimeSpan.Days counts whole days, so the exit branch starts once 46 full days
                // have passed since the date.
                if ((DateTime.Now - dateTime).Days > 45)
                {
                    registryKey.SetValue("nlg", '\x000F');
                    registryKey.SetValue("DVE", '\x000F');
                    Environment.Exit(0);
                }
                string obj = Convert.ToString(registryKey.GetValue("Auther"));
                // Returns true only when DVE holds 0x0E and both the file's second line and
                // serial_value equal Auther. Every other path that does not exit returns false.
                if (Convert.ToChar(registryKey.GetValue("DVE")) == '\x000E' && strArray[1] == obj && serial_value == obj)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only when SourceName is MASTER 1. The current caption decides the toggle: from Xr
        /// the volume becomes 0 with green text, and from anything else it becomes -10000 with red
        /// text and the caption Xr. The new volume reaches ch1_capture only while it runs;
        /// otherwise just the caption and the shared newVolume change.
        /// </summary>
        private void ts1_mute_ButtonClick(object sender, EventArgs e)
        {
            if (SourceName == "MASTER 1")
            {
                if (ts1_mute.Text == "Xr")
                {
                    newVolume = 0;
                    ts1_mute.Text = "Xð";
                    ts1_mute.ForeColor = Color.DarkGreen;
                }
                else
                {
                    newVolume = -10000;
                    ts1_mute.Text = "Xr";
                    ts1_mute.ForeColor = Color.Red;
                }               
                if (ch1_capture.m_bRunning)
                {
                    LivePreview.ch1_capture.SetAudio(newVolume);
                }
            }
        }

        /// <summary>
        /// Works the same way as the MASTER 1 button, but is gated on ISO 1 and drives ch2_capture.
        /// All four buttons write the same newVolume field.
        /// </summary>
        private void ts2_mute_ButtonClick(object sender, EventArgs e)
        {
            if (SourceName == "ISO 1")
            {
                if (ts2_mute.Text == "Xr")
                {
                    newVolume = 0;
                    ts2_mute.Text = "Xð";
                    ts2_mute.ForeColor = Color.DarkGreen;
                }
                else
                {
                    newVolume = -10000;
                    ts2_mute.Text = "Xr";
                    ts2_mute.ForeColor = Color.Red;
                }                
                if (ch2_capture.m_bRunning)
                {
                    LivePreview.ch2_capture.SetAudio(newVolume);
                }
            }
        }

        /// <summary>
        /// Works the same toggle, gated on MASTER 2 and driving ch3_capture.
        /// </summary>
        private void ts3_mute_ButtonClick(object sender, EventArgs e)
        {
            if (SourceName == "MASTER 2")
            {
                if (ts3_mute.Text == "Xr")
                {
                    newVolume = 0;
                    ts3_mute.Text = "Xð";
                    ts3_mute.ForeColor = Color.DarkGreen;
                }
                else
                {
                    newVolume = -10000;
                    ts3_mute.Text = "Xr";
                    ts3_mute.ForeColor = Color.Red;
                }                
                if (ch3_capture.m_bRunning)
                {
                    LivePreview.ch3_capture.SetAudio(newVolume);
                }
            }
        }

        /// <summary>
        /// Works the same toggle, gated on ISO 2 and driving ch4_capture.
        /// </summary>
        private void ts4_mute_ButtonClick(object sender, EventArgs e)
        {
            if (SourceName == "ISO 2")
            {
                if (ts4_mute.Text == "Xr")
                {
                    newVolume = 0;
                    ts4_mute.Text = "Xð";
                    ts4_mute.ForeColor = Color.DarkGreen;
                }
                else
                {
                    newVolume = -10000;
                    ts4_mute.Text = "Xr";
                    ts4_mute.ForeColor = Color.Red;
                }                
                if (ch4_capture.m_bRunning)
                {
                    LivePreview.ch4_capture.SetAudio(newVolume);
                }
            }
        }

        private void ts_MakeClip_Click(object sender, EventArgs e)
        {
            // Runs btn_MakeClip's Click handler. PerformClick raises nothing while that button
            // cannot be selected, for example when it is hidden or disabled.
            btn_MakeClip.PerformClick();
        }

        private void btn_Clear_Click(object sender, EventArgs e)
        {
            // Empties the grid and resets firstRow. ts_Clear_Click does the same, so a change to
            // one belongs in both.
            DGView.Rows.Clear();
            firstRow = false;
        }

        private void ts_Clear_Click(object sender, EventArgs e)
        {
            DGView.Rows.Clear();
            firstRow = false;
        }

        private void treeView1_Enter(object sender, EventArgs e)
        {
            // Entering the tree view passes focus straight on to richTextBox1, so typed text goes
            // to the script box.
            this.richTextBox1.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components. It is disposed only on an explicit
            // Dispose call, not during finalization.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
