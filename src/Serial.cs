using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

namespace LiveEditor
{
    public partial class Serial : Form
    {
        FrmSerialFind serialnumber = new FrmSerialFind();
        string All_Serial = "";
        bool RegisterClick = false;
        public Serial()
        {
            InitializeComponent();
            // The image is read from a file beside the executable. If it is missing, the
            // constructor throws and the form is never shown.
            pictureBox1.Image = Image.FromStream(File.OpenRead(Application.StartupPath + "\\Novel Logger.PNG"));
        }

        private void but_Exit_Click(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 0, not just this form.
            Environment.Exit(0);
        }

        private void but_Register_Click(object sender, EventArgs e)
        {
            // The registration runs only when all five parts are non-empty. Otherwise the click
            // does nothing and the form stays open.
            if (text1.Text != "" && text2.Text != "" && text3.Text != "" && text4.Text != "" && text5.Text != "")
            {
                // Must be set before Close(), because Serial_FormClosing ends the whole process
                // when this flag is false.
                RegisterClick = true;
                this.Hide();
                // Close() does not leave this handler, so the steps below still run after the form
                // is hidden and closed.
                Close();
                All_Serial = serialnumber.Value();
                // All_Serial must be at least 20 characters, or Substring throws
                // ArgumentOutOfRangeException. text5 takes every character from index 20 on.
                // MaxLength limits only typing, so text5 can hold more than 5 characters here.
                text1.Text = All_Serial.Substring(0, 5);
                text2.Text = All_Serial.Substring(5, 5);
                text3.Text = All_Serial.Substring(10, 5);
                text4.Text = All_Serial.Substring(15, 5);
                text5.Text = All_Serial.Substring(20);
                string Code = text1.Text + text2.Text + text3.Text + text4.Text + text5.Text;

                if (CryptString(Code) == CryptString(All_Serial))
                {
                    // Opens the key under HKEY_CURRENT_USER, creating it if absent, so no
                    // administrator rights are needed.
                    RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Logger");
                    key.SetValue("Auther", All_Serial);
                    // SetValue stores a char through its string form, so "DVE" holds a
                    // one-character string value.
                    char iVal = '\u000E';
                    key.SetValue("DVE", iVal);

                    // The file is only rewritten when it already exists; it is never created here.
                    // Passing false overwrites its previous contents.
                    if (File.Exists(Application.StartupPath + "\\logger.prx"))
                    {
                        StreamWriter FileWrite = new StreamWriter((Application.StartupPath + "\\logger.prx"), false);
                        // Each date part is offset and stored as one character, in month, day,
                        // year order. Day 1-31 becomes 129-159, month 1-12 becomes 133-144, and
                        // two-digit year 0-99 becomes 138-237. StreamWriter's default UTF-8
                        // encoding writes each of these as two bytes.
                        int iDay = Convert.ToInt32(DateTime.Now.ToString("dd")) + 128;
                        int iMonth = Convert.ToInt32(DateTime.Now.ToString("MM")) + 132;
                        int iYear = Convert.ToInt32(DateTime.Now.ToString("yy")) + 138;
                        string iDate = "";
                        iDate = iDate + Convert.ToChar(iMonth).ToString();
                        iDate = iDate + Convert.ToChar(iDay).ToString();
                        iDate = iDate + Convert.ToChar(iYear).ToString();
                        FileWrite.WriteLine(iDate);
                        FileWrite.WriteLine(All_Serial);
                        FileWrite.Close();
                    }
                    key.Close();
                    MessageBox.Show("Thanks for Registering Novel Logger..", "Novel Logger", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // An invalid serial ends the process immediately after the message.
                    MessageBox.Show("Invalid Serial Number ?", "Novel Logger", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Environment.Exit(0);
                }
            }
        }

        private void Serial_Load(object sender, EventArgs e)
        {
            // The shown key always ends in "8" followed by the two-digit month and the two-digit
            // year of the current date.
            lbl_key.Text = serialnumber.PackValue() + "8" + DateTime.Now.ToString("MM") + DateTime.Now.ToString("yy");
        }

        private void text1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Upper-cases each typed character as it is entered, so the serial fields only receive
            // capital letters.
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text2_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text3_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text4_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text5_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text6_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }

        private void text7_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = Convert.ToString(e.KeyChar);
            e.KeyChar = Convert.ToChar(str.ToUpper());
        }
        /// <summary>
        /// Maps each character to a shifted one and prepends it, so the output runs in reverse
        /// input order. Only digits and 'A'-'Z' produce output, and lowercase or other characters
        /// are dropped. The shift depends on the character class and on the position i. For
        /// example, '3' (51) at an unlisted position gives 51 + 50 = 101, 'e', which becomes 'E'
        /// after ToUpper.
        /// </summary>
        private string CryptString(string Encript)
        {
            int Num;
            string Result = "";
            for (int i = 0; i < Encript.Length; i++)
            {
                if (int.TryParse(Encript.Substring(i, 1), out Num))
                {
                    if (Convert.ToInt32(Encript.Substring(i, 1)) >= 0 && Convert.ToInt32(Encript.Substring(i, 1)) <= 9)
                    {
                        if (i == 1)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 52;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 4)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 54;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 6)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 56;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 11)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 56;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 16)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 54;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 20)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 52;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 23)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 52;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 26)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 54;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 28)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 56;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 31)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 52;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else if (i == 34)
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 54;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                        else
                        {
                            int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 50;
                            Result = Convert.ToChar(Ch).ToString() + Result;
                        }
                    }
                }
                // This test runs even after a digit was handled above. The three class checks are
                // disjoint, so each character adds at most one output character.
                if (Convert.ToChar(Encript.Substring(i, 1)) >= 'A' && Convert.ToChar(Encript.Substring(i, 1)) <= 'N')
                {
                    if (i == 1)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 4;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 4)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 7;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 6)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 5;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 11)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 12;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 16)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 10;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 20)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 3;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 23)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 8;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 26)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 9;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 28)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 6;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 31)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 12;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 34)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 2;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else
                    {
                        // For example, 'A' (65) at an unlisted position gives 65 + 11 = 76, 'L'.
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 11;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                }
                if (Convert.ToChar(Encript.Substring(i, 1)) >= 'O' && Convert.ToChar(Encript.Substring(i, 1)) <= 'Z')
                {
                    if (i == 1)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 24;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 4)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 26;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 6)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 28;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 11)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 28;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 16)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 26;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 20)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 24;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 23)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 24;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 26)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 26;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 28)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 28;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 31)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 22;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else if (i == 34)
                    {
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 25;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }
                    else
                    {
                        // For example, 'O' (79) at an unlisted position gives 79 + 23 = 102, 'f',
                        // which becomes 'F' after ToUpper.
                        int Ch = Convert.ToChar(Encript.Substring(i, 1)) + 23;
                        Result = Convert.ToChar(Ch).ToString() + Result;
                    }

                }
            }
            Result = Result.ToUpper();
            // These replacements run after ToUpper and in this order, and each can shorten the
            // result, so their order matters. For example, "HBD" becomes "H5" here, whereas
            // running the "HB" rule first would give "7D".
            Result = Result.Replace("BD", "5");
            Result = Result.Replace("EF", "9");
            Result = Result.Replace("DC", "3");
            Result = Result.Replace("HB", "7");
            return Result;
        }

        private void Serial_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the form any other way, including the title-bar close button, ends the
            // process, so the caller never continues without registration.
            if (!RegisterClick) { Environment.Exit(0); }
        }

    }
}
