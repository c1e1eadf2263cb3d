using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace LiveEditor
{
    /// <summary>
    /// This machine's identity, which the registration form shows and records: upper-case letters
    /// and digits taken from a hash of the machine name, so they are the same on every start.
    /// </summary>
    public class FrmSerialFind : Form
    {
        /// <summary>25 characters, which the registration form splits into five groups of five.</summary>
        public string Value()
        {
            const string symbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
            StringBuilder value = new StringBuilder();
            for (int i = 0; i < 25; i++)
                value.Append(symbols[hash[i] % symbols.Length]);
            return value.ToString();
        }

        /// <summary>The short form shown as the machine key: the first ten characters of Value().</summary>
        public string PackValue()
        {
            return Value().Substring(0, 10);
        }
    }
}
