/*
 * Turns keystrokes in richTextBox1 into a timed clip log. Function keys and Ctrl or Alt shortcuts
 * append preset phrases. Return starts a clock-stamped line, Ctrl+B/I/U/R change the selection's
 * font, and Ctrl+N inserts a clip-name marker. Ctrl+T marks clip boundaries: the first press opens
 * a clip, and each later press closes the current clip and opens the next one. Closing a clip
 * fills the last DGView row and, for the two MASTER sources, writes rows through
 * InsertMetaDataEntry and AddTextParameter. Form fields such as SelectStart, S_Time, E_Time, the
 * Sql* strings, ClipEnable and firstRow carry state from one Ctrl+T press to the next, so the
 * presses must come in order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace LiveEditor
{
public partial class LivePreview : Form
	{
		/// <summary>
		/// Runs on every KeyDown of richTextBox1. The branches below are independent if statements,
		/// not an else-if chain, so one key combination can trigger several of them in the order
		/// written. For example, a snippet bound to Ctrl+T is appended before the clip logic runs,
		/// and Ctrl+B both appends Cont_B and toggles bold.
		/// </summary>
		private void richTextBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Any exception from the branches below, including a failed parse or a missing grid
			// cell, ends up in the catch at the bottom. Work already done to the text box or grid
			// is not undone.
			try
			{
				// Each snippet field counts as unset only when it equals the empty string. A null
				// field passes the check, and the concatenation then appends just two spaces.
				// Every snippet is wrapped in one space on each side and passed to AppendColor in
				// red with the styles FontStyle.Bold and FontStyle.Regular.
				if (F1Key != "" && e.KeyCode == Keys.F1)
				{
					this.richTextBox1.AppendColor(" " + F1Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F2Key != "" && e.KeyCode == Keys.F2)
				{
					this.richTextBox1.AppendColor(" " + F2Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F3Key != "" && e.KeyCode == Keys.F3)
				{
					this.richTextBox1.AppendColor(" " + F3Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F4Key != "" && e.KeyCode == Keys.F4)
				{
					this.richTextBox1.AppendColor(" " + F4Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F5Key != "" && e.KeyCode == Keys.F5)
				{
					this.richTextBox1.AppendColor(" " + F5Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F6Key != "" && e.KeyCode == Keys.F6)
				{
					this.richTextBox1.AppendColor(" " + F6Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F7Key != "" && e.KeyCode == Keys.F7)
				{
					this.richTextBox1.AppendColor(" " + F7Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F8Key != "" && e.KeyCode == Keys.F8)
				{
					this.richTextBox1.AppendColor(" " + F8Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F9Key != "" && e.KeyCode == Keys.F9)
				{
					this.richTextBox1.AppendColor(" " + F9Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// F10 is the only snippet branch that sets e.Handled; the other snippet branches
				// leave the event unhandled.
				if (F10Key != "" && e.KeyCode == Keys.F10)
				{
					this.richTextBox1.AppendColor(" " + F10Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
					e.Handled = true;
				}
				if (F11Key != "" && e.KeyCode == Keys.F11)
				{
					this.richTextBox1.AppendColor(" " + F11Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (F12Key != "" && e.KeyCode == Keys.F12)
				{
					this.richTextBox1.AppendColor(" " + F12Key + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// Digit shortcuts test e.Control together with the top-row keys D0 to D9, not the
				// numeric keypad keys. Shift and Alt are not excluded, so Ctrl+Shift+1 also
				// matches Cont_1.
				if (Cont_0 != "" && (e.Control && e.KeyCode == Keys.D0))
				{
					this.richTextBox1.AppendColor(" " + Cont_0 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_1 != "" && (e.Control && e.KeyCode == Keys.D1))
				{
					this.richTextBox1.AppendColor(" " + Cont_1 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_2 != "" && (e.Control && e.KeyCode == Keys.D2))
				{
					this.richTextBox1.AppendColor(" " + Cont_2 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_3 != "" && (e.Control && e.KeyCode == Keys.D3))
				{
					this.richTextBox1.AppendColor(" " + Cont_3 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_4 != "" && (e.Control && e.KeyCode == Keys.D4))
				{
					this.richTextBox1.AppendColor(" " + Cont_4 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_5 != "" && (e.Control && e.KeyCode == Keys.D5))
				{
					this.richTextBox1.AppendColor(" " + Cont_5 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_6 != "" && (e.Control && e.KeyCode == Keys.D6))
				{
					this.richTextBox1.AppendColor(" " + Cont_6 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_7 != "" && (e.Control && e.KeyCode == Keys.D7))
				{
					this.richTextBox1.AppendColor(" " + Cont_7 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_8 != "" && (e.Control && e.KeyCode == Keys.D8))
				{
					this.richTextBox1.AppendColor(" " + Cont_8 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_9 != "" && (e.Control && e.KeyCode == Keys.D9))
				{
					this.richTextBox1.AppendColor(" " + Cont_9 + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// The letter snippets reuse Ctrl combinations that later branches also handle:
				// Ctrl+B, I, R and U restyle the selection, Ctrl+N inserts the clip marker and
				// Ctrl+T marks a clip boundary. A set Cont_ value for these keys is appended
				// first, before that later handling.
				if (Cont_A != "" && (e.Control && e.KeyCode == Keys.A))
				{
					this.richTextBox1.AppendColor(" " + Cont_A + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_B != "" && (e.Control && e.KeyCode == Keys.B))
				{
					this.richTextBox1.AppendColor(" " + Cont_B + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_C != "" && (e.Control && e.KeyCode == Keys.C))
				{
					this.richTextBox1.AppendColor(" " + Cont_C + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_D != "" && (e.Control && e.KeyCode == Keys.D))
				{
					this.richTextBox1.AppendColor(" " + Cont_D + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_E != "" && (e.Control && e.KeyCode == Keys.E))
				{
					this.richTextBox1.AppendColor(" " + Cont_E + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_F != "" && (e.Control && e.KeyCode == Keys.F))
				{
					this.richTextBox1.AppendColor(" " + Cont_F + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_G != "" && (e.Control && e.KeyCode == Keys.G))
				{
					this.richTextBox1.AppendColor(" " + Cont_G + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_H != "" && (e.Control && e.KeyCode == Keys.H))
				{
					this.richTextBox1.AppendColor(" " + Cont_H + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_I != "" && (e.Control && e.KeyCode == Keys.I))
				{
					this.richTextBox1.AppendColor(" " + Cont_I + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_J != "" && (e.Control && e.KeyCode == Keys.J))
				{
					this.richTextBox1.AppendColor(" " + Cont_J + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_K != "" && (e.Control && e.KeyCode == Keys.K))
				{
					this.richTextBox1.AppendColor(" " + Cont_K + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_L != "" && (e.Control && e.KeyCode == Keys.L))
				{
					this.richTextBox1.AppendColor(" " + Cont_L + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_M != "" && (e.Control && e.KeyCode == Keys.M))
				{
					this.richTextBox1.AppendColor(" " + Cont_M + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_N != "" && (e.Control && e.KeyCode == Keys.N))
				{
					this.richTextBox1.AppendColor(" " + Cont_N + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_O != "" && (e.Control && e.KeyCode == Keys.O))
				{
					this.richTextBox1.AppendColor(" " + Cont_O + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_P != "" && (e.Control && e.KeyCode == Keys.P))
				{
					this.richTextBox1.AppendColor(" " + Cont_P + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_Q != "" && (e.Control && e.KeyCode == Keys.Q))
				{
					this.richTextBox1.AppendColor(" " + Cont_Q + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_R != "" && (e.Control && e.KeyCode == Keys.R))
				{
					this.richTextBox1.AppendColor(" " + Cont_R + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_S != "" && (e.Control && e.KeyCode == Keys.S))
				{
					this.richTextBox1.AppendColor(" " + Cont_S + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// If Cont_T is set, its text lands in the box before the Ctrl+T block runs. The
				// box then no longer holds just the single space that the first-clip test below
				// looks for.
				if (Cont_T != "" && (e.Control && e.KeyCode == Keys.T))
				{
					this.richTextBox1.AppendColor(" " + Cont_T + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_U != "" && (e.Control && e.KeyCode == Keys.U))
				{
					this.richTextBox1.AppendColor(" " + Cont_U + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_V != "" && (e.Control && e.KeyCode == Keys.V))
				{
					this.richTextBox1.AppendColor(" " + Cont_V + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_W != "" && (e.Control && e.KeyCode == Keys.W))
				{
					this.richTextBox1.AppendColor(" " + Cont_W + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_X != "" && (e.Control && e.KeyCode == Keys.X))
				{
					this.richTextBox1.AppendColor(" " + Cont_X + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_Y != "" && (e.Control && e.KeyCode == Keys.Y))
				{
					this.richTextBox1.AppendColor(" " + Cont_Y + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Cont_Z != "" && (e.Control && e.KeyCode == Keys.Z))
				{
					this.richTextBox1.AppendColor(" " + Cont_Z + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// The Alt branches check e.Alt but do not exclude Control, so Ctrl+Alt+A matches
				// both Cont_A and Alt_A and appends both snippets.
				if (Alt_A != "" && (e.Alt && e.KeyCode == Keys.A))
				{
					this.richTextBox1.AppendColor(" " + Alt_A + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_B != "" && (e.Alt && e.KeyCode == Keys.B))
				{
					this.richTextBox1.AppendColor(" " + Alt_B + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_C != "" && (e.Alt && e.KeyCode == Keys.C))
				{
					this.richTextBox1.AppendColor(" " + Alt_C + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_D != "" && (e.Alt && e.KeyCode == Keys.D))
				{
					this.richTextBox1.AppendColor(" " + Alt_D + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_E != "" && (e.Alt && e.KeyCode == Keys.E))
				{
					this.richTextBox1.AppendColor(" " + Alt_E + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_F != "" && (e.Alt && e.KeyCode == Keys.F))
				{
					this.richTextBox1.AppendColor(" " + Alt_F + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_G != "" && (e.Alt && e.KeyCode == Keys.G))
				{
					this.richTextBox1.AppendColor(" " + Alt_G + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_H != "" && (e.Alt && e.KeyCode == Keys.H))
				{
					this.richTextBox1.AppendColor(" " + Alt_H + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_I != "" && (e.Alt && e.KeyCode == Keys.I))
				{
					this.richTextBox1.AppendColor(" " + Alt_I + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_J != "" && (e.Alt && e.KeyCode == Keys.J))
				{
					this.richTextBox1.AppendColor(" " + Alt_J + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_K != "" && (e.Alt && e.KeyCode == Keys.K))
				{
					this.richTextBox1.AppendColor(" " + Alt_K + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_L != "" && (e.Alt && e.KeyCode == Keys.L))
				{
					this.richTextBox1.AppendColor(" " + Alt_L + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_M != "" && (e.Alt && e.KeyCode == Keys.M))
				{
					this.richTextBox1.AppendColor(" " + Alt_M + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_N != "" && (e.Alt && e.KeyCode == Keys.N))
				{
					this.richTextBox1.AppendColor(" " + Alt_N + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_O != "" && (e.Alt && e.KeyCode == Keys.O))
				{
					this.richTextBox1.AppendColor(" " + Alt_O + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_P != "" && (e.Alt && e.KeyCode == Keys.P))
				{
					this.richTextBox1.AppendColor(" " + Alt_P + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_Q != "" && (e.Alt && e.KeyCode == Keys.Q))
				{
					this.richTextBox1.AppendColor(" " + Alt_Q + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_R != "" && (e.Alt && e.KeyCode == Keys.R))
				{
					this.richTextBox1.AppendColor(" " + Alt_R + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_S != "" && (e.Alt && e.KeyCode == Keys.S))
				{
					this.richTextBox1.AppendColor(" " + Alt_S + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_T != "" && (e.Alt && e.KeyCode == Keys.T))
				{
					this.richTextBox1.AppendColor(" " + Alt_T + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_U != "" && (e.Alt && e.KeyCode == Keys.U))
				{
					this.richTextBox1.AppendColor(" " + Alt_U + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_V != "" && (e.Alt && e.KeyCode == Keys.V))
				{
					this.richTextBox1.AppendColor(" " + Alt_V + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_W != "" && (e.Alt && e.KeyCode == Keys.W))
				{
					this.richTextBox1.AppendColor(" " + Alt_W + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_X != "" && (e.Alt && e.KeyCode == Keys.X))
				{
					this.richTextBox1.AppendColor(" " + Alt_X + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_Y != "" && (e.Alt && e.KeyCode == Keys.Y))
				{
					this.richTextBox1.AppendColor(" " + Alt_Y + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				if (Alt_Z != "" && (e.Alt && e.KeyCode == Keys.Z))
				{
					this.richTextBox1.AppendColor(" " + Alt_Z + " ", Color.Red, FontStyle.Bold, FontStyle.Regular);
				}
				// Focus is put back on the text box after every key, before the structural
				// shortcuts below run.
				this.richTextBox1.Focus();
				// Ctrl+N appends a green "[ CLIPNAME : ]" marker at the end of the text. It also
				// sets ClipEnable, so the next closing Ctrl+T reads a clip name back out of that
				// marker.
				if (e.Control && e.KeyCode == Keys.N)
				{
					this.richTextBox1.Focus();
					// ClipEnable stays true until a closing Ctrl+T consumes it. A second Ctrl+N
					// before then only moves ClipSelectStart to the newer marker.
					ClipEnable = true;
					int textLength = this.richTextBox1.Text.Length;
					this.richTextBox1.SelectionStart = textLength;
					int selectionStart = textLength;
					this.richTextBox1.SelectionStart = selectionStart;
					// ClipSelectStart records where the marker begins. The closing Ctrl+T selects
					// from this index to the end of the text to recover the name.
					this.ClipSelectStart = selectionStart;
					this.richTextBox1.AppendColor("[ CLIPNAME : ]", Color.Green, FontStyle.Bold, FontStyle.Underline);
					// The value 13 is the length of "[ CLIPNAME : ", so the caret lands just
					// before the closing "]" and typed text goes inside the brackets. For example,
					// with 40 characters of text the marker starts at 40 and the caret is placed
					// at 53.
					this.ClipTextSelectStart = selectionStart + 13;
					int caretPosition = this.richTextBox1.SelectionStart;
					this.richTextBox1.SelectionStart = this.ClipTextSelectStart;
					// The selection is cleared so typing does not overwrite the marker (moving
					// SelectionStart back can leave the selection running to the end of the text).
					this.richTextBox1.SelectionLength = 0;
				}
				// Return starts a new line stamped with the wall clock. Its key press is
				// suppressed, so the control does not add its own newline as well.
				if (e.KeyCode == Keys.Return)
				{
					this.richTextBox1.Focus();
					DateTime now = DateTime.Now;
					// The time uses the 24-hour HH:mm:ss pattern, so 2:05:09 PM is written as
					// "14:05:09 " in blue.
					this.richTextBox1.AppendText("\n" + now.ToString("HH:mm:ss") + " ", Color.Blue, FontStyle.Regular, FontStyle.Regular);
					e.SuppressKeyPress = true;
				}
				// SelectionFont is null for a selection of several fonts, which these keys then leave
				// as it is.
				if (e.Control && e.KeyCode == Keys.B && this.richTextBox1.SelectionFont != null)
				{
					// Bold is toggled by clearing or setting only the Bold bit of the current
					// style, so italic or underline on the same run is kept. A new Font object is
					// built each time because Font.Style is read-only.
					Font selectionFont;
					Font currentFont = this.richTextBox1.SelectionFont;
					if (currentFont.Bold)
					{
						selectionFont = new Font(currentFont, currentFont.Style & ~FontStyle.Bold);
					}
					else
					{
						selectionFont = new Font(currentFont, currentFont.Style | FontStyle.Bold);
					}
					this.richTextBox1.SelectionFont = selectionFont;
					this.richTextBox1.Focus();
				}
				// Italic toggles the same way as bold, flipping only the Italic bit of the
				// selection's style.
				if (e.Control && e.KeyCode == Keys.I && this.richTextBox1.SelectionFont != null)
				{
					Font selectionFont;
					Font currentFont = this.richTextBox1.SelectionFont;
					if (currentFont.Italic)
					{
						selectionFont = new Font(currentFont, currentFont.Style & ~FontStyle.Italic);
					}
					else
					{
						selectionFont = new Font(currentFont, currentFont.Style | FontStyle.Italic);
					}
					this.richTextBox1.SelectionFont = selectionFont;
					this.richTextBox1.Focus();
				}
				// Ctrl+R makes the selection regular: bold, italic, underline and strikeout are cleared.
				if (e.Control && e.KeyCode == Keys.R && this.richTextBox1.SelectionFont != null)
				{
					Font selectionFont;
					Font currentFont = this.richTextBox1.SelectionFont;
					selectionFont = new Font(currentFont, FontStyle.Regular);
					this.richTextBox1.SelectionFont = selectionFont;
					this.richTextBox1.Focus();
				}
				// Underline toggles the same way, flipping only the Underline bit and leaving the
				// other style bits as they are.
				if (e.Control && e.KeyCode == Keys.U && this.richTextBox1.SelectionFont != null)
				{
					Font selectionFont;
					Font currentFont = this.richTextBox1.SelectionFont;
					if (currentFont.Underline)
					{
						selectionFont = new Font(currentFont, currentFont.Style & ~FontStyle.Underline);
					}
					else
					{
						selectionFont = new Font(currentFont, currentFont.Style | FontStyle.Underline);
					}
					this.richTextBox1.SelectionFont = selectionFont;
					this.richTextBox1.Focus();
				}
				// KeyDown fires before the control moves the caret, so the value stored is the
				// caret's column before the Right press. For example, a caret at index 25 on a
				// line that starts at index 20 gives ClipTextSelectEnd = 5.
				if (e.KeyCode == Keys.Right)
				{
					int caretPosition = this.richTextBox1.SelectionStart;
					int lineFromCharIndex = this.richTextBox1.GetLineFromCharIndex(caretPosition);
					int firstCharIndexFromLine = this.richTextBox1.GetFirstCharIndexFromLine(lineFromCharIndex);
					this.ClipTextSelectEnd = caretPosition - firstCharIndexFromLine;
				}
				// Ctrl+T takes one of three paths. If the box held only the space appended here,
				// it opens the first clip. If firstRow is false, it also opens a clip. Otherwise
				// it closes the clip that SelectStart points at and opens the next one, with the
				// end time of one clip becoming the start of the next.
				if (e.Control && e.KeyCode == Keys.T)
				{
					this.richTextBox1.Focus();
					// This space is appended on every Ctrl+T, so it becomes part of the text of
					// the clip that is currently open.
					this.richTextBox1.AppendText(" ");
					// The text equals " " only when the box was empty before this key, which makes
					// this the very first clip of the log.
					if (this.richTextBox1.Text == " ")
					{
						// Setting firstRow to true sends every later Ctrl+T to the closing branch.
						this.iCount = 0;
						this.firstRow = true;
						string[] timeCode = new string[5];
						timeCode[0] = "[ ";
						DateTime now = DateTime.Now;
						timeCode[1] = now.ToString("HH:mm:ss");
						timeCode[2] = ":";
						now = DateTime.Now;
						// The frame field scales milliseconds to 25 per second and rounds down. For
						// example, 480 ms gives 12 and 980 ms gives 24, so the field ranges from 00
						// to 24. DateTime.Now is read again for each part, so
						// the fields can come from slightly different instants.
						timeCode[3] = Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						timeCode[4] = " ]";
						// The marker is written in blue with Bold and Underline, in the form "[
						// HH:mm:ss:FF ]", where FF is the frame count described below.
						this.richTextBox1.AppendText(string.Concat(timeCode), Color.Blue, FontStyle.Bold, FontStyle.Underline);
						// BeginEnd is set to 1 only in the two opening branches; the closing
						// branch leaves it as it is.
						this.BeginEnd = 1;
						now = DateTime.Now;
						string clockText = now.ToString("HH:mm:ss");
						now = DateTime.Now;
						this.StartTime = clockText + ":" + Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						now = DateTime.Now;
						// S_Time uses DateTime's default culture format and is later sent as
						// Start_DateTime. The closing branch hands E_Time over to it for the next
						// clip.
						this.S_Time = now.ToString();
						now = DateTime.Now;
						// The position is minutes times 60 plus seconds, plus milliseconds times
						// 0.001. For 12:34.560 that is 754 + 0.56 = 754.56. Hours are not part of it,
						// so the value repeats every hour.
						int minuteSeconds = Convert.ToInt32(now.ToString("mm")) * 60;
						now = DateTime.Now;
						int totalSeconds = minuteSeconds + Convert.ToInt32(now.ToString("ss"));
						now = DateTime.Now;
						double fraction = now.Millisecond * 0.001;
						double position = totalSeconds + fraction;
						this.SqlStartPosition = position.ToString();
						// A new grid row is added for the clip, and only its Start_Time cell is
						// filled now. The closing Ctrl+T fills the end time, duration, metadata
						// and clip name on that same last row.
						int index = this.DGView.Rows.Add();
						this.DGView.Rows[index].Cells["Start_Time"].Value = this.StartTime;
						int textLength = this.richTextBox1.Text.Length;
						this.richTextBox1.SelectionStart = textLength;
						// SelectStart marks where this clip's typed text begins, just after the
						// start marker. The closing branch measures the clip text from this index.
						this.SelectStart = textLength;
						now = DateTime.Now;
						now = now.Date;
						string thumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						// The thumbnail path is ClassCommonpath.Commonpath plus "\ThumbNail\" plus
						// the date as ddMMyyyy and the time as HHmmss. Because of this
						// second-level resolution, two starts within the same second get the same
						// file name.
						this.fileName = string.Format("{0}\\ThumbNail\\" + thumbDate + now.ToString("HHmmss") + ".jpg", ClassCommonpath.Commonpath);
						now = DateTime.Now;
						now = now.Date;
						string sqlThumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						// SqlThumbnail is just the file name without the folder. The full path in
						// fileName is passed separately as ThumbnailImage.
						this.SqlThumbnail = sqlThumbDate + now.ToString("HHmmss") + ".jpg";
						now = DateTime.Now;
						now = now.Date;
						string clipIdDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						// The clip id is eight date digits followed by HHmmssfff, so it has 17
						// digits and millisecond resolution. Only the two opening branches assign
						// it, so later clips reuse the value set when the log was opened.
						this.SqlClipId = clipIdDate + now.ToString("HHmmssfff");
						// Only the four source names below get a thumbnail. Any other SourceName
						// leaves the Thumbnail cell empty. Each case sets the capture object's
						// flags and path, then blocks the UI thread for 100 ms before reading
						// thumbnailImage into the last row.
						if (this.SourceName == "MASTER 1")
						{
							ch1_capture.thumbnailEnable = true;
							ch1_capture.thumbnail = this.fileName;
							ch1_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch1_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 1")
						{
							ch2_capture.thumbnailEnable = true;
							ch2_capture.thumbnail = this.fileName;
							ch2_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch2_capture.thumbnailImage;
						}
						if (this.SourceName == "MASTER 2")
						{
							ch3_capture.thumbnailEnable = true;
							ch3_capture.thumbnail = this.fileName;
							ch3_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch3_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 2")
						{
							ch4_capture.thumbnailEnable = true;
							ch4_capture.thumbnail = this.fileName;
							ch4_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch4_capture.thumbnailImage;
						}
					}
					else if (!this.firstRow)
					{
						// This branch repeats the first-clip steps for a box that already has text
						// while firstRow is false. It opens a clip without closing one first.
						this.iCount = 0;
						this.firstRow = true;
						string[] timeCode = new string[5];
						timeCode[0] = "[ ";
						DateTime now = DateTime.Now;
						timeCode[1] = now.ToString("HH:mm:ss");
						timeCode[2] = ":";
						now = DateTime.Now;
						timeCode[3] = Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						timeCode[4] = " ]";
						this.richTextBox1.AppendText(string.Concat(timeCode), Color.Blue, FontStyle.Bold, FontStyle.Underline);
						this.BeginEnd = 1;
						now = DateTime.Now;
						string clockText = now.ToString("HH:mm:ss");
						now = DateTime.Now;
						this.StartTime = clockText + ":" + Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						now = DateTime.Now;
						this.S_Time = now.ToString();
						now = DateTime.Now;
						int minuteSeconds = Convert.ToInt32(now.ToString("mm")) * 60;
						now = DateTime.Now;
						int totalSeconds = minuteSeconds + Convert.ToInt32(now.ToString("ss"));
						now = DateTime.Now;
						double fraction = now.Millisecond * 0.001;
						double position = totalSeconds + fraction;
						this.SqlStartPosition = position.ToString();
						int index = this.DGView.Rows.Add();
						this.DGView.Rows[index].Cells["Start_Time"].Value = this.StartTime;
						int textLength = this.richTextBox1.Text.Length;
						this.richTextBox1.SelectionStart = textLength;
						this.SelectStart = textLength;
						now = DateTime.Now;
						now = now.Date;
						string thumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						this.fileName = string.Format("{0}\\ThumbNail\\" + thumbDate + now.ToString("HHmmss") + ".jpg", ClassCommonpath.Commonpath);
						now = DateTime.Now;
						now = now.Date;
						string sqlThumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						this.SqlThumbnail = sqlThumbDate + now.ToString("HHmmss") + ".jpg";
						now = DateTime.Now;
						now = now.Date;
						string clipIdDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						this.SqlClipId = clipIdDate + now.ToString("HHmmssfff");
						if (this.SourceName == "MASTER 1")
						{
							ch1_capture.thumbnailEnable = true;
							ch1_capture.thumbnail = this.fileName;
							ch1_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch1_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 1")
						{
							ch2_capture.thumbnailEnable = true;
							ch2_capture.thumbnail = this.fileName;
							ch2_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch2_capture.thumbnailImage;
						}
						if (this.SourceName == "MASTER 2")
						{
							ch3_capture.thumbnailEnable = true;
							ch3_capture.thumbnail = this.fileName;
							ch3_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch3_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 2")
						{
							ch4_capture.thumbnailEnable = true;
							ch4_capture.thumbnail = this.fileName;
							ch4_capture.ImageEnable = true;
							Thread.Sleep(100);
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Thumbnail"].Value = ch4_capture.thumbnailImage;
						}
					}
					else
					{
						// This is the closing branch. SelectLength is measured before the new
						// marker is appended, so the clip text runs from SelectStart to the
						// current end, including the space added above. For example, with
						// SelectStart 30 and TextLength 58 the clip text is 28 characters long.
						this.iCount = 0;
						this.SelectLength = this.richTextBox1.TextLength - this.SelectStart;
						string[] timeCode = new string[5];
						// The leading "\n" puts the next clip's start marker on its own line.
						timeCode[0] = "\n[ ";
						DateTime now = DateTime.Now;
						timeCode[1] = now.ToString("HH:mm:ss");
						timeCode[2] = ":";
						now = DateTime.Now;
						timeCode[3] = Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						timeCode[4] = " ]";
						this.richTextBox1.AppendText(string.Concat(timeCode), Color.Blue, FontStyle.Bold, FontStyle.Underline);
						// SelectTimeAdd is the index just after the new marker, where the next
						// clip's text will begin. It becomes SelectStart at the end of this
						// branch.
						this.SelectTimeAdd = this.richTextBox1.TextLength;
						now = DateTime.Now;
						string clockText = now.ToString("HH:mm:ss");
						now = DateTime.Now;
						this.StartTime = clockText + ":" + Math.Floor(Convert.ToDecimal(now.ToString("fff")) / 1000m * 25m).ToString("00");
						now = DateTime.Now;
						// E_Time is the current clip's end in DateTime's default format. It is
						// sent as End_DateTime and then handed to S_Time for the next clip.
						this.E_Time = now.ToString();
						now = DateTime.Now;
						int minuteSeconds = Convert.ToInt32(now.ToString("mm")) * 60;
						now = DateTime.Now;
						int totalSeconds = minuteSeconds + Convert.ToInt32(now.ToString("ss"));
						now = DateTime.Now;
						double fraction = now.Millisecond * 0.001;
						double position = totalSeconds + fraction;
						this.SqlEndPosition = position.ToString();
						now = DateTime.Now;
						// endClock has no frame field. The duration below is computed from it and
						// the start time, so frames play no part in Duration.
						string endClock = now.ToString("HH:mm:ss");
						// The end time shown in the grid is StartTime, the frame-stamped moment
						// just taken, which also serves as the next clip's start time.
						this.DGView.Rows[this.DGView.RowCount - 1].Cells["End_Time"].Value = this.StartTime;
						// The clip text is selected so that SelectedText can be copied into the
						// ClipMetadata cell. The selection is then cleared so that later typing
						// does not replace it.
						this.richTextBox1.SelectionStart = this.SelectStart;
						this.richTextBox1.SelectionLength = this.SelectLength;
						this.DGView.Rows[this.DGView.RowCount - 1].Cells["ClipMetadata"].Value = this.richTextBox1.SelectedText;
						this.SqlMetaData = this.DGView.Rows[this.DGView.RowCount - 1].Cells["ClipMetadata"].Value.ToString();
						this.richTextBox1.SelectionLength = 0;
						// When Ctrl+N was used since the last close, the name is read back from
						// its marker. The text is split on ']', the first part keeps the marker's
						// opening, the first character "[" is dropped and the rest is trimmed.
						// Typing "Goal" inside the marker yields "CLIPNAME : Goal".
						if (this.ClipEnable)
						{
							this.richTextBox1.Select(this.ClipSelectStart, this.richTextBox1.TextLength);
							string[] clipParts = this.richTextBox1.SelectedText.Split(new char[]
							{
								']'
							});
							string clipText = clipParts[0];
							this.SqlClipName = clipText.Substring(1, clipText.Length - 1).Trim();
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Clip_Name"].Value = clipText.Substring(1, clipText.Length - 1).Trim();
							this.DGView.Rows[this.DGView.RowCount - 1].Cells["Clip_Name"].Style.ForeColor = Color.Green;
							this.ClipEnable = false;
						}
						// SqlStartTime is read back from the grid row's Start_Time cell, so it is
						// the value written when this clip was opened.
						this.SqlStartTime = this.DGView.Rows[this.DGView.RowCount - 1].Cells["Start_Time"].Value.ToString();
						// The start value "HH:mm:ss:FF" splits into four parts, and only the
						// hours, minutes and seconds are used. For example, a start of
						// "10:15:30:12" and an endClock of "10:17:05" give a Duration of 00:01:35.
						// If the end falls after midnight, the difference comes out negative.
						string[] startParts = this.DGView.Rows[this.DGView.RowCount - 1].Cells["Start_Time"].Value.ToString().Split(new char[]
						{
							':'
						});
						string[] endParts = endClock.Split(new char[]
						{
							':'
						});
						TimeSpan startSpan = new TimeSpan(Convert.ToInt32(startParts[0]), Convert.ToInt32(startParts[1]), Convert.ToInt32(startParts[2]));
						TimeSpan endSpan = new TimeSpan(Convert.ToInt32(endParts[0]), Convert.ToInt32(endParts[1]), Convert.ToInt32(endParts[2]));
						this.DGView.Rows[this.DGView.RowCount - 1].Cells["Duration"].Value = endSpan - startSpan;
						this.Time_Duration = endSpan - startSpan;
						// The next clip's row is added immediately with the same timestamp as the
						// row just closed, so consecutive rows share a boundary.
						int index = this.DGView.Rows.Add();
						this.DGView.Rows[index].Cells["Start_Time"].Value = this.StartTime;
						// SqlEndTime takes the frame-stamped StartTime, which matches the End_Time
						// shown in the grid.
						this.SqlEndTime = this.StartTime;
						this.SelectStart = this.SelectTimeAdd;
						// The caret returns to the end of the text with nothing selected, ready
						// for the next clip's text.
						this.richTextBox1.SelectionStart = this.richTextBox1.Text.Length;
						this.richTextBox1.SelectionLength = 0;
						now = DateTime.Now;
						now = now.Date;
						string thumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						this.fileName = string.Format("{0}\\ThumbNail\\" + thumbDate + now.ToString("HHmmss") + ".jpg", ClassCommonpath.Commonpath);
						now = DateTime.Now;
						now = now.Date;
						string sqlThumbDate = now.ToString("ddMMyyyy");
						now = DateTime.Now;
						this.SqlThumbnail = sqlThumbDate + now.ToString("HHmmss") + ".jpg";
						// In this branch the thumbnail goes to the new row at index rather than to
						// the row just closed, after the same 100 ms wait.
						if (this.SourceName == "MASTER 1")
						{
							ch1_capture.ImageEnable = true;
							ch1_capture.thumbnailEnable = true;
							ch1_capture.thumbnail = this.fileName;
							Thread.Sleep(100);
							this.DGView.Rows[index].Cells["Thumbnail"].Value = ch1_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 1")
						{
							ch2_capture.ImageEnable = true;
							ch2_capture.thumbnailEnable = true;
							ch2_capture.thumbnail = this.fileName;
							Thread.Sleep(100);
							this.DGView.Rows[index].Cells["Thumbnail"].Value = ch2_capture.thumbnailImage;
						}
						if (this.SourceName == "MASTER 2")
						{
							ch3_capture.ImageEnable = true;
							ch3_capture.thumbnailEnable = true;
							ch3_capture.thumbnail = this.fileName;
							Thread.Sleep(100);
							this.DGView.Rows[index].Cells["Thumbnail"].Value = ch3_capture.thumbnailImage;
						}
						if (this.SourceName == "ISO 2")
						{
							ch4_capture.ImageEnable = true;
							ch4_capture.thumbnailEnable = true;
							ch4_capture.thumbnail = this.fileName;
							Thread.Sleep(100);
							this.DGView.Rows[index].Cells["Thumbnail"].Value = ch4_capture.thumbnailImage;
						}
						// The database is written only for MASTER 1 and MASTER 2. ISO sources and
						// unknown names fill the grid but insert nothing.
						try
						{
							string loginName = CurUser.LoginName;
							string sqlChannels = this.SqlChannels;
							string sqlLocation = this.SqlLocation;
							// clipNumber is the two-digit suffix of the FilePath. MASTER 1 uses 01
							// and its paired ISO 1 row uses 02; MASTER 2 uses 03 and ISO 2 uses
							// 04.
							string clipNumber = "01";
							now = DateTime.Now;
							// The "/" in this custom format is replaced by the current culture's
							// date separator, so the stored Entry_Date can vary by culture.
							string entryDate = now.ToString("MM/dd/yyyy");
							string sqlStartTime = this.SqlStartTime;
							string sqlEndTime = this.SqlEndTime;
							string duration = this.Time_Duration.ToString();
							string sqlClipName = this.SqlClipName;
							string sqlMetaData = this.SqlMetaData;
							string thumbnailImage = this.fileName;
							string sqlThumbnail = this.SqlThumbnail;
							if (this.SourceName == "MASTER 1")
							{
								// If the trimmed metadata is empty after
								// RemoveAllSpecialCharacters, nothing is inserted. In that case
								// SqlClipName also keeps its value for the next clip.
								if (!string.IsNullOrEmpty(this.RemoveAllSpecialCharacters(sqlMetaData.Trim())))
								{
									try
									{
										// One connection opening covers both inserts. The finally
										// block closes it whether or not either insert failed.
										PublicModule.thisConnection.Open();
										clipNumber = "01";
										now = DateTime.Now;
										now = now.Date;
										string clipDate = now.ToString("yyyyMMdd");
										now = DateTime.Now;
										// FilePath is the date as yyyyMMdd, the time as HHmmss,
										// the clip number and ".mp4", in the form
										// yyyyMMddHHmmss01.mp4. It is computed separately for each
										// row, so the two rows can differ in their seconds.
										string filePath = clipDate + now.ToString("HHmmss") + clipNumber + ".mp4";
										this.InsertMetaDataEntry(loginName, sqlChannels, sqlLocation, this.SourceName, entryDate, sqlStartTime, sqlEndTime, duration, this.RemoveAllSpecialCharacters(sqlClipName), this.RemoveAllSpecialCharacters(sqlMetaData), thumbnailImage, sqlThumbnail, filePath);
										clipNumber = "02";
										now = DateTime.Now;
										now = now.Date;
										string isoClipDate = now.ToString("yyyyMMdd");
										now = DateTime.Now;
										filePath = isoClipDate + now.ToString("HHmmss") + clipNumber + ".mp4";
										// The second insert writes the same clip again under the
										// paired ISO source name, with identical times, name,
										// metadata and thumbnail.
										string isoSourceName = "ISO 1";
										this.InsertMetaDataEntry(loginName, sqlChannels, sqlLocation, isoSourceName, entryDate, sqlStartTime, sqlEndTime, duration, this.RemoveAllSpecialCharacters(sqlClipName), this.RemoveAllSpecialCharacters(sqlMetaData), thumbnailImage, sqlThumbnail, filePath);
									}
									catch (SqlException ex)
									{
										// A SqlException from either insert is reported here. If
										// the first insert fails, the second one is not attempted.
										MessageBox.Show("Execute exception issue: " + ex.Message);
									}
									finally
									{
										PublicModule.thisConnection.Close();
									}
									// The clip name is cleared only after an insert attempt, so a
									// name is used for at most one stored clip.
									this.SqlClipName = "";
									this.iCount = 0;
								}
							}
							else if (this.SourceName == "MASTER 2")
							{
								// MASTER 2 follows the same two-row pattern as MASTER 1, using
								// clip numbers 03 and 04 and the ISO 2 pairing.
								if (!string.IsNullOrEmpty(this.RemoveAllSpecialCharacters(sqlMetaData.Trim())))
								{
									try
									{
										PublicModule.thisConnection.Open();
										clipNumber = "03";
										now = DateTime.Now;
										now = now.Date;
										string clipDate = now.ToString("yyyyMMdd");
										now = DateTime.Now;
										string filePath = clipDate + now.ToString("HHmmss") + clipNumber + ".mp4";
										this.InsertMetaDataEntry(loginName, sqlChannels, sqlLocation, this.SourceName, entryDate, sqlStartTime, sqlEndTime, duration, this.RemoveAllSpecialCharacters(sqlClipName), this.RemoveAllSpecialCharacters(sqlMetaData), thumbnailImage, sqlThumbnail, filePath);
										clipNumber = "04";
										now = DateTime.Now;
										now = now.Date;
										string isoClipDate = now.ToString("yyyyMMdd");
										now = DateTime.Now;
										filePath = isoClipDate + now.ToString("HHmmss") + clipNumber + ".mp4";
										string isoSourceName = "ISO 2";
										this.InsertMetaDataEntry(loginName, sqlChannels, sqlLocation, isoSourceName, entryDate, sqlStartTime, sqlEndTime, duration, this.RemoveAllSpecialCharacters(sqlClipName), this.RemoveAllSpecialCharacters(sqlMetaData), thumbnailImage, sqlThumbnail, filePath);
									}
									catch (SqlException ex)
									{
										MessageBox.Show("Execute exception issue: " + ex.Message);
									}
									finally
									{
										PublicModule.thisConnection.Close();
									}
									this.SqlClipName = "";
									this.iCount = 0;
								}
							}
						}
						catch (SqlException)
						{
							// This outer catch takes any SqlException raised outside the inner try
							// blocks, shows a message box and closes the shared connection.
							MessageBox.Show("SQL server connection Problem Or (special characters not allowed to inserted in sql database ) ...", "MetaData Entry", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							PublicModule.thisConnection.Close();
						}
						// The end of the closed clip becomes the start of the next one, both as a
						// date-time string and as a position. The next close then reports a
						// continuous range.
						this.S_Time = this.E_Time;
						this.SqlStartPosition = this.SqlEndPosition;
					}
				}
			}
			catch
			{
				// Every other exception from anywhere in the handler shows this single generic
				// message, and the remaining steps are skipped.
				MessageBox.Show("Failed to data entry......!");
			}
		}

		/// <summary>
		/// Inserts one tb_MetaDataEntry row through PublicModule.thisConnection, which the caller
		/// must already have opened. Most values come from the arguments, but Clip_Id, the start
		/// and end date-times and positions, the location combo text and the assigned user are read
		/// from the form's own fields and controls.
		/// </summary>
		private void InsertMetaDataEntry(string loginName, string channelName, string channelLocation, string sourceName, string entryDate, string startTime, string endTime, string duration, string clipName, string clipMetaData, string thumbnailImage, string thumbnail, string filePath)
		{
			// The statement has 22 parameters, and Delete_Status is always the literal 1.
			// Org_Start and Org_End receive the same values as Start_Position and End_Position.
			SqlCommand sqlCommand = new SqlCommand("INSERT INTO tb_MetaDataEntry (Clip_Id,LoginUser,Channel_Name,Channel_Location,Source_Name,Entry_Date,Start_Time,Start_DateTime,Start_Position,Org_Start,End_Time,End_DateTime,End_Position,Org_End,Duration,Clip_Name,Clip_MetaData,ThumbnailImage,Thumbnail,FilePath,LocationName,AssigntoUser,Delete_Status) VALUES (@Clip_Id,@LoginUser,@Channel_Name,@Channel_Location,@Source_Name,@Entry_Date,@Start_Time,@Start_DateTime,@Start_Position,@Org_Start,@End_Time,@End_DateTime,@End_Position,@Org_End,@Duration,@Clip_Name,@Clip_MetaData,@ThumbnailImage,@Thumbnail,@FilePath,@LocationName,@AssigntoUser,1)", PublicModule.thisConnection);
			// Every value goes through AddTextParameter, so each is sent as a string, including
			// the positions, the duration and the selected user value.
			AddTextParameter(sqlCommand, "@Clip_Id", this.SqlClipId);
			AddTextParameter(sqlCommand, "@LoginUser", loginName);
			AddTextParameter(sqlCommand, "@Channel_Name", channelName);
			AddTextParameter(sqlCommand, "@Channel_Location", channelLocation);
			AddTextParameter(sqlCommand, "@Source_Name", sourceName);
			AddTextParameter(sqlCommand, "@Entry_Date", entryDate);
			AddTextParameter(sqlCommand, "@Start_Time", startTime);
			// S_Time and E_Time must already hold the clip's start and end. The closing Ctrl+T
			// sets E_Time before calling this method, and the previous close or open set S_Time.
			AddTextParameter(sqlCommand, "@Start_DateTime", this.S_Time);
			AddTextParameter(sqlCommand, "@Start_Position", this.SqlStartPosition);
			AddTextParameter(sqlCommand, "@Org_Start", this.SqlStartPosition);
			AddTextParameter(sqlCommand, "@End_Time", endTime);
			AddTextParameter(sqlCommand, "@End_DateTime", this.E_Time);
			AddTextParameter(sqlCommand, "@End_Position", this.SqlEndPosition);
			AddTextParameter(sqlCommand, "@Org_End", this.SqlEndPosition);
			AddTextParameter(sqlCommand, "@Duration", duration);
			AddTextParameter(sqlCommand, "@Clip_Name", clipName);
			AddTextParameter(sqlCommand, "@Clip_MetaData", clipMetaData);
			AddTextParameter(sqlCommand, "@ThumbnailImage", thumbnailImage);
			AddTextParameter(sqlCommand, "@Thumbnail", thumbnail);
			AddTextParameter(sqlCommand, "@FilePath", filePath);
			AddTextParameter(sqlCommand, "@LocationName", this.ts_CmbLocation.Text);
			// SelectedValue is an object and may be null when no user is selected.
			// AddTextParameter turns null into an empty string.
			AddTextParameter(sqlCommand, "@AssigntoUser", this.ts_AssigntoUser.ComboBox.SelectedValue);
			// The command is executed immediately on the shared connection. Any SqlException
			// passes back to the caller's catch.
			sqlCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// Adds a parameter whose value is the argument's string form, with the parameter type
		/// inferred from that string.
		/// </summary>
		private static void AddTextParameter(SqlCommand command, string name, object value)
		{
			// Convert.ToString returns an empty string for a null object, and the ?? covers a
			// ToString that returns null. Either way the column receives an empty string rather
			// than DBNull.
			command.Parameters.AddWithValue(name, Convert.ToString(value) ?? string.Empty);
		}
	}
}
