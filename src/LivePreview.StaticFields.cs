using DirectShowLib;
using LiveEditor;
using System.IO.Compression;
using System.Windows.Forms;

namespace LiveEditor
{
    public partial class LivePreview : Form
    {
        #region Camera Detection

        /// <summary>
        /// Each of the four channels holds its own static Capture, created once when the class is
        /// first used and shared by every form instance.
        /// </summary>
        public static Capture ch1_capture = new Capture();
        public static Capture ch2_capture = new Capture();
        public static Capture ch3_capture = new Capture();
        public static Capture ch4_capture = new Capture();

        #endregion Camera Detection

        #region DataGridView DownloaderData

        private class DataGridViewEmptyImageCell : DataGridViewImageCell
        {
            public override object DefaultNewRowValue
            {
                // By default, this cell type gets the value of the cell that is
                // currently selected in the same column. For this sample,
                // no image should be displayed by default in a new row, so
                // the method is overridden to return null.
                get { return null; }
            }
        }

        /// <summary>
        /// Static, so the selection survives form instances; 0 is the start value before any row is
        /// chosen.
        /// </summary>
        public static int SelectedIndex = 0;

        #endregion DataGridView DownloaderData
    }
}
