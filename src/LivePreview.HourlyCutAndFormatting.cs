/*
 * Turns text typed into a rich text box into timed metadata entries, and handles the editor's
 * formatting buttons and the form's close. On each call, SendKeyFunction stamps the box and closes
 * the open entry, which is the last grid row. It copies the text typed since the previous stamp
 * into that row, works out the row's duration and opens a new row. For MASTER 1 or MASTER 2 it
 * then writes a pair of rows to tb_MetaDataEntry. SelectStart, S_Time and SqlStartPosition carry
 * each call's end forward as the next call's start. Between midnight and 01:00, dates and end
 * times are booked to the previous day's last hour. On close, the text is saved to a dated script
 * folder and the four capture objects are stopped and disposed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace LiveEditor
{
    public partial class LivePreview : Form
    {
        private void GoToLineAndColumn(RichTextBox RTB, int Line, int Column)
        {
            int offset = 0;
            for (int i = 0; i < Line - 1 && i < RTB.Lines.Length; i++)
            {
                offset += RTB.Lines[i].Length + 1;
            }
            RTB.Focus();
            RTB.Select(offset + Column, 0);
        }

        /// <summary>
        /// The character class is matched literally, so every colon, caret, pipe, double quote,
        /// single quote, slash and tilde is removed. For example, "a:b/c" becomes "abc". The result
        /// is used both to test whether metadata is empty and to clean the values that are stored.
        /// </summary>
        public string RemoveAllSpecialCharacters(string text)
        {
            
            return Regex.Replace(text, @"[:^|"":'/~]", "");
        }

        private static void AddEntryParameters(SqlCommand cmd, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, Convert.ToString(values[i]));
            }
        }

        /// <summary>
        /// Expects the last grid row to hold the open entry, with a Start_Time of at least three
        /// colon-separated numbers. It also expects SelectStart to mark where the text for that
        /// entry begins in the box. Control runs in this order: stamp, close row, open row, set up
        /// the thumbnail, database pair, then carry values forward.
        /// </summary>
        public void SendKeyFunction()
        {
            try
            {
                // This is taken before the stamp is appended, so the metadata selection covers
                // only the text typed since the last stamp and not the new one.
                SelectLength = richTextBox1.TextLength - SelectStart;

                //Taking Start time
                richTextBox1.AppendText("\n[ " + DateTime.Now.ToString("HH:mm:ss") + ":" + Math.Floor((Convert.ToDecimal(DateTime.Now.ToString("fff")) / (1000)) * 25).ToString("00") + " ]", Color.Blue, FontStyle.Bold, FontStyle.Underline);
                // The position just after the new stamp. At the end of the call it becomes
                // SelectStart, so the next entry's text starts after this stamp.
                SelectTimeAdd = richTextBox1.TextLength;
                // Format is HH:mm:ss plus a fourth field, where the milliseconds are scaled to
                // 0–24. For 480 ms, floor(0.48*25)=12, giving "12". The clock is read again here,
                // so this value can differ slightly from the stamp appended above.
                StartTime = (DateTime.Now.ToString("HH:mm:ss") + ":" + Math.Floor((Convert.ToDecimal(DateTime.Now.ToString("fff")) / (1000)) * 25).ToString("00"));

                //Taking End time
                if (DateTime.Now.ToString("HH") == "00")
                {
                    // Hour 00 is booked to the previous day, so the end is that day's 23:59:59.
                    E_Time = DateTime.Now.Date.AddSeconds(-1).ToString();
                }
                else
                {
                    // Full date and time text in the current culture. It is stored as End_DateTime
                    // and then becomes S_Time for the next entry.
                    E_Time = DateTime.Now.ToString();
                }

                // (60*60)-1 = 3599. This is a fixed value that does not depend on the clock.
                int endSeconds = (1 * ((60 * 60) - 1));
                Double endPosition = endSeconds;

                // Stored as End_Position and Org_End, then carried into SqlStartPosition at the
                // end of the call.
                SqlEndPosition = endPosition.ToString();
                
                //Taking End time
                string endClock = "";

                if (DateTime.Now.ToString("HH") == "00")
                {
                    // The fourth field is ignored when this value is parsed below, because only
                    // the first three parts are used.
                    endClock = "23:" + 59 + ":" + 59 + ":" + Math.Floor((Convert.ToDecimal(DateTime.Now.ToString("fff")) / (1000)) * 25).ToString("00");
                }
                else
                {
                    endClock = DateTime.Now.ToString("HH:mm:ss");
                }

                // The closed row ends at the same moment the new row starts.
                DGView.Rows[DGView.RowCount - 1].Cells["End_Time"].Value = StartTime;

                //Assign Selected Metadata text to String
                richTextBox1.SelectionStart = SelectStart;
                richTextBox1.SelectionLength = SelectLength;
                // The selection runs from SelectStart up to where the new stamp begins, so the
                // cell gets only the entry's own text.
                DGView.Rows[DGView.RowCount - 1].Cells["ClipMetadata"].Value = richTextBox1.SelectedText;
                SqlMetaData = DGView.Rows[DGView.RowCount - 1].Cells["ClipMetadata"].Value.ToString();
                // Clears the selection so that later typing or stamping does not replace the
                // copied text.
                richTextBox1.SelectionLength = 0;

                //Assign Selected Clip name to String
                if (ClipEnable)
                {
                    // The clip name is everything after ClipSelectStart, up to the first ']'.
                    richTextBox1.Select(ClipSelectStart, richTextBox1.TextLength);
                    string[] clipParts = richTextBox1.SelectedText.Split(']');
                    string clipText = clipParts[0];

                    // Substring(1) drops the first character and Trim removes spaces. For "[Goal ]
                    // more", the first part is "[Goal ", which gives "Goal".
                    DGView.Rows[DGView.RowCount - 1].Cells["Clip_Name"].Value = clipText.Substring(1, clipText.Length - 1).Trim();
                    DGView.Rows[DGView.RowCount - 1].Cells["Clip_Name"].Style.ForeColor = Color.Green;
                    SqlClipName = clipText.Substring(1, clipText.Length - 1).Trim();

                    // Reset so the name is taken only once. Without a new name, SqlClipName keeps
                    // its earlier value until an insert clears it.
                    ClipEnable = false;
                }

                // Set by the previous call, which opened this row.
                SqlStartTime = DGView.Rows[DGView.RowCount - 1].Cells["Start_Time"].Value.ToString();


                string[] startParts = DGView.Rows[DGView.RowCount - 1].Cells["Start_Time"].Value.ToString().Split(':');
                string[] endParts = endClock.Split(':');
                // Only hours, minutes and seconds are used. A start of "10:15:30:12" and an end of
                // "11:02:05" give a duration of 00:46:35.
                TimeSpan startSpan = new TimeSpan(Convert.ToInt32(startParts[0]), Convert.ToInt32(startParts[1]), Convert.ToInt32(startParts[2]));
                TimeSpan endSpan = new TimeSpan(Convert.ToInt32(endParts[0]), Convert.ToInt32(endParts[1]), Convert.ToInt32(endParts[2]));

                // During hour 00, endSpan is 23:59:59, so the duration runs to the end of the
                // previous day.
                DGView.Rows[DGView.RowCount - 1].Cells["Duration"].Value = endSpan - startSpan;
                // Kept for the Duration column of the database rows.
                Time_Duration = endSpan - startSpan;

                //Adding new row
                int index = DGView.Rows.Add();
                // The new row's start is read back as SqlStartTime on the next call.
                DGView.Rows[index].Cells["Start_Time"].Value = StartTime;


                //Taking End time
                if (DateTime.Now.ToString("HH") == "00")
                {
                    // Hour 00 belongs to the previous day, so the stored end is 23:59:59 plus the
                    // scaled milliseconds.
                    SqlEndTime = "23:" + 59 + ":" + 59 + ":" + Math.Floor((Convert.ToDecimal(DateTime.Now.ToString("fff")) / (1000)) * 25).ToString("00");
                }
                else
                {
                    // Outside hour 00 the stored end time takes the hour just finished and fixes
                    // minutes and seconds at 59:59.
                    SqlEndTime = DateTime.Now.AddHours(-1).ToString("HH") + ":" + 59 + ":" + 59 + ":" + Math.Floor((Convert.ToDecimal(DateTime.Now.ToString("fff")) / (1000)) * 25).ToString("00");
                }

                // Moves the start of the next entry's text to just after this call's stamp, and
                // puts the caret at the end for further typing.
                SelectStart = SelectTimeAdd;
                richTextBox1.SelectionStart = richTextBox1.Text.Length;
                richTextBox1.SelectionLength = 0;

                // The image currently held by the capture object goes into the new row.
                ch1_capture.ImageEnable = true;
                DGView.Rows[index].Cells["Thumbnail"].Value = ch1_capture.thumbnailImage;

                ch1_capture.thumbnailEnable = true;
                // The {0} placeholder takes the common path, so the file goes in its ThumbNail
                // folder. The name is ddMMyyyy followed by HHmmss.
                fileName = String.Format("{0}\\ThumbNail\\" + DateTime.Now.Date.ToString("ddMMyyyy") + DateTime.Now.ToString("HHmmss") + ".jpg", ClassCommonpath.Commonpath);
                ch1_capture.thumbnail = fileName;

                // Only the file name is stored here, while ThumbnailImage gets the full path.
                SqlThumbnail = DateTime.Now.Date.ToString("ddMMyyyy") + DateTime.Now.ToString("HHmmss") + ".jpg";
                try
                {
                    // The fields are copied into locals so that both inserts of a pair send the
                    // same values.
                    string sqlcmnd = "";

                    string loginName = CurUser.LoginName;
                    string channelName = SqlChannels;
                    string channelLocation = SqlLocation;

                    string entryDate = "";
                    string feedSuffix = "01";

                    if (DateTime.Now.ToString("HH") == "00")
                    {
                        // During hour 00, Entry_Date is the previous day, matching the end times
                        // set above.
                        entryDate = DateTime.Now.Date.AddDays(-1).ToString("MM/dd/yyyy");
                    }
                    else
                    {
                        entryDate = DateTime.Now.ToString("MM/dd/yyyy");
                    }

                    string startTime = SqlStartTime;
                    string endTime = SqlEndTime;
                    string duration = Time_Duration.ToString();
                    string clipName = SqlClipName;
                    string clipMetadata = SqlMetaData;
                    string thumbnailImage = fileName;
                    string sqlThumbnail = SqlThumbnail;

                    //Database entry

                    if (SourceName == "MASTER 1")
                    {
                        // Rows are written only when the metadata still has text after trimming
                        // and removing the listed characters. An empty entry writes nothing and
                        // leaves SqlClipName as it is.
                        if (!string.IsNullOrEmpty(RemoveAllSpecialCharacters(clipMetadata.Trim())))
                        {
                            // Both inserts run on this one shared connection, which is closed
                            // after the second one.
                            PublicModule.thisConnection.Open();

                            feedSuffix = "01";

                            string filePath = "";
                            if (DateTime.Now.ToString("HH") == "00")
                            {
                                // During hour 00, the name uses the previous day's date, then
                                // "23", then the current minutes and seconds. At 00:12:34 the time
                                // part is "231234" followed by the suffix.
                                filePath = DateTime.Now.Date.AddDays(-1).ToString("yyyyMMdd") + "23" + DateTime.Now.ToString("mmss") + feedSuffix + ".mp4";
                            }
                            else
                            {
                                filePath = DateTime.Now.Date.ToString("yyyyMMdd") + DateTime.Now.ToString("HHmmss") + feedSuffix + ".mp4";
                            }
                            
                            // Twenty-two parameters, with Delete_Status fixed at 1 in the SQL
                            // text.
                            sqlcmnd = "INSERT INTO tb_MetaDataEntry (Clip_Id,LoginUser,Channel_Name,Channel_Location,Source_Name,Entry_Date,Start_Time,Start_DateTime,Start_Position,Org_Start,End_Time,End_DateTime,End_Position,Org_End,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Thumbnail,FilePath,LocationName,AssigntoUser,Delete_Status) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,1)";
                            SqlCommand cmd = new SqlCommand(sqlcmnd, PublicModule.thisConnection);
                            // The positions are passed twice each, for Start_Position and
                            // Org_Start and for End_Position and Org_End.
                            AddEntryParameters(cmd, SqlClipId, loginName, channelName, channelLocation, SourceName, entryDate, startTime, S_Time, SqlStartPosition, SqlStartPosition, endTime, E_Time, SqlEndPosition, SqlEndPosition, duration, RemoveAllSpecialCharacters(clipName), RemoveAllSpecialCharacters(clipMetadata), thumbnailImage, sqlThumbnail, filePath, ts_CmbLocation.Text, ts_AssigntoUser.ComboBox.SelectedValue);
                            cmd.ExecuteNonQuery();

                            // The second row of the pair has the same data, but the source is "ISO
                            // 1" and the file suffix is "02".
                            feedSuffix = "02";
                            if (DateTime.Now.ToString("HH") == "00")
                            {
                                filePath = DateTime.Now.Date.AddDays(-1).ToString("yyyyMMdd") + "23" + DateTime.Now.ToString("mmss") + feedSuffix + ".mp4";
                            }
                            else
                            {
                                filePath = DateTime.Now.Date.ToString("yyyyMMdd") + DateTime.Now.ToString("HHmmss") + feedSuffix + ".mp4";
                            }

                            string ISOsorceName = "ISO 1";
                            sqlcmnd = "INSERT INTO tb_MetaDataEntry (Clip_Id,LoginUser,Channel_Name,Channel_Location,Source_Name,Entry_Date,Start_Time,Start_DateTime,Start_Position,Org_Start,End_Time,End_DateTime,End_Position,Org_End,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Thumbnail,FilePath,LocationName,AssigntoUser,Delete_Status) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,1)";
                            cmd = new SqlCommand(sqlcmnd, PublicModule.thisConnection);
                            AddEntryParameters(cmd, SqlClipId, loginName, channelName, channelLocation, ISOsorceName, entryDate, startTime, S_Time, SqlStartPosition, SqlStartPosition, endTime, E_Time, SqlEndPosition, SqlEndPosition, duration, RemoveAllSpecialCharacters(clipName), RemoveAllSpecialCharacters(clipMetadata), thumbnailImage, sqlThumbnail, filePath, ts_CmbLocation.Text, ts_AssigntoUser.ComboBox.SelectedValue);
                            cmd.ExecuteNonQuery();



                            // SqlClipName is cleared so that a later entry without a new clip name
                            // stores an empty name. iCount is set back to 0.
                            PublicModule.thisConnection.Close();
                            cmd.Dispose();
                            SqlClipName = "";
                            iCount = 0;
                        }



                    }
                    else if (SourceName == "ISO 1")
                    {
                        // ISO sources write no rows in this call; only the local suffix is set.
                        feedSuffix = "02";
                    }
                    else if (SourceName == "MASTER 2")
                    {
                        if (!string.IsNullOrEmpty(RemoveAllSpecialCharacters(clipMetadata.Trim())))
                        {
                            PublicModule.thisConnection.Open();

                            // MASTER 2 writes its own row with suffix "03", then an "ISO 2" row
                            // with suffix "04".
                            feedSuffix = "03";
                            string filePath = "";
                            if (DateTime.Now.ToString("HH") == "00")
                            {
                                filePath = DateTime.Now.Date.AddDays(-1).ToString("yyyyMMdd") + "23" + DateTime.Now.ToString("mmss") + feedSuffix + ".mp4";
                            }
                            else
                            {
                                filePath = DateTime.Now.Date.ToString("yyyyMMdd") + DateTime.Now.ToString("HHmmss") + feedSuffix + ".mp4";
                            }

                            sqlcmnd = "INSERT INTO tb_MetaDataEntry (Clip_Id,LoginUser,Channel_Name,Channel_Location,Source_Name,Entry_Date,Start_Time,Start_DateTime,Start_Position,Org_Start,End_Time,End_DateTime,End_Position,Org_End,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Thumbnail,FilePath,LocationName,AssigntoUser,Delete_Status) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,1)";
                            SqlCommand cmd = new SqlCommand(sqlcmnd, PublicModule.thisConnection);
                            AddEntryParameters(cmd, SqlClipId, loginName, channelName, channelLocation, SourceName, entryDate, startTime, S_Time, SqlStartPosition, SqlStartPosition, endTime, E_Time, SqlEndPosition, SqlEndPosition, duration, RemoveAllSpecialCharacters(clipName), RemoveAllSpecialCharacters(clipMetadata), thumbnailImage, sqlThumbnail, filePath, ts_CmbLocation.Text, ts_AssigntoUser.ComboBox.SelectedValue);
                            cmd.ExecuteNonQuery();

                            feedSuffix = "04";
                            if (DateTime.Now.ToString("HH") == "00")
                            {
                                filePath = DateTime.Now.Date.AddDays(-1).ToString("yyyyMMdd") + "23" + DateTime.Now.ToString("mmss") + feedSuffix + ".mp4";
                            }
                            else
                            {
                                filePath = DateTime.Now.Date.ToString("yyyyMMdd") + DateTime.Now.ToString("HHmmss") + feedSuffix + ".mp4";
                            }

                            string ISOsorceName = "ISO 2";
                            sqlcmnd = "INSERT INTO tb_MetaDataEntry (Clip_Id,LoginUser,Channel_Name,Channel_Location,Source_Name,Entry_Date,Start_Time,Start_DateTime,Start_Position,Org_Start,End_Time,End_DateTime,End_Position,Org_End,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Thumbnail,FilePath,LocationName,AssigntoUser,Delete_Status) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,1)";
                            cmd = new SqlCommand(sqlcmnd, PublicModule.thisConnection);
                            AddEntryParameters(cmd, SqlClipId, loginName, channelName, channelLocation, ISOsorceName, entryDate, startTime, S_Time, SqlStartPosition, SqlStartPosition, endTime, E_Time, SqlEndPosition, SqlEndPosition, duration, RemoveAllSpecialCharacters(clipName), RemoveAllSpecialCharacters(clipMetadata), thumbnailImage, sqlThumbnail, filePath, ts_CmbLocation.Text, ts_AssigntoUser.ComboBox.SelectedValue);
                            cmd.ExecuteNonQuery();



                            PublicModule.thisConnection.Close();
                            cmd.Dispose();
                            SqlClipName = "";
                            iCount = 0;
                        }

                    }
                    else if (SourceName == "ISO 2")
                    {
                        feedSuffix = "04";
                    }
                }
                catch (SqlException)
                {
                    // After this, the call goes on, so the start values below still move forward.
                    MessageBox.Show("Special characters not allowed to inserted in sql database", "MetaData Entry", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    PublicModule.thisConnection.Close();
                }


                // The next entry's start date-time and position are this entry's end values.
                S_Time = E_Time;
                SqlStartPosition = SqlEndPosition;
            }
            catch
            {
                // Shown once the tick is done, so the box holds up neither the hourly save nor the
                // capture restarts that follow this call.
                BeginInvoke(new Action(() => MessageBox.Show("Failed to data entry......!")));
            }
            
        }

        /// <summary>
        /// Draws the 1-based row number in the row header, 10 pixels right and 4 down from the
        /// row's corner. The brush uses the header's text color.
        /// </summary>
        private void DGView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(((DataGridView)sender).RowHeadersDefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.InheritedRowStyle.Font, brush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 4);
            }
        }
        /// <summary>
        /// Toggles only the italic flag and keeps the other styles. The button turns DarkGray when
        /// italic is switched on.
        /// </summary>
        private void cmdItalic_Click(object sender, EventArgs e)
        {
            Font currentFont = richTextBox1.SelectionFont;
            Font newFont;
            // SelectionFont is null for a selection of several fonts, which the style buttons and
            // the font name and size lists then leave as it is.
            if (currentFont == null)
                return;

            if (currentFont.Italic == true)
            {

                newFont = new Font(
                currentFont,
                currentFont.Style & ~FontStyle.Italic);
                // The empty Color value takes the button out of its highlighted state.
                cmdItalic.BackColor = new Color();
            }


            else
            {

                newFont = new Font(
                currentFont,
                currentFont.Style | FontStyle.Italic);
                cmdItalic.BackColor = Color.DarkGray;
            }

            richTextBox1.SelectionFont = newFont;
            richTextBox1.Focus();
        }
        /// <summary>
        /// Works like the italic handler, but for underline.
        /// </summary>
        private void cmdUnderline_Click(object sender, EventArgs e)
        {
            Font currentFont = richTextBox1.SelectionFont;
            Font newFont;
            if (currentFont == null)
                return;

            if (currentFont.Underline == true)

            {

                newFont = new Font(
                currentFont,
                currentFont.Style & ~FontStyle.Underline);
                cmdUnderline.BackColor = new Color();
            }

            else

            {

                newFont = new Font(
                currentFont,
                currentFont.Style | FontStyle.Underline);
                cmdUnderline.BackColor = Color.DarkGray;
            }

            richTextBox1.SelectionFont = newFont;
            richTextBox1.Focus();
        }
        /// <summary>
        /// Works like the italic handler, but for bold.
        /// </summary>
        private void cmdBold_Click(object sender, EventArgs e)
        {
            Font currentFont = richTextBox1.SelectionFont;
            Font newFont;
            if (currentFont == null)
                return;

            if (currentFont.Bold == true)

            {

                newFont = new Font(
                currentFont,
                currentFont.Style & ~FontStyle.Bold);
                cmdBold.BackColor = new Color();
            }

            else

            {

                newFont = new Font(
                currentFont,
                currentFont.Style | FontStyle.Bold);
                cmdBold.BackColor = Color.DarkGray;
            }

            richTextBox1.SelectionFont = newFont;
            richTextBox1.Focus();
        }
        /// <summary>
        /// Works like the italic handler, but for strikeout.
        /// </summary>
        private void cmdStrikeout_Click(object sender, EventArgs e)
        {
            Font currentFont = richTextBox1.SelectionFont;
            Font newFont;
            if (currentFont == null)
                return;

            if (currentFont.Strikeout == true)

            {

                newFont = new Font(
                currentFont,
                currentFont.Style & ~FontStyle.Strikeout);
                cmdStrikeout.BackColor = new Color();
            }

            else

            {

                newFont = new Font(
                currentFont,
                currentFont.Style | FontStyle.Strikeout);
                cmdStrikeout.BackColor = Color.DarkGray;
            }

            richTextBox1.SelectionFont = newFont;
            richTextBox1.Focus();
        }
        private void cmdUpper_Click(object sender, EventArgs e)
        {
            // With no selection, the empty text is replaced by empty text and nothing changes.
            richTextBox1.SelectedText = richTextBox1.SelectedText.ToUpper();
            richTextBox1.Focus();
        }
        private void cmdLower_Click(object sender, EventArgs e)
        {
            richTextBox1.SelectedText = richTextBox1.SelectedText.ToLower();
            richTextBox1.Focus();
        }
        private void cmdColor_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, the color stays as it is.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                richTextBox1.SelectionColor = colorDialog1.Color;
            }
        }

        /// <summary>
        /// Sets the background of the selected text; the other two buttons differ only in color.
        /// </summary>
        private void HighlighGreen_Click(object sender, EventArgs e)
        {
            richTextBox1.SelectionBackColor = Color.Green;
        }
        private void HighlighOrange_Click(object sender, EventArgs e)
        {
            richTextBox1.SelectionBackColor = Color.Orange;
        }
        private void HighlighYellow_Click(object sender, EventArgs e)
        {
            richTextBox1.SelectionBackColor = Color.Yellow;
        }
        /// <summary>
        /// Changes only the family and keeps the selection's size and style. A selection with mixed
        /// fonts is left unchanged.
        /// </summary>
        private void CBFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            Font newFont;
            if (richTextBox1.SelectionFont == null)
                return;
            
                newFont = new Font(
                (CBFontName.SelectedItem.ToString()),
                richTextBox1.SelectionFont.Size,
                richTextBox1.SelectionFont.Style);

            richTextBox1.SelectionFont = newFont;

        }

        private void CBFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            float value;
            // TryParse leaves value at 0 when the item is not a number.
            float.TryParse(CBFontSize.SelectedItem.ToString(), out value);

            Font newFont;
            if (richTextBox1.SelectionFont == null)
                return;

            newFont = new Font(
                richTextBox1.SelectionFont.Name,
                value,
                richTextBox1.SelectionFont.Style);

            richTextBox1.SelectionFont = newFont;

        }
        private void cmdClear_Click(object sender, EventArgs e)
        {
            // Only OK empties the box; Cancel keeps the text.
            DialogResult dialogResult = MessageBox.Show("Do you want to clear all....?", "Confirmation", MessageBoxButtons.OKCancel);
            if (dialogResult == DialogResult.OK)
            {
                richTextBox1.Clear();
            }

        }
        /// <summary>
        /// The file defaults to LiveEditorText.txt in the user's documents folder. It is saved as
        /// plain text, so all formatting is dropped.
        /// </summary>
        private void cmdSave_Click(object sender, EventArgs e)
        {
            saveFileDialog1.FileName = "LiveEditorText.txt";
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog1.Filter = "TXT|*.txt";
            saveFileDialog1.Title = "Save";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (saveFileDialog1.FileName.Length > 0)
                {
                    richTextBox1.SaveFile(saveFileDialog1.FileName, RichTextBoxStreamType.PlainText);

                }
            }
        }

        private void LivePreview_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes cancels the close.
            DialogResult Result = MessageBox.Show("Do you want to close this application?.", "Exit Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (Result == DialogResult.Yes)
            {

                // MASTER 1 gives "01", ISO 1 "02", MASTER 2 "03" and ISO 2 "04". Any other source
                // name leaves the suffix empty.
                string feedSuffix = "";

                if (SourceName == "MASTER 1")
                {
                    feedSuffix = "01";
                }

                if (SourceName == "MASTER 2")
                {
                    feedSuffix = "03";
                }

                if (SourceName == "ISO 1")
                {
                    feedSuffix = "02";
                }

                if (SourceName == "ISO 2")
                {
                    feedSuffix = "04";
                }

                // The folder is ScriptFile, then the source name, then the current date as
                // dd-MM-yyyy, under the common path. CreateDirectory also creates any missing
                // parent folders.
                string scriptFolder = Path.Combine(ClassCommonpath.Commonpath, @"ScriptFile\" + SourceName + @"\" + DateTime.Now.Date.ToString("dd-MM-yyyy"));

                if (!Directory.Exists(scriptFolder))
                {
                    Directory.CreateDirectory(scriptFolder);
                }

                {
                    // The name is yyyyMMddHHmmss plus the suffix.
                    fileName = string.Format(scriptFolder + @"\" + DateTime.Now.Date.ToString("yyyyMMdd") + DateTime.Now.ToString("HHmmss") + feedSuffix + ".txt", ClassCommonpath.Commonpath);

                    // Saved as plain text, so the formatting is lost.
                    richTextBox1.SaveFile(fileName, RichTextBoxStreamType.PlainText);

                }

                // Only running captures are stopped, but all four are disposed afterwards.
                if (ch1_capture.m_bRunning)
                    ch1_capture.Stop();

                if (ch2_capture.m_bRunning)
                    ch2_capture.Stop();

                if (ch3_capture.m_bRunning)
                    ch3_capture.Stop();

                if (ch4_capture.m_bRunning)
                    ch4_capture.Stop();

                ch1_capture.Dispose();
                ch2_capture.Dispose();
                ch3_capture.Dispose();
                ch4_capture.Dispose();

            }
            else
            {
                e.Cancel = true;

            }

        }

    }

}
