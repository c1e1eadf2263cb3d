/*
 * Handles the clip-editing form's project and search actions, along with the custom drawing of its
 * grids and tabs. Saving works in two stages. First it drives a docked editor window with
 * simulated keystrokes and rereads that editor's project file into playlist_Object and
 * chain_Object through ReadMltItems, joining the two lists on their chain value. It then inserts
 * one tb_ProjectEntry row per playlist item. Searching turns the values left by SearchForm into a
 * parameterised query on tb_MetaDataEntry and binds the result to DGView, export writes
 * ProjecGridView's rows to a PDF table, and clear resets both grids. Save and search share
 * PublicModule.thisConnection, and each opens it and closes it again on both the normal and the
 * error path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace LiveEditor
{
	public partial class FrmClipEditing : Form
	{
		/// <summary>
		/// Writes a 1-based row number at the left of each row after the row is painted, so row
		/// index 0 shows "1". The text is placed 10 px right of and 4 px below the row's top-left
		/// corner, in the row's inherited font and in the fore colour of DGView's row-header style.
		/// </summary>
		private void ProjecGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			using (SolidBrush brush = new SolidBrush(this.DGView.RowHeadersDefaultCellStyle.ForeColor))
			{
				e.Graphics.DrawString((e.RowIndex + 1).ToString(), e.InheritedRowStyle.Font, brush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 4);
			}
		}

		/// <summary>
		/// Loads the XML file and walks every "Content" element in document order, counting from
		/// zero. Only the element at position Pot copies its ClipID, Thumbnail and UserName
		/// children into ClipID, ImageName and SE_UserName. For example, Pot 2 reads the third
		/// Content element. A missing file or a Pot past the last element leaves all three fields
		/// unchanged.
		/// </summary>
		public void FunTimeLine(string ProjectFileName, int Pot)
		{
			string filePath = ProjectFileName;
			XmlDocument newDoc = new XmlDocument();
			int i = 0;

			if (File.Exists(filePath))
			{
				newDoc.Load(filePath);

				XmlElement rootElement = newDoc.DocumentElement;
				// GetElementsByTagName matches Content elements at any depth, so nested ones also
				// count toward the Pot position.
				XmlNodeList contentNodes = newDoc.GetElementsByTagName("Content");

				foreach (XmlNode item in contentNodes)
				{
					if (i == Pot)
					{
						// Only direct children are examined, and children with any other name are
						// ignored. If a name occurs twice, the later text overwrites the earlier
						// one.
						foreach (XmlNode node in item)
						{
							switch (node.Name)
							{
								case "ClipID":
									this.ClipID = node.InnerText;
									break;
								case "Thumbnail":
									this.ImageName = node.InnerText;
									break;
								case "UserName":
									this.SE_UserName = node.InnerText;
									break;
							}
						}
					}
					// The counter advances for every element and the loop does not stop at the
					// match, so the whole list is always walked.
					i++;
				}
			}
		}

		/// <summary>
		/// Lets through digits, control keys such as Backspace, and the dot. Marking the event
		/// handled drops every other typed character before it reaches the text box.
		/// </summary>
		private void txt_Day_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ((!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) && (e.KeyChar != '.'))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Collapses or restores the first panel of SplitFirstHorizontal. While that panel is
		/// collapsed, btn_MetaDataUp, which collapses the second panel, is hidden, so the user
		/// cannot collapse the other panel as well.
		/// </summary>
		private void btn_StoryUp_Click(object sender, EventArgs e)
		{
			if (!this.SplitFirstHorizontal.Panel1Collapsed)
			{
				// The button text switches between two single-character glyphs, one for each panel
				// state.
				this.btn_StoryUp.Text = "â";
				this.SplitFirstHorizontal.Panel1Collapsed = true;
                this.btn_MetaDataUp.Visible = false;
            }
			else
			{
                this.SplitFirstHorizontal.Panel1Collapsed = false;
				this.btn_StoryUp.Text = "á";
                this.btn_MetaDataUp.Visible = true;
            }
		}

		/// <summary>
		/// Same toggle for the second panel. Its glyphs are the reverse of btn_StoryUp's for the
		/// matching state.
		/// </summary>
		private void btn_MetaDataUp_Click(object sender, EventArgs e)
		{
			if (!this.SplitFirstHorizontal.Panel2Collapsed)
			{
				this.btn_MetaDataUp.Text = "á";
				this.SplitFirstHorizontal.Panel2Collapsed = true;
			}
			else
			{
                this.SplitFirstHorizontal.Panel2Collapsed = false;
				this.btn_MetaDataUp.Text = "â";
			}
		}

		/// <summary>
		/// Runs only after the user picks a file name in the dialog. Cancelling does nothing and
		/// goes straight to clearing TopMost. Any exception from any step closes the connection and
		/// shows the message instead.
		/// </summary>
		private void ts_Save_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog mySaveFile = new SaveFileDialog();
				if (mySaveFile.ShowDialog() == DialogResult.OK)
				{
					// TopMost stays set for the whole operation and is cleared after the
					// try/catch, so it is reset on both the success and the error path.
					this.TopMost = true;
					mySaveFile.InitialDirectory = "Y:\\PROJECT\\";
					string PName = "";
					// Spaces become underscores: "C:\P\My Clip" gives "C:\P\My_Clip". The full
					// path is typed into the editor later, and only the part after the last
					// backslash is stored as Project_Name.
					PName = mySaveFile.FileName.Replace(" ", "_");
					// SendKeys types into whatever window is in the foreground, so the docked
					// window must be brought forward before each keystroke sequence. "^(s)" is
					// Ctrl+S. The pause and flush give the editor time to write ShotcutFileName
					// before it is reread.
					FrmClipEditing.SetForegroundWindow(FrmClipEditing.hWndDocked);
					SendKeys.SendWait("^(s)");
					Thread.Sleep(50);
					SendKeys.Flush();
					this.playlist_Object.Clear();
					this.chain_Object.Clear();
					// Both lists are rebuilt from the file just saved, one from its playlist
					// entries and one from its chain entries.
					this.playlist_Object = ReadMltItems(this.ShotcutFileName, "playlist");
					this.chain_Object = ReadMltItems(this.ShotcutFileName, "chain");
					// Copies the file path from every chain entry whose chain value equals the
					// playlist item's. When several match, the last one wins, and an item with no
					// match keeps whatever FilePath ReadMltItems gave it. The assignment compiles
					// on a foreach variable, so PlayList is a reference type and the change lands
					// in playlist_Object itself.
					foreach (FrmClipEditing.PlayList item in this.playlist_Object)
					{
						for (int j = 0; j < this.chain_Object.Count; j++)
						{
							if (item.chain == this.chain_Object[j].chain)
							{
								item.FilePath = this.chain_Object[j].FilePath;
							}
						}
					}
					FrmClipEditing.SetForegroundWindow(FrmClipEditing.hWndDocked);
					// "+^(s)" is Shift+Ctrl+S. Both flushes run before the typing starts. The
					// editor then receives the name, two Tab presses and Enter, with a 50 ms pause
					// between steps.
					SendKeys.Send("+^(s)");
					SendKeys.Flush();
					SendKeys.Flush();
					System.Threading.Thread.Sleep(50);
					SendKeys.SendWait(PName);
					System.Threading.Thread.Sleep(50);
					SendKeys.SendWait("{TAB}");
					System.Threading.Thread.Sleep(50);
					SendKeys.SendWait("{TAB}");
					System.Threading.Thread.Sleep(50);
					SendKeys.SendWait("{Enter}");
					SqlCommand sQL = null;
					string CurrentDateTime ="";
					// Project_Id is built from the date as ddMMyyyy followed by the time as
					// HHmmssfff, giving 17 digits in all. Every row inserted by this save shares
					// it, which is what ties them into one project.
					DateTime now = DateTime.Now;
					now = DateTime.Now;
					string Date = now.Date.ToString("ddMMyyyy");
					now = DateTime.Now;
					CurrentDateTime = Date + now.ToString("HHmmssfff");
					// The connection is opened once for the whole loop and closed after the last
					// insert.
					PublicModule.thisConnection.Open();
					string storyEditor = "";
					string dpName = "";
					foreach (FrmClipEditing.PlayList clip in this.playlist_Object.ToList<FrmClipEditing.PlayList>())
					{
						// Users whose LoginRight is "2" or "3" are recorded as DP_Name and leave
						// StoryEditor empty. Everyone else is recorded as StoryEditor with DP_Name
						// empty.
						if ((CurRight.LoginRight == "2") || (CurRight.LoginRight == "3"))
						{
							dpName = CurUser.LoginName;
							storyEditor = "";
						}
						else
						{
							dpName = "";
							storyEditor = CurUser.LoginName;
						}
						// Takes the first 10 characters of the clip's file name and keeps
						// characters 8 and 9. For "2023010112_clip.mp4" that is "12". A file name
						// shorter than 10 characters throws here, and the catch below then ends
						// the save with the error shown.
						string fileHour = clip.FilePath.Substring(clip.FilePath.LastIndexOf("\\") + 1, 10).Substring(8, 2);
						// One statement per clip. Each new row is written with Delete_Status set
						// to 1.
						string querry = "INSERT INTO tb_ProjectEntry (Project_Id,Project_Name,StoryEditor,DP_Name,Entry_Date,Start_Time,Start_Position,Org_Start,End_Time,End_Position,Org_End,Duration,Clip_ID,ThumbnailImage,FilePath,Delete_Status) VALUES (@Project_Id,@Project_Name,@StoryEditor,@DP_Name,@Entry_Date,@Start_Time,@Start_Position,@Org_Start,@End_Time,@End_Position,@Org_End,@Duration,@Clip_ID,@ThumbnailImage,@FilePath,1)";
						// Each insert runs on its own with no transaction. If one clip fails, the
						// rows already inserted for earlier clips stay in the table.
						sQL = new SqlCommand(querry, PublicModule.thisConnection);
						sQL.Parameters.AddWithValue("@Project_Id", CurrentDateTime);
						sQL.Parameters.AddWithValue("@Project_Name", PName.Substring(PName.LastIndexOf("\\") + 1));
						sQL.Parameters.AddWithValue("@StoryEditor", storyEditor ?? "");
						sQL.Parameters.AddWithValue("@DP_Name", dpName ?? "");
						sQL.Parameters.AddWithValue("@Entry_Date", DateTime.Now.ToString());
						// The hour digits from the file name replace the first two characters of
						// the clip time. With fileHour "12" and Start_Time "00:01:05", the result
						// is "12:01:05". A Start_Time shorter than two characters throws.
						sQL.Parameters.AddWithValue("@Start_Time", fileHour + clip.Start_Time.Substring(2));
						// Concatenating with "" turns each value into a string, and a null becomes
						// "". Note the mapping: Start_Position receives Mediastart and Org_Start
						// receives Start_Position.
						sQL.Parameters.AddWithValue("@Start_Position", "" + clip.Mediastart);
						sQL.Parameters.AddWithValue("@Org_Start", "" + clip.Start_Position);
						sQL.Parameters.AddWithValue("@End_Time", fileHour + clip.End_Time.Substring(2));
						sQL.Parameters.AddWithValue("@End_Position", "" + clip.End_Position);
						sQL.Parameters.AddWithValue("@Org_End", "" + clip.End_Position);
						sQL.Parameters.AddWithValue("@Duration", "" + clip.Duration);
						sQL.Parameters.AddWithValue("@Clip_ID", "" + clip.Clip_Id);
						sQL.Parameters.AddWithValue("@ThumbnailImage", "" + clip.ThumbnailImage);
						sQL.Parameters.AddWithValue("@FilePath", clip.FilePath);
						sQL.ExecuteNonQuery();
					}
					PublicModule.thisConnection.Close();
					// sQL is still null when the playlist is empty.
					if (sQL != null)
						sQL.Dispose();
				}
			}
			catch (Exception error)
			{
				// Closing an already closed SqlConnection does not throw, so this is harmless when
				// the failure happened before Open.
				PublicModule.thisConnection.Close();
				MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			this.TopMost = false;
		}

		/// <summary>
		/// Starts a fresh project. It clears the project name and firstload, runs LoadProcess,
		/// empties both grids and resets DGView's column widths in pixels.
		/// </summary>
		private void ts_Clear_Click(object sender, EventArgs e)
		{
			try
			{
				NewProject = "";
				this.lbl_ProjectName.Text="";
				firstload=false;
				this.TopMost = true;
				LoadProcess();
				// A bound DataGridView refuses Rows.Clear, so DGView is unbound first.
				this.DGView.DataSource = null;
				this.DGView.Rows.Clear();
				ProjecGridView.Rows.Clear(); 
				// Each width lookup throws if DGView lacks a column with that name. Any exception
				// is swallowed by the empty catch, and one raised before the last step leaves
				// TopMost set.
				DGView.Columns["checkboxColumn"].Width = 21;
				DGView.Columns["Thumbnail"].Width = 50;
				DGView.Columns["Date"].Width = 80;
				DGView.Columns["Start_DateTime"].Width = 80;
				DGView.Columns["End_DateTime"].Width = 80;
				DGView.Columns["Start_Time"].Width = 80;
				DGView.Columns["End_Time"].Width = 80;
				DGView.Columns["Duration"].Width = 80;
				DGView.Columns["LoginUser"].Width = 80;
				this.TopMost = false;
			}
			catch
			{
			}
		}
		private void ts_SaveEdl_Click(object sender, EventArgs e)
		{
			FCPedl();
		}

		/// <summary>
		/// Reopens the collapsed first panel of SplitTopFirst and hides this button. When the panel
		/// is already open, nothing changes.
		/// </summary>
		private void btn_UpBrowser_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.SplitTopFirst.Panel1Collapsed)
				{
                    this.SplitTopFirst.Panel1Collapsed = false;
					this.btn_UpBrowser.Visible = false;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Moves the cursor to the given screen coordinates, then calls mouse_event twice at that
		/// same point, with code 2 and then code 4.
		/// </summary>
		public static void LeftMouseClick(int xpos, int ypos)
	{
		FrmClipEditing.SetCursorPos(xpos, ypos);
		FrmClipEditing.mouse_event(2, xpos, ypos, 0, 0);
		FrmClipEditing.mouse_event(4, xpos, ypos, 0, 0);
	}

		/// <summary>
		/// Builds an 11-column PDF table from ProjecGridView and writes it to the user's Downloads
		/// folder. An empty grid produces no file and no message.
		/// </summary>
		private void ts_Export_Click(object sender, EventArgs e)
		{
			try
			{
					if (this.ProjecGridView.Rows.Count > 0)
				{
						// The first 11 cells form the header row. Every later table row must add
						// up to exactly 11 columns, or the cells shift into the wrong columns.
						PdfPTable Ttable = new PdfPTable(11);
						Ttable.DefaultCell.Padding = 3f;
						Ttable.WidthPercentage = 90f;
						Ttable.HorizontalAlignment = Element.ALIGN_CENTER;
						Ttable.DefaultCell.BorderWidth = 1f;
						this.Cursor = Cursors.WaitCursor;
						PdfPCell itemh = new PdfPCell(new Phrase("Items :"));
						itemh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(itemh);
						PdfPCell dateH = new PdfPCell(new Phrase("Date"));
						dateH.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(dateH);
						PdfPCell timeh = new PdfPCell(new Phrase("Time"));
						timeh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(timeh);
						PdfPCell Valueh = new PdfPCell(new Phrase("Value"));
						Valueh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Valueh);
						PdfPCell Durationh = new PdfPCell(new Phrase("Duration"));
						Durationh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Durationh);
						PdfPCell Uph = new PdfPCell(new Phrase("Up"));
						Uph.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Uph);
						PdfPCell Downh = new PdfPCell(new Phrase("Down"));
						Downh.BackgroundColor =new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Downh);
						PdfPCell Creatorh = new PdfPCell(new Phrase("Creator"));
						Creatorh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Creatorh);
						PdfPCell Reelh = new PdfPCell(new Phrase("Reel"));
						Reelh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Reelh);
						PdfPCell Inh = new PdfPCell(new Phrase("In"));
						Inh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Inh);
						PdfPCell Outh = new PdfPCell(new Phrase("Out"));
						Outh.BackgroundColor = new iTextSharp.text.BaseColor(240,240,240);
						Ttable.AddCell(Outh);
						// The Downloads folder under the user profile is created if it does not
						// exist, so the FileStream below can open its file.
						string path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
						string folderPath = Path.Combine(path, "Downloads\\");
						if (!Directory.Exists(folderPath))
						{
							Directory.CreateDirectory(folderPath);
						}

						//Exporting to PDF
						 
						foreach (DataGridViewRow row in this.ProjecGridView.Rows)
						{
			PdfPCell itemN = new PdfPCell(new iTextSharp.text.Paragraph("             "));
			itemN.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(itemN);
							// Date, start time, duration and end time go straight through
							// Value.ToString. A null in any of them throws and ends the export
							// with the error shown. Creator and clip name instead fall back to
							// spaces.
							DataGridViewTextBoxCell pdate=row.Cells["PDate"] as DataGridViewTextBoxCell;
			PdfPCell dateN = new PdfPCell(new iTextSharp.text.Paragraph(pdate.Value.ToString()));
			dateN.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(dateN);
							DataGridViewTextBoxCell pstarttime=row.Cells["PStartTime"] as DataGridViewTextBoxCell;
			PdfPCell timen = new PdfPCell(new iTextSharp.text.Paragraph(pstarttime.Value.ToString()));
			timen.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(timen);
			PdfPCell Valuen = new PdfPCell(new iTextSharp.text.Paragraph("1"));
						Valuen.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Valuen);
							DataGridViewTextBoxCell pDuration=row.Cells["PDuration"] as DataGridViewTextBoxCell;
			PdfPCell Durationn = new PdfPCell(new iTextSharp.text.Paragraph(pDuration.Value.ToString()));
						Durationn.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Durationn);
							DataGridViewTextBoxCell pstarttime1=row.Cells["PStartTime"] as DataGridViewTextBoxCell;
			PdfPCell Upn = new PdfPCell(new iTextSharp.text.Paragraph(pstarttime1.Value.ToString()));
						Upn.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Upn);
							DataGridViewTextBoxCell pEndTime=row.Cells["PEndTime"] as DataGridViewTextBoxCell;
			PdfPCell Down = new PdfPCell(new iTextSharp.text.Paragraph(pEndTime.Value.ToString()));
						Down.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Down);
							DataGridViewTextBoxCell pLoginUser=row.Cells["PLoginUser"] as DataGridViewTextBoxCell;
							if(pLoginUser.Value!=null)
							{
								PdfPCell Creator = new PdfPCell(new iTextSharp.text.Paragraph(pLoginUser.Value.ToString()));
								Creator.Border = iTextSharp.text.Rectangle.NO_BORDER;
								Ttable.AddCell(Creator);
							}
							else
							{
								PdfPCell Creator = new PdfPCell(new iTextSharp.text.Paragraph("        "));
								Creator.Border = iTextSharp.text.Rectangle.NO_BORDER;
								Ttable.AddCell(Creator);
							}
			PdfPCell Reel = new PdfPCell(new iTextSharp.text.Paragraph("             "));
						Reel.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Reel);
			PdfPCell In = new PdfPCell(new iTextSharp.text.Paragraph("00:00:00"));
						In.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(In);
			PdfPCell Out = new PdfPCell(new iTextSharp.text.Paragraph("00:00:00"));
						Out.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Out);
			PdfPCell Col = new PdfPCell(new iTextSharp.text.Paragraph("             "));
						Col.Border = iTextSharp.text.Rectangle.NO_BORDER;
			Ttable.AddCell(Col);
							DataGridViewTextBoxCell pClipName=row.Cells["PClipName"] as DataGridViewTextBoxCell;
							if(pClipName.Value!=null)
							{
								PdfPCell ClipName = new PdfPCell(new iTextSharp.text.Paragraph(pClipName.Value.ToString()));
								ClipName.Border = iTextSharp.text.Rectangle.NO_BORDER;
								// The span of 10 plus the blank cell before it fills all 11
								// columns.
								ClipName.Colspan = 10;
								Ttable.AddCell(ClipName);
							}
							else
							{
								PdfPCell ClipName= new PdfPCell(new iTextSharp.text.Paragraph("        "));
								ClipName.Border = iTextSharp.text.Rectangle.NO_BORDER;
								ClipName.Colspan = 10;
								Ttable.AddCell(ClipName);
							}
			// Eleven empty cells drawn with only a light grey bottom border form a thin rule under
			// each entry.
			for (int i = 0; i < 11; i++)
						{
							PdfPCell Line = new PdfPCell(new iTextSharp.text.Phrase(Chunk.Newline));
							Line.BorderColorBottom =  iTextSharp.text.html.WebColors.GetRgbColor("#EEEEEE");
							Line.BorderWidthBottom = 1f;
							Line.Border = iTextSharp.text.Rectangle.BOTTOM_BORDER;
							Ttable.AddCell(Line);
						}

						}
						// The file name is the day as dd-MM-yyyy, the time as HHmmss and
						// "_ProjectExport.pdf". FileMode.Create overwrites an earlier export made
						// in the same second.
						using (FileStream fs = new FileStream(folderPath + DateTime.Now.ToString("dd-MM-yyyy") + "_" + DateTime.Now.ToString("HHmmss") + "_ProjectExport.pdf", FileMode.Create))
						{
						// A2 page with 10-point margins on the left, right and top, and none at
						// the bottom.
						Document document = new Document(PageSize.A2, 10f, 10f, 10f, 0f);
						PdfWriter writer = PdfWriter.GetInstance(document, fs);
						document.Open();
						// Three empty paragraphs push the heading line down from the top margin.
						document.Add(new Paragraph("\r\n"));
						document.Add(new Paragraph("\r\n"));
						document.Add(new Paragraph("\r\n"));
						string productionDate="                     Lineup    Day of Production :  "+0+"     Name of DP :  " + CurUser.LoginName;
						Paragraph paragraph = new Paragraph(productionDate);
						paragraph.Alignment = 0;
						document.Add(paragraph);
					 
						document.Add(new Paragraph("\r\n"));
						document.Add(new Paragraph("\r\n"));
						document.Add(Ttable);
						// Closing the document writes the PDF into the stream. Only then is the
						// success message shown and the cursor reset.
						document.Close();
						fs.Close();
						this.Cursor = Cursors.Default;
						MessageBox.Show("Export PDF format of Project successfully", "Export to PDF", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
				}
			}
			catch (Exception error)
			{
				// The wait cursor set during export is restored on failure as well.
				this.Cursor = Cursors.Default;
				MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Opens SearchForm modally, then reads the filter values it left in shared state and runs
		/// a search only when Search.Enable is set. An empty string in any filter means that filter
		/// is left out of the query.
		/// </summary>
		private void bn_Search_Click(object sender, EventArgs e)
		{
			try
			{
				SearchForm.ShowDialog();
				if (Search.Enable)
				{
					string fromDateOperator = "";
                    string toDateOperator = "";
                    string And_OrDate = " and ";
					string And_OrTime = " and ";
					string ClipName = ClipNameSearch.ClipSearch;
                    string MetaData = MetaDataSearch.MetaSearch;
                    string Location = SearchLocation.LocationName;
                    // "=", ">" and "<" are used as they are. The single characters ≠, ≤ and ≥
                    // become "!=", "<=" and ">=". Convert.ToChar throws a FormatException for a
                    // string that is not exactly one character, and any other single character
                    // leaves the operator empty.
                    if (FromDateSymbol.FromDateSymbolSelect != "")
                    {
                        if (FromDateSymbol.FromDateSymbolSelect == "=")
                        {
                            fromDateOperator = FromDateSymbol.FromDateSymbolSelect;
                        }
                        else if (FromDateSymbol.FromDateSymbolSelect == ">")
                        {
                            fromDateOperator = FromDateSymbol.FromDateSymbolSelect;
                        }
                        else if (FromDateSymbol.FromDateSymbolSelect == "<")
                        {
                            fromDateOperator = FromDateSymbol.FromDateSymbolSelect;
                        }
                        else if (Convert.ToChar(FromDateSymbol.FromDateSymbolSelect) == '≠')
                        {
                            fromDateOperator = "!=";
                        }
                        else if (Convert.ToChar(FromDateSymbol.FromDateSymbolSelect) == '≤')
                        {
                            fromDateOperator = "<=";
                        }
                        else if (Convert.ToChar(FromDateSymbol.FromDateSymbolSelect) == '≥')
                        {
                            fromDateOperator = ">=";
                        }
                    }
                    if (ToDateSymbol.ToDateSymbolSelect != "")
                    {
                        if (ToDateSymbol.ToDateSymbolSelect == "=")
                        {
                            toDateOperator = ToDateSymbol.ToDateSymbolSelect;
                        }
                        else if (ToDateSymbol.ToDateSymbolSelect == ">")
                        {
                            toDateOperator = ToDateSymbol.ToDateSymbolSelect;
                        }
                        else if (ToDateSymbol.ToDateSymbolSelect == "<")
                        {
                            toDateOperator = ToDateSymbol.ToDateSymbolSelect;
                        }
                        else if (Convert.ToChar(ToDateSymbol.ToDateSymbolSelect) == '≠')
                        {
                            toDateOperator = "!=";
                        }
                        else if (Convert.ToChar(ToDateSymbol.ToDateSymbolSelect) == '≤')
                        {
                            toDateOperator = "<=";
                        }
                        else if (Convert.ToChar(ToDateSymbol.ToDateSymbolSelect) == '≥')
                        {
                            toDateOperator = ">=";
                        }
                    }
                    // This joiner applies only between the from-date and to-date conditions inside
                    // their parentheses. For example, ">" and "<" with DateAndOr set give "and
                    // (Entry_Date > @FromDate and Entry_Date < @ToDate)".
                    if (DateAndOr.DateAndOrSelect)
                    {
                        And_OrDate = " and";
                    }
                    else
                    {
                        And_OrDate = " or";
                    }
                    // Likewise, this joiner applies only between the two time conditions.
                    if (TimeAndOr.TimeAndOrSelect)
                    {
                        And_OrTime = " and";
                    }
                    else
                    {
                        And_OrTime = " or";
                    }
                    // Only rows with Delete_Status 1 are returned. Style 108 formats times as
                    // hh:mi:ss, so Start_Time and End_Time come back as eight-character text such
                    // as "14:05:09".
                    string query = "Select Entry_Date,CONVERT(varchar(8),Start_Time,108) as Start_Time,CONVERT(varchar(8),End_Time,108) as End_Time,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Start_Position,End_Position,Clip_Id,Row_Id,RIGHT(CONVERT(VARCHAR,Start_DateTime,108),8) as Start_DateTime,RIGHT(CONVERT(VARCHAR,End_DateTime,108),8) as End_DateTime,Org_Start,Org_End from tb_MetaDataEntry where Delete_Status=1";
                    if (FromDate.FromDateSelect != "")
                    {
                        if (ToDate.ToDateSelect != "")
                        {
                            query = query + " and (Entry_Date " + fromDateOperator + " @FromDate";
                        }
                        else
                        {
                            query = query + " and Entry_Date " + fromDateOperator + " @FromDate";
                        }
                    }
                    // The to-date condition closes the parenthesis only when a from-date opened
                    // it. Alone, it joins the rest of the filter by "and", as the from-date does.
                    if (ToDate.ToDateSelect != "")
                    {
                        if (FromDate.FromDateSelect != "")
                        {
                            query = query + And_OrDate + " Entry_Date " + toDateOperator + " @ToDate)";
                        }
                        else
                        {
                            query = query + " and Entry_Date " + toDateOperator + " @ToDate";
                        }
                    }
                    // Unlike the dates, the time range uses fixed operators: the start must be at
                    // or after @FromTime and the end at or before @ToTime.
                    if (FromTime.FromTimeSelect != "")
                    {
                        if (ToTime.ToTimeSelect != "")
                        {
                            query = query + " and (CONVERT(TIME,Start_Time) >= @FromTime";
                        }
                        else
                        {
                            query = query + " and CONVERT(TIME,Start_Time) >= @FromTime";
                        }
                    }
                    // The same bracket pairing, and the same "and" for a to-time alone, apply to
                    // the time range.
                    if (ToTime.ToTimeSelect != "")
                    {
                        if (FromTime.FromTimeSelect != "")
                        {
                            query = query + And_OrTime + " CONVERT(TIME,End_Time) <= @ToTime)";
                        }
                        else
                        {
                            query = query + " and CONVERT(TIME,End_Time) <= @ToTime";
                        }
                    }
                    // An exact match uses LIKE without added wildcards, so any % or _ the user
                    // types still acts as a wildcard. Otherwise the text is wrapped in % to match
                    // anywhere in the name.
                    if (ClipName != "")
                    {
                        if (ClipNameExact.ClipNameExactMatch)
                        {
                            query = query + " and Clip_Name" + " LIKE @ClipName ";
                        }
                        else
                        {
                            query = query + " and Clip_Name" + " LIKE '%' + @ClipName + '%' ";
                        }
                    }
                    if (MetaData != "")
                    {
                        if (MetaExact.MetaExactMatch)
                        {
                            query = query + " and Clip_MetaData" + " LIKE @MetaData ";
                        }
                        else
                        {
                            query = query + " and Clip_MetaData" + " LIKE '%' + @MetaData + '%' ";
                        }
                    }
                    // Location is always matched anywhere in LocationName, with no exact-match
                    // option.
                    if (Location != "")
                    {
                        query = query + " and LocationName" + " LIKE '%' + @Location + '%' ";
                    }
                    this.Cursor = Cursors.WaitCursor;
                    PublicModule.thisConnection.Open();
                    SqlCommand sQL = new SqlCommand(query, PublicModule.thisConnection);
                    // All seven parameters are always added, even those the query text does not
                    // use. The user's values therefore never become part of the SQL text.
                    sQL.Parameters.AddWithValue("@FromDate", FromDate.FromDateSelect ?? "");
                    sQL.Parameters.AddWithValue("@ToDate", ToDate.ToDateSelect ?? "");
                    sQL.Parameters.AddWithValue("@FromTime", FromTime.FromTimeSelect ?? "");
                    sQL.Parameters.AddWithValue("@ToTime", ToTime.ToTimeSelect ?? "");
                    sQL.Parameters.AddWithValue("@ClipName", ClipName ?? "");
                    sQL.Parameters.AddWithValue("@MetaData", MetaData ?? "");
                    sQL.Parameters.AddWithValue("@Location", Location ?? "");
                    using (SqlDataAdapter sda = new SqlDataAdapter(sQL))
                    {
                        using (DataTable dts = new DataTable())
                        {
                            // Fill leaves the connection in the state it finds it, so the
                            // connection is still open for the Close below.
                            sda.Fill(dts);
                            this.DGView.DataSource = dts;
                        }
                    }
                    // The loop runs after binding, so the grid already shows the rows if an image
                    // load fails and the catch reports the error.
                    for (int mj = 0; mj < this.DGView.Rows.Count; mj++)
                    {
                        // Each thumbnail is loaded from the path in the row's ImagePath cell and
                        // shrunk to 50×50 for the grid. A missing file gives the bundled
                        // placeholder, as in PopulateGDView.
                        string imagePath = this.DGView.Rows[mj].Cells["ImagePath"].Value.ToString();
                        using (Stream stream = File.OpenRead(File.Exists(imagePath) ? imagePath : Application.StartupPath + "\\No-image-icon.png"))
                        using (System.Drawing.Image thumbnailImage = System.Drawing.Image.FromStream(stream))
                            this.DGView.Rows[mj].Cells["Thumbnail"].Value = resizeImage(thumbnailImage, new Size(50, 50));
                    }
                    PublicModule.thisConnection.Close();
					this.Cursor = Cursors.Default;
				}
			}
			catch (Exception error)
			{
				PublicModule.thisConnection.Close();
				this.Cursor = Cursors.Default;
				MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// A right-click on a data row selects that row and opens a menu with a single "View
		/// Script" item. RowSelect keeps the clicked index for ProjectScript_Click.
		/// </summary>
		private void ProjecGridView_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (this.ProjecGridView.Rows.Count > 0)
				{
					if (e.Button == MouseButtons.Right)
					{
						this.RowSelect = this.ProjecGridView.HitTest(e.X, e.Y).RowIndex;

                        // HitTest returns -1 over headers or empty space, so no menu appears
                        // there.
                        if(this.RowSelect >= 0)
						{
						    this.ProjecGridView.Rows[this.RowSelect].Selected = true;
							ContextMenu Projectmenu = new ContextMenu();
								Projectmenu.MenuItems.Add(new MenuItem("&View Script", this.ProjectScript_Click));
							
							Projectmenu.Show(this.ProjecGridView, new System.Drawing.Point(e.X, e.Y));
						}
				}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Shown fires only the first time the form is displayed, so LoadProcess runs here once the
		/// window is visible.
		/// </summary>
		private void FrmClipEditing_Shown(object sender, EventArgs e)
		{
			this.LoadProcess();
		}

		/// <summary>
		/// Owner-draws each tab. The selected tab is filled with its page's BackColor, starting 4
		/// px in from the left, with the text centred both ways and lowered by 1 px. Other tabs use
		/// the same colour at alpha 50 of 255, are filled 6 px taller, and place their text 5 px
		/// below the top.
		/// </summary>
		private void tabControl_Browser_DrawItem(object sender, DrawItemEventArgs e)
		{
			try
			{
				if (e.Index == this.tabControl_Browser.SelectedIndex)
				{
					SolidBrush brush = new SolidBrush(this.tabControl_Browser.TabPages[e.Index].BackColor);
					System.Drawing.Rectangle sRect = e.Bounds;
					sRect.X += 4;
					sRect.Width -= 4;
					e.Graphics.FillRectangle(brush, sRect);
					SizeF sF = e.Graphics.MeasureString(this.tabControl_Browser.TabPages[e.Index].Text, e.Font);
					// Centring subtracts the measured text size from the bounds. A 100 px wide tab
					// with 40 px of text starts the text at Left + 30.
					e.Graphics.DrawString(this.tabControl_Browser.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + (float)(e.Bounds.Width - sF.Width) / 2f, e.Bounds.Top + (float)(e.Bounds.Height - sF.Height) / 2f + 1f);
				}
				else
				{
					SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(50, this.tabControl_Browser.TabPages[e.Index].BackColor));
					System.Drawing.Rectangle sRect = e.Bounds;
					sRect.Height += 6;
					e.Graphics.FillRectangle(brush, sRect);
					SizeF sF = e.Graphics.MeasureString(this.tabControl_Browser.TabPages[e.Index].Text, e.Font);
					e.Graphics.DrawString(this.tabControl_Browser.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + (float)(e.Bounds.Width - sF.Width) / 2f, e.Bounds.Top + 5);
				}
			}
			catch (Exception error)
			{
				MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Same drawing as tabControl_Browser_DrawItem, applied to tp_Details' pages.
		/// </summary>
		private void tp_Details_DrawItem(object sender, DrawItemEventArgs e)
		{
			try
			{
				if (e.Index == this.tp_Details.SelectedIndex)
				{
					SolidBrush brush = new SolidBrush(this.tp_Details.TabPages[e.Index].BackColor);
					System.Drawing.Rectangle sRect = e.Bounds;
					sRect.X += 4;
					sRect.Width -= 4;
					e.Graphics.FillRectangle(brush, sRect);
					SizeF sF = e.Graphics.MeasureString(this.tp_Details.TabPages[e.Index].Text, e.Font);
					e.Graphics.DrawString(this.tp_Details.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + (float)(e.Bounds.Width - sF.Width) / 2f, e.Bounds.Top + (float)(e.Bounds.Height - sF.Height) / 2f + 1f);
				}
				else
				{
					SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(50, this.tp_Details.TabPages[e.Index].BackColor));
					System.Drawing.Rectangle sRect = e.Bounds;
					sRect.Height += 6;
					e.Graphics.FillRectangle(brush, sRect);
					SizeF sF = e.Graphics.MeasureString(this.tp_Details.TabPages[e.Index].Text, e.Font);
					e.Graphics.DrawString(this.tp_Details.TabPages[e.Index].Text, e.Font, Brushes.Black, e.Bounds.Left + (float)(e.Bounds.Width - sF.Width) / 2f, e.Bounds.Top + 5);
				}
			}
			catch (Exception error)
			{
				MessageBox.Show(error.Message, "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void ts_TopMain_MouseEnter(object sender, EventArgs e)
		{
			ts_TopMain.Focus();
		}
	}
}
