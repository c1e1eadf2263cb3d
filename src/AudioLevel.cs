/*
 * Measures stereo audio levels from buffers delivered through a DirectShow sample grabber
 * callback. BufferCB copies each buffer's bytes into a reusable short array and passes it to
 * AudioCapture, which treats even indices as left samples and odd indices as right samples.
 * AudioCapture overwrites the four level fields, which the properties expose. The property setters
 * let callers replace these values until the next buffer arrives.
 */
using System;
using DirectShowLib;
using System.Runtime.InteropServices;

namespace LiveEditor
{
    class AudioLevel : ISampleGrabberCB
    {
        const int MAXSAMPLES = 250;
        private double volumePeakR = 0;
        private double volumePeakL = 0;
        private double volumeAvgR = 0;
        private double volumeAvgL = 0;
        public short[] savedArray;

        /// <summary>
        /// Returns 0 after releasing the sample's COM reference; no level data is taken from this
        /// path.
        /// </summary>
        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            Marshal.ReleaseComObject(pSample);
            return 0;
        }

        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            if (savedArray == null || savedArray.Length < BufferLen / 2)
            {
                // Allocated on first use and reused for later buffers; a larger buffer grows it.
                savedArray = new short[Math.Max(50000, BufferLen / 2)];
            }
            // BufferLen is in bytes, so BufferLen / 2 is the count of 16-bit samples; a 4000-byte
            // buffer copies 2000 shorts.
            Marshal.Copy(pBuffer, savedArray, 0, BufferLen / 2);
            AudioCapture(savedArray, BufferLen / 2);
            return 0;
        }

        public double Left
        {
            get { return volumeAvgL; }
            set { volumeAvgL = value; }
        }
        public double PeakLeft
        {
            get { return volumePeakL; }
            set { volumePeakL = value; }
        }
        public double Right
        {
            get { return volumeAvgR; }
            set { volumeAvgR = value; }
        }
        public double PeakRight
        {
            get { return volumePeakR; }
            set { volumePeakR = value; }
        }

        public void AudioCapture(short[] samples, int BufferLen)
        {
            double tmpL = 0;
            double tmpR = 0;
            double sumL = 0;
            double sumR = 0;
            double peakR = 0;
            double peakL = 0;
            // Pairs are first bounded by the array size, then by the valid shorts: 2000 shorts
            // give 1000 pairs, which the next check caps at 250.
            int sampleCnt = samples.GetLength(0) / 2;

            if (sampleCnt > BufferLen / 2)
            {
                sampleCnt = BufferLen / 2;
            }

            // sampleCnt counts left/right pairs; at most 250 pairs are read.
            if (sampleCnt > MAXSAMPLES)
            {
                sampleCnt = MAXSAMPLES;
            }

            for (int i = 0; i < sampleCnt * 2; i += 2)
            {
                // Math.Abs throws OverflowException for short.MinValue, so that value is clamped
                // to 32767 instead.
                if (samples[i] == -32768)
                {
                    tmpL = 32767;
                }
                else
                {
                    tmpL = Math.Abs(samples[i]);
                }
                sumL += tmpL;

                if (tmpL > peakL)
                {
                    peakL = tmpL;
                }
                if (samples[i + 1] == -32768)
                {
                    tmpR = 32767;
                }
                else
                {
                    tmpR = Math.Abs(samples[i + 1]);
                }
                sumR += tmpR;

                if (tmpR > peakR)
                {
                    peakR = tmpR;
                }
            }
            // Averages are the mean absolute amplitude over the pairs read; with zero pairs, both
            // become NaN from 0 / 0.
            volumeAvgR = sumR / sampleCnt;
            volumeAvgL = sumL / sampleCnt;
            volumePeakR = peakR;
            volumePeakL = peakL;
        }
    }

}
