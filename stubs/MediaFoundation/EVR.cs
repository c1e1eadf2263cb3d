// Stand-in for the MediaFoundation interop library (EVR renderer interfaces). The project only
// declares fields of these two types and never calls them, so they carry no members.
namespace MediaFoundation
{
    public interface IMFAttributes { }
}

namespace MediaFoundation.Alt
{
    public interface IMFAsyncCallbackAlt { }
}

namespace MediaFoundation.EVR
{
    public interface IMFVideoDisplayControl { }

    public interface IEVRFilterConfig { }
}
