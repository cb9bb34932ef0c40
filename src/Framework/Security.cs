/*
 * Builds and caches two strings for the process: a lowercase hex device ID from the native
 * GetDeviceUniqueID call, keyed by fixed application bytes, and a verify string made by
 * MD5-hashing that ID plus a fixed suffix. GetVerify calls GetUniqueDeviceID first, so it also
 * fills the ID cache. An empty cached value makes the next call redo the work.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;

namespace MiviLor.Framework
{
    public class Security
    {
        private static string DeviceID = string.Empty;
        private static string Verify = string.Empty;

        [DllImport("coredll.dll")]
        private static extern int GetDeviceUniqueID([In, Out] byte[] appdata,
          int cbApplictionData,
          int dwDeviceIDVersion,
          [In, Out] byte[] deviceIDOuput,
          ref uint pcbDeviceIDOutput);

        public static string GetUniqueDeviceID()
        {
            if (!string.IsNullOrEmpty(DeviceID))
            {
                return DeviceID;
            }

            string applicationData = "MyAppString";
            byte[] appData = Encoding.ASCII.GetBytes(applicationData);
            int appDataSize = appData.Length;

            // This size is passed by ref and read back after the call; only a value above zero
            // fills the cache. The whole 20-byte buffer becomes 40 hex digits, two per byte, e.g.
            // 0x0A as "0a".
            uint SOMEBUFFERSIZE = 20;
            byte[] deviceOutput = new byte[SOMEBUFFERSIZE];

            GetDeviceUniqueID(appData, appDataSize, 1, deviceOutput, ref SOMEBUFFERSIZE);

            if (SOMEBUFFERSIZE > 0)
            {
                StringBuilder hex_device_ID = new StringBuilder();

                for (int index = 0; index < deviceOutput.Length; index++)
                {
                    hex_device_ID.Append(string.Format("{0:x2}", deviceOutput[index]));
                }

                DeviceID = hex_device_ID.ToString();
            }
            return DeviceID;
        }

        public static string GetVerify()
        {
            if (!string.IsNullOrEmpty(Verify))
            {
                return Verify;
            }
            MD5 theMD5 = MD5.Create();
            ASCIIEncoding AE = new ASCIIEncoding();

            byte[] hash = theMD5.ComputeHash(AE.GetBytes(Security.GetUniqueDeviceID() + "VERIFY_SALT_PLACEHOLDER"));
            Verify = AE.GetString(hash, 0, hash.Length);

            return Verify;
        }
    }
}
