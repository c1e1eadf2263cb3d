using System;
using System.Windows.Forms;

namespace LiveEditor
{
    static class Program
    {
        /// <summary>
        /// Asks for a login first. Right "0" (Meta Logger) opens the logging window; rights 1-3
        /// (Story Editor, Daily Producer, Administrator) open the editing room.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            if (new FrmLogin().ShowDialog() != DialogResult.OK)
                return;
            if (CurRight.LoginRight == "0")
                Application.Run(new LivePreview());
            else
                Application.Run(new FrmClipEditing());
        }
    }
}
