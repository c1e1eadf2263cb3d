using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace LiveEditor
{
    /// <summary>
    /// Buffer callback of the video sample grabber. Counts the RGB32 frames it is given and, while
    /// thumbnailEnable is set, turns the next frame into a Bitmap that is saved as a JPEG at
    /// thumbnail and kept in thumbnailImage.
    /// </summary>
    class OverlaySampleGrabber : ISampleGrabberCB
    {
        public string thumbnail = "";
        public bool thumbnailEnable = false;
        public Bitmap thumbnailImage = null;
        public bool ImagesEnable = false;
        public bool m_VideoStatus = false;
        public int m_Count = 0;
        public int m_videoWidth = 0;
        public int m_videoHeight = 0;
        public int m_stride = 0;

        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            return 0;
        }

        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            m_Count++;
            m_VideoStatus = true;
            if (thumbnailEnable && m_stride * m_videoHeight <= BufferLen)
            {
                Bitmap image = new Bitmap(m_videoWidth, m_videoHeight, PixelFormat.Format32bppRgb);
                BitmapData data = image.LockBits(new Rectangle(0, 0, m_videoWidth, m_videoHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                byte[] row = new byte[m_videoWidth * 4];
                // The frame's rows run bottom-up.
                for (int y = 0; y < m_videoHeight; y++)
                {
                    Marshal.Copy(pBuffer + (m_videoHeight - 1 - y) * m_stride, row, 0, row.Length);
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                image.UnlockBits(data);
                using (FileStream file = File.Create(thumbnail))
                    image.Save(file, ImageFormat.Jpeg);
                thumbnailImage = image;
                thumbnailEnable = false;
            }
            return 0;
        }
    }
}
