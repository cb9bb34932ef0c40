using System;
using System.Text;
using System.Net;
using System.IO;
using System.Web;
using System.Diagnostics;
using System.Drawing;

namespace MiviLor.Tools
{
    public class Web
    {
        /// <summary>
        /// Base addresses for lookup queries; callers append the encoded query after "q=".
        /// </summary>
        public static string RequestURL = "http://request.lookup-service.example/?q=";
        public static string RequestURL2 = Environment.GetEnvironmentVariable("MIVILOR_SERVICE_URL") ?? "http://request2.lookup-service.example/?q=";
        public static string GetCountryListArgsURL = "countrylist=2";

        /// <summary>
        /// Returns the page body read as UTF-8, or an empty string when the request fails with a
        /// WebException. Other exceptions still reach the caller.
        /// </summary>
        public static string GetPage(string url)
        {
            string result = string.Empty;
            WebResponse response = null;

            // The roaming check runs before the try block, so this WebException is thrown to the
            // caller instead of being swallowed into an empty result.
            if (!TCSettings.V.RoamingMode)
            {
                if (Microsoft.WindowsMobile.Status.SystemState.PhoneRoaming)
                {
                    throw new System.Net.WebException("Roaming mode.");
                }
            }

            try
            {
                // Create the web request.
                HttpWebRequest HttpWReq = (HttpWebRequest) WebRequest.Create(url);
                HttpWReq.Method = "GET";
                // Timeout is in milliseconds, so 10000 gives 10 seconds.
                HttpWReq.Timeout = 10000; // Timeout after 10 seconds.

                // Get the web response.
                response = HttpWReq.GetResponse();

                // Create a stream to read the response.
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);

                // Set the value of the response to the result variable.
                result = reader.ReadToEnd();

                // Close.
                reader.Close();
            }
            catch (WebException)
            {
                // If there is an error, the result variable will simply be empty.
            }
            finally
            {
                // The response is closed also when reading it throws.
                if (response != null)
                {
                    response.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Starts the device browser with the URL as its argument. Returns null when the start
        /// throws, so callers must check for null.
        /// </summary>
        public static Process OpenInternetBrowser(string url)
        {
            try
            {
                Process browserProcess = new Process();
                browserProcess.StartInfo = new ProcessStartInfo("\\Windows\\iexplore.exe", url);
                browserProcess.Start();
                return browserProcess;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits args on '&amp;', URL-encodes each value while keeping its name, passes the result
        /// through DataHexAsc, then writes every ASCII byte as two uppercase hex digits. Example:
        /// "a=b c" becomes "a=b+c", which is then hex-written as "613D622B63".
        /// </summary>
        public static string EncryptURLArgs(string args)
        {
            string[] parts = args.Split('&');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                // A part with no '=' gives IndexOf -1 and index 0, so the whole part becomes both
                // name and value, e.g. "x" becomes "x=x".
                string param = parts[i].Split('=')[0];
                int index = parts[i].IndexOf('=') + 1;
                string val = parts[i].Substring(index, parts[i].Length - index);

                val = HttpUtility.UrlEncode(val);

                sb.Append(param);
                sb.Append("=");
                sb.Append(val);

                if (i != parts.Length - 1)
                {
                    sb.Append("&");
                }
            }

            args = sb.ToString();

            // Runs on the already URL-encoded text, so the '%' signs added by UrlEncode are not in
            // PosChain and get re-escaped to "%25".
            args = MiviLor.Tools.Web.DataHexAsc(args);
            //Convert the string to its byte corresponding to the ASCII value
            byte[] byteArray = new byte[args.Length];
            StringBuilder sbReturn = new StringBuilder();
            byteArray = Encoding.ASCII.GetBytes(args);

            for (int i = 0; i < byteArray.Length; i++)
            {
                //Convert the decimal value to its hexadecimal value and store the resutl as String
                sbReturn.Append(byteArray[i].ToString("X2"));
            }

            return sbReturn.ToString();
        }

        /// <summary>
        /// Copies characters in PosChain unchanged. Any other character becomes its
        /// Encoding.Default bytes written in hex after '%', and a space (0x20) becomes '+'.
        /// </summary>
        public static string DataHexAsc(string toEncode)
        {
            string PosChain = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz:/.?=_-$(){}~&";
            char[] ch = toEncode.ToCharArray();
            string outPut = string.Empty;
            for (int i = 0; i < toEncode.Length; i++)
            {
                string encodedChar;
                if (PosChain.IndexOf(ch[i]) != -1)
                {
                    encodedChar = Convert.ToString(ch[i]);
                }
                else
                {
                    encodedChar = Convert.ToString(ch[i]);
                    //Convert the string to its byte corresponding to the ASCII value
                    byte[] byteArray = new byte[encodedChar.Length];
                    byteArray = Encoding.Default.GetBytes(encodedChar);
                    StringBuilder sb = new StringBuilder();

                    for (int ii = 0; ii < byteArray.Length; ii++)
                    {
                        //Convert the decimal value to its hexadecimal value and store the resutl as String
                        sb.Append(byteArray[ii].ToString("X"));
                    }
                    // Hex is written with "X" rather than "X2", so a byte below 0x10 yields one
                    // digit and gets a leading 0.
                    if (sb.ToString().CompareTo("20") == 0)
                    {
                        encodedChar = "+";
                    }
                    else if (sb.Length == 1)
                    {
                        encodedChar = "%0" + sb.ToString();
                    }
                    else
                    {
                        encodedChar = "%" + sb.ToString();
                    }
                }
                outPut += encodedChar;
            }

            // The test uses > 0, so a match at position 0 is skipped. LastIndexOf picks the final
            // occurrence of each marker.
            if (outPut.IndexOf("&ssv_fn=") > 0)
            {
                int start = outPut.LastIndexOf("&ssv_fn=");

                int end = outPut.LastIndexOf("&ssv_tel_cell=");

                // Throws if "&ssv_tel_cell=" is absent or comes before "&ssv_fn=". The replaced
                // span reaches up to, but not including, that marker.
                string span = outPut.Substring(start, end - start);
                string fixedSpan = span.Replace("%2B", "%20");

                // Undoes the second escape of each '%' in the span; digits of the data stay.
                fixedSpan = fixedSpan.Replace("%25", "%");

                // Replace works on the whole string, so any identical copy of the span elsewhere
                // changes too.
                outPut = outPut.Replace(span, fixedSpan);
            }


            if (outPut.IndexOf("&mix_search_string=") > 0)
            {
                int start = outPut.LastIndexOf("&mix_search_string=");

                int end = outPut.LastIndexOf("&address=");

                string span = outPut.Substring(start, end - start);
                // Matches only lowercase "%252b". Hex written by this method is uppercase, so the
                // match depends on the case of the incoming text.
                string fixedSpan = span.Replace("%252b", "%2b");
                outPut = outPut.Replace(span, fixedSpan);
            }

            return outPut;
        }

        // Method to delete the file.
        public static void DeleteUrlImageResource(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }
                // The extracted name keeps its leading '/', and the path then has "\\temp\\"
                // directly before it. A URL with no '/' gives index -1, and Substring then throws,
                // which the catch absorbs.
                string newLocalFileName = url.Substring(url.LastIndexOf('/'), url.Length - url.LastIndexOf('/'));
                newLocalFileName = TCSettings.V.ExecutablePath + "\\temp\\" + newLocalFileName;

                if (File.Exists(newLocalFileName))
                {
                    File.Delete(newLocalFileName);
                }
            }
            catch (Exception)
            {
                
            }
        }

        // Method to download an image from URL into our temp folder.
        public static Image GetUrlImage(string url)
        {
            string tempFilePath;
            return GetUrlImage(url, out tempFilePath);
        }

        // Method to download an image from URL into our temp folder.
        public static Image GetUrlImage(string url, out string tempFilePath)
        {
            tempFilePath = null;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            // A URL without '/' makes Substring throw here. That exception is not caught in this
            // method.
            string newLocalFileName = url.Substring(url.LastIndexOf('/'), url.Length - url.LastIndexOf('/'));
            tempFilePath = newLocalFileName;

            FileInfo fi = new FileInfo(newLocalFileName);
            string extension = fi.Extension;

            if (extension.CompareTo(".png") == 0 ||
                extension.CompareTo(".PNG") == 0 ||
                extension.CompareTo(".jpg") == 0 ||
                extension.CompareTo(".JPG") == 0 ||
                extension.CompareTo(".gif") == 0 ||
                extension.CompareTo(".GIF") == 0)
            {
                // Downloads the file
                newLocalFileName = DownloadFile(url, newLocalFileName, false);
                tempFilePath = newLocalFileName;

                // Load the downloaded image.
                if (newLocalFileName != null)
                {
                    // The Bitmap is built from the file path. It may keep the file open until the
                    // image is disposed, which would block DeleteUrlImageResource.
                    return new Bitmap(newLocalFileName.Replace('\\', Path.DirectorySeparatorChar));
                }
            }

            return null;
        }


        // Method to download a file.
        public static string DownloadFile(string url, string fileName, bool downloadEvenExists)
        {
            string basePath = TCSettings.V.ExecutablePath + "\\temp\\";
            string newLocalFileName = basePath + fileName;

            // Check that we dont download an already existing file.
            if (!downloadEvenExists)
            {
                if (System.IO.File.Exists(newLocalFileName))
                {
                    return newLocalFileName;
                }
            }

            System.Net.HttpWebResponse response = null;
            BinaryWriter bw = null;
            try
            {
                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                }

                // The delete runs only when the file does not exist, so the overwrite is done by
                // FileMode.Create below.
                if (!System.IO.File.Exists(newLocalFileName))
                {
                    System.IO.File.Delete(newLocalFileName);
                }

                // Download the file from server, and save it.
                System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                req.Timeout = 30000;
                response = (System.Net.HttpWebResponse) req.GetResponse();
                Stream stream = response.GetResponseStream();

                // To download you can work with binary objects. You can read Stream
                // with the aid of BinaryReader:
                StreamReader sr = new StreamReader(stream);
                BinaryReader br = new BinaryReader(stream);
                // FileMode.Create truncates any existing file. If reading throws partway, the
                // catch closes the writer and deletes the partial file.
                bw = new BinaryWriter(File.Open(newLocalFileName, FileMode.Create));
                byte[] buffer = new byte[4096];
                int read;
                while ((read = br.Read(buffer, 0, buffer.Length)) > 0)
                {
                    bw.Write(buffer, 0, read);
                }
                bw.Close();

                sr.Close();
                // Close both streams
                stream.Close();
                response.Close();

                // Return the local file name.
                return newLocalFileName;
            }
            catch (Exception)
            {
                // No file could be downloaded. A partial file would be taken as cached later.
                if (bw != null)
                {
                    bw.Close();
                    System.IO.File.Delete(newLocalFileName);
                }
                if (response != null)
                {
                    response.Close();
                }
            }
            return null;
        }

