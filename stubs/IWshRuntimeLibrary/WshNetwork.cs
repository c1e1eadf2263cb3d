// Stand-in for the Windows Script Host object model's WshNetwork. Mapping a network drive is a
// job of the Windows host and is not rebuilt: both calls do nothing.
namespace IWshRuntimeLibrary
{
    public class WshNetwork
    {
        public void MapNetworkDrive(string localName, string remoteName, ref object updateProfile, ref object userName, ref object password)
        {
        }

        public void RemoveNetworkDrive(string name, ref object force, ref object updateProfile)
        {
        }
    }
}
