using IWshRuntimeLibrary;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LiveEditor
{
    /// <summary>
    /// Wraps a WshNetwork COM object. Dispose it so the COM reference is released.
    /// </summary>
    internal class MapNetworkDrive : IDisposable
    {
        // Initialize the WshNetwrk class.
        private WshNetwork _networkShell = new WshNetwork();

        /// <summary>
        /// Connect to a Drive and add it to the machine
        /// </summary>
        /// <param name="driveLetter">The drive letter for the drive</param>
        /// <param name="networkPath">The network path for the drive</param>
        /// <param name="isPersistent">Flag that indicates of the drive should persist during reboots</param>
        /// <param name="userName">Username for an account o connect the shared drive</param>
        /// <param name="password">Password for an account o connect the shared drive</param>
        public void MapDrive(string driveLetter, string networkPath, bool isPersistent, string userName, string password)
        {
            // Disconnect previous network drive.
            DisconnectDrive(driveLetter, true, true);

            // Connect to the Drive.
            object persistent = isPersistent;
            // The COM call takes its optional arguments by ref as object, so each value is boxed
            // into a local first.
            object user = userName;
            object pass = password;
            _networkShell.MapNetworkDrive(driveLetter, networkPath, ref persistent, ref user, ref pass);
        }

        /// <summary>
        /// Disconnect a drive if it exists on the machine
        /// </summary>
        /// <param name="driveLetter">The drive letter for the drive</param>
        /// <param name="willForce">Flag that indicates that the command should force removal and disable the connection completely</param>
        /// <param name="isPersistent">Flag that indicates the drive to be mapped back during boot</param>
        public void DisconnectDrive(string driveLetter, bool willForce, bool isPersistent)
        {
            // The mapping is removed even while its server or share is unreachable (a folder
            // check would then fail). If the letter has no mapping, the call throws and nothing
            // else is done.
            try
            {
                // Disconnect the specified drive.
                object force = willForce;
                object persist = isPersistent;
                // MapDrive calls this with force and persistent both true, so any existing mapping
                // on the letter is dropped, including one restored at logon.
                _networkShell.RemoveNetworkDrive(driveLetter, ref force, ref persist);
            }
            catch (COMException)
            {
            }
        }

        /// <summary>
        /// Release the COM object.
        /// </summary>
        void IDisposable.Dispose()
        {
            // The null check and clearing the field make a second Dispose do nothing.
            if (_networkShell != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_networkShell);
                _networkShell = null;
            }
        }
    }
}
