/*
 * Tests the capture code in three cases: graph setup when no capture card is found, level metering
 * over interleaved 16-bit PCM, and a frame grabber that saves one frame as a JPEG when asked. The
 * metering and frame tests call ISampleGrabberCB.BufferCB through WithBuffer, which pins a managed
 * array and passes its address and byte length, as the capture graph would pass a sample buffer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using Xunit;

namespace LiveEditor.Tests
{
    public class CaptureTests
    {
        [Fact]
        public void InitializeGraph_WithNoCaptureCard_WarnsAndStaysUninitialized()
        {
            Ui.Answer(DialogResult.OK);
            Capture capture = new Capture { PreviewWindow = new PictureBox(), VideosourceByName = "Card A", AudioSourceByName = "Line 1" };

            capture.InitializeGraph();

            Assert.False(capture.m_Initialize);
            Assert.Equal(new[] { "Please check the Capture Card" }, Ui.Shown);
        }

        [Fact]
        public void AudioLevel_MeasuresLeftAndRightOfInterleavedPcm()
        {
            // Samples alternate left, right: each left is +1000 or -1000 and each right is -2000,
            // except index 3, the second right sample, which becomes short.MinValue.
            short[] pcm = new short[200];
            for (int i = 0; i < pcm.Length; i += 2)
            {
                pcm[i] = (short)(i % 4 == 0 ? 1000 : -1000);
                pcm[i + 1] = -2000;
            }
            pcm[3] = short.MinValue;
            ISampleGrabberCB meter = new AudioLevel();

            WithBuffer(pcm, (ptr, bytes) => meter.BufferCB(0, ptr, bytes));

            AudioLevel level = (AudioLevel)meter;
            Assert.Equal(1000, level.PeakLeft);
            // The -32768 sample is expected to show as 32767, so the peak is reported within the
            // short range.
            Assert.Equal(32767, level.PeakRight);
            Assert.Equal(1000, level.Left);
            // Right is mostly at magnitude 2000 plus one full-scale sample, so it is expected to
            // be more than twice Left's 1000.
            Assert.True(level.Right > 2 * level.Left);

            // A buffer over 100,000 bytes is measured too.
            short[] large = new short[60000];
            // 60000 samples make 120000 bytes, and only the first left sample is nonzero, so a
            // PeakLeft of 300 shows that the peak comes from this buffer alone and does not carry
            // over the 1000 from the buffer above.
            large[0] = 300;
            WithBuffer(large, (ptr, bytes) => meter.BufferCB(0, ptr, bytes));
            Assert.Equal(300, level.PeakLeft);
        }

        [Fact]
        public void OverlaySampleGrabber_SavesTheNextFrameAsJpegWhenAsked()
        {
            // A 2x2 RGB32 frame, rows bottom-up: the bottom row is red, the top row blue.
            int[] frame = { Color.Red.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Blue.ToArgb() };
            // A stride of 8 is 2 pixels times 4 bytes of RGB32.
            OverlaySampleGrabber grabber = new OverlaySampleGrabber { m_videoWidth = 2, m_videoHeight = 2, m_stride = 8 };
            ISampleGrabberCB callback = grabber;
            string path = Path.Combine(Path.GetTempPath(), "thumb" + Guid.NewGuid().ToString("N") + ".jpg");

            WithBuffer(frame, (ptr, bytes) => callback.BufferCB(0, ptr, bytes));
            // While thumbnailEnable is off, a frame produces no image.
            Assert.Null(grabber.thumbnailImage);

            grabber.thumbnail = path;
            grabber.thumbnailEnable = true;
            WithBuffer(frame, (ptr, bytes) => callback.BufferCB(0, ptr, bytes));

            // Both frames were counted, and the flag clears after a single save.
            Assert.Equal(2, grabber.m_Count);
            Assert.False(grabber.thumbnailEnable);
            // Pixel (0,0) is blue because the last row in memory is the top of the picture.
            Assert.Equal(Color.Blue.ToArgb(), grabber.thumbnailImage.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), grabber.thumbnailImage.GetPixel(1, 1).ToArgb());
            using (Image saved = Image.FromFile(path))
                Assert.Equal(new Size(2, 2), saved.Size);
        }

        private static void WithBuffer(Array data, Func<IntPtr, int, int> use)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                // Pinning stops the array from moving while the callback reads through the
                // pointer, and Buffer.ByteLength gives bytes rather than elements, so 4 ints give
                // 16.
                use(handle.AddrOfPinnedObject(), Buffer.ByteLength(data));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