        // Method used to percent-encode the non-ASCII bytes of a string.
        public static string ConvertToURLFriendlyName(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            // Convert the string into a byte[]
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(str);

            // First pass - calculate space
            int nonAsciiCount = 0;

            for (int i = 0; i < utf8Bytes.Length; i++)
            {
                if (IsNonAsciiByte(utf8Bytes[i]))
                {
                    nonAsciiCount++;
                }
            }

            // If we do not have any, just return the original string.
            if (nonAsciiCount == 0)
            {
                return str;
            }

            // Second pass - encoding
            byte[] encoded = new byte[utf8Bytes.Length + (nonAsciiCount * 2)];

            int pos = 0;

            for (int i = 0; i < utf8Bytes.Length; i++)
            {
                byte b = utf8Bytes[i];

                if (IsNonAsciiByte(b))
                {
                    encoded[pos++] = (byte) '%';
                    encoded[pos++] = (byte) IntToHex((b >> 4) & 0xf);
                    encoded[pos++] = (byte) IntToHex(b & 0xf);
                }
                else
                {
                    encoded[pos++] = b;
                }
            }

            string encodedString = Encoding.ASCII.GetString(encoded, 0, encoded.Length);

            if (encodedString != null && encodedString.IndexOf(' ') >= 0)
            {
                encodedString = encodedString.Replace(" ", "%20");
            }

            return encodedString;
        }

        static bool IsNonAsciiByte(byte b)
        {
            // 0x7F (DEL) and the control bytes below 0x20 count as non-ASCII as well.
            return (b >= 0x7F || b < 0x20);
        }

        /// <summary>
        /// Expects 0..15. It returns lowercase letters for 10..15.
        /// </summary>
        internal static char IntToHex(int n)
        {
            if (n <= 9)
            {
                return (char) (n + (int) '0');
            }
            else
            {
                return (char) (n - 10 + (int) 'a');
            }
        }

    }
}
