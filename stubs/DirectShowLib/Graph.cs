// Stand-in for DirectShowLib: the creatable classes. It behaves like a Windows machine with no
// capture card: there are no devices, the capture graph builder cannot be created, and the filter
// graph cannot run. The one thing it does for real is RenderFile, which reads a media file's
// duration (through TagLibSharp) for IMediaPosition.get_Duration. See README.md.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public class FilterGraph : IFilterGraph2, IMediaPosition, IMediaSeeking, IVideoWindow, IMediaEventEx, IBasicAudio
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int FileNotFound = unchecked((int)0x80070002);
        private const int VFW_E_UNSUPPORTED_STREAM = unchecked((int)0x80040265);

        private double duration;
        private bool rendered;
        private double position;

        public int AddFilter(IBaseFilter pFilter, string pName) { return 0; }

        public int ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt) { return 0; }

        /// <summary>Opens the file and reads its length; a file that cannot be read fails as DirectShow does.</summary>
        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            if (!File.Exists(lpcwstrFile))
                return FileNotFound;
            try
            {
                using (TagLib.File media = TagLib.File.Create(lpcwstrFile))
                    duration = media.Properties.Duration.TotalSeconds;
            }
            catch (Exception)
            {
                return VFW_E_UNSUPPORTED_STREAM;
            }
            rendered = true;
            return 0;
        }

        public int get_Duration(out double pLength)
        {
            pLength = rendered ? duration : 0;
            return rendered ? 0 : E_NOTIMPL;
        }

        public int put_CurrentPosition(double llTime) { position = llTime; return 0; }

        public int get_CurrentPosition(out double pllTime) { pllTime = position; return 0; }

        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags) { return 0; }

        public int GetCurrentPosition(out long pCurrent) { pCurrent = (long)(position * 10000000); return 0; }

        public int put_Owner(IntPtr Owner) { return 0; }

        public int put_WindowStyle(WindowStyle WindowStyle) { return 0; }

        public int put_Visible(OABool Visible) { return 0; }

        public int SetWindowPosition(int Left, int Top, int Width, int Height) { return 0; }

        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData) { return 0; }

        public int put_Volume(int lVolume) { return 0; }
    }

    /// <summary>There is no capture graph builder on a machine without DirectShow capture support.</summary>
    public class CaptureGraphBuilder2
    {
        public CaptureGraphBuilder2()
        {
            throw new NotSupportedException("The DirectShow capture graph builder is not available on this machine (no capture card).");
        }
    }

    /// <summary>A filter with no pins.</summary>
    public class Filter : IBaseFilter
    {
        public int EnumPins(out IEnumPins ppEnum) { ppEnum = new NoPins(); return 0; }

        private class NoPins : IEnumPins
        {
            public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
            {
                if (pcFetched != IntPtr.Zero)
                    Marshal.WriteInt32(pcFetched, 0);
                return 1;
            }
        }
    }

    public class SampleGrabber : Filter, ISampleGrabber
    {
        public int SetMediaType(AMMediaType pType) { return 0; }

        public int GetConnectedMediaType(AMMediaType pType) { return 0; }

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback) { return 0; }
    }

    public class InfTee : Filter { }

    public class VideoMixingRenderer9 : Filter { }

    public class AsyncReader : Filter, IFileSourceFilter
    {
        public int Load(string pszFileName, AMMediaType pmt) { return 0; }
    }
}
