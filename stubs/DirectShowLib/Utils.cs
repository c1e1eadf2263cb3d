// Stand-in for DirectShowLib: its helper classes (devices, errors, pins, the running object table)
// and DirectShowLib.Utils' FilterGraphTools, here reachable with `using DirectShowLib;` as the
// project calls it. This machine has no capture devices. See README.md.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public class DsDevice
    {
        public string Name { get; private set; }

        /// <summary>The devices of a category: none, as on a machine with no capture card.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            return new DsDevice[0];
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                throw new COMException("DirectShow call failed", hr);
        }
    }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mediaType)
        {
            if (mediaType != null && mediaType.formatPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mediaType.formatPtr);
                mediaType.formatPtr = IntPtr.Zero;
                mediaType.formatSize = 0;
            }
        }

        public static void FreePinInfo(PinInfo pinInfo) { }
    }

    public static class DsFindPin
    {
        public static IPin ByCategory(IBaseFilter vSource, Guid PinCategory, int iIndex) { return null; }
    }

    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph graph) { }

        public void Dispose() { }
    }

    public static class FilterGraphTools
    {
        /// <summary>Adds the device of that name to the graph: there are none, so it returns null.</summary>
        public static IBaseFilter AddFilterByName(IGraphBuilder graphBuilder, Guid deviceCategory, string friendlyName)
        {
            return null;
        }

        public static void ShowFilterPropertyPage(IBaseFilter filter, IntPtr parent) { }

        public static void RemoveAllFilters(IGraphBuilder graphBuilder) { }
    }
}
