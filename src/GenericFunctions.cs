// GenericFunctions.cs
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

namespace RenraRix
{
    public static class GenericFunctions
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr w, IntPtr l);

        //Convert a multi line message into a formatted string
        public static string ConvertToMultiLines(string strINMessage)
        {
            //Replace each escaped new line
            return strINMessage.Replace("\\n", Environment.NewLine);
        }

        //Equivalent on ToDescription #define
        public static string ToDescription(this System.Enum value)
        {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only the first Description attribute is used. Without one, the enum member's name is
            // returned.
            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        //Remove occurrences of a specific char from a string
        public static void RemovecharsFromString(ref string strIn, byte bToRemove)
        {
            for (int i = 0; i < strIn.Count<char>(); i++)
            {
                // The char is compared with the byte's numeric value.
                if ((strIn[i] == bToRemove))
                {
                    strIn = strIn.Remove(i, 1);
                    // Steps back so the character that moved into the removed position is checked
                    // too.
                    i--;
                }
            }
        }

        //Convert a buffer to a clean string. Only printables are converted
        public static string ConvertBufferToStringAndClean(byte[] bBuffer, int iOffset, int iSize)
        {
            //extract a buffer from offset to offset+usSize            
            byte[] ResultBuffer = new byte[iSize];
            // An offset plus size past the end of bBuffer makes Array.Copy throw.
            Array.Copy(bBuffer, iOffset, ResultBuffer, 0, iSize);
            return ConvertBufferToStringAndClean(ResultBuffer);
        }

        //Convert a buffer to a clean string. Only printables are converted
        public static string ConvertBufferToStringAndClean(byte[] bBuffer)
        {
            string ResultString = String.Empty;
            UInt64 i = 0;

            ResultString = String.Empty;
            for (i = 0; i < Convert.ToUInt64(bBuffer.Count<byte>()); i++)
            {
                //replace specific chars
                byte x = bBuffer[(int)i];
                // A zero byte ends the text even if more bytes follow. Other unprintable bytes
                // become spaces, so {0x41,0x0A,0x42,0x00,0x43} gives "A B".
                if ((x == 0))
                {
                    //terminator
                    break;
                }
                else if (x < 0x20)
                {
                    ResultString += " ";
                }
                else if (x > 0x7E)
                {
                    ResultString += " ";
                }
                else
                    ResultString += (char)bBuffer[(int)i];
            }

            return ResultString;
        }

        //Convert a buffer to a log string...
        public static string ConvertBufferToLogString(byte[] bBuffer, int iOffset, int iSize)
        {
            //extract a buffer from offset to offset+usSize            
            byte[] ResultBuffer = new byte[iSize];
            Array.Copy(bBuffer, iOffset, ResultBuffer, 0, iSize);
            return ConvertBufferToLogString(ResultBuffer);
        }

        //Convert a buffer to a log string...
        public static string ConvertBufferToLogString(byte[] bBuffer)
        {
            int i;
            string ResultString = String.Empty;
            string strTemp = String.Empty;

            //default ?
            ResultString = String.Empty;

            for (i = 0; i < bBuffer.Count<byte>(); i++)
            {
                //replace specific chars
                byte x = bBuffer[i];
                // Printable ASCII is kept as is, '%' becomes "%25" and every other byte becomes
                // '%' plus two hex digits, so 0x0D is written as "%0D".
                if ((x >= 0x20) && (x <= 0x7E))
                {
                    if (x == '%')
                    {
                        strTemp = "%25";
                    }
                    else
                    {
                        strTemp = String.Format("{0}", (char)x);
                    }
                }
                else
                {
                    //if chars is not in range use the real code...swith this
                    strTemp = String.Format("%{0,2:X2}", x);
                }
                ResultString += strTemp;
            }

            return ResultString;
        }

        //Convert a buffer to a log string limited at num chars
        public static string ConvertBufferToLogStringLimit(byte[] bBuffer, int numMaxchars)
        {
            int i;
            string ResultString = String.Empty;
            string strTemp = String.Empty;
            bool bEllipse = false;

            ResultString = String.Empty;

            // The "..." suffix is added whenever the buffer holds at least numMaxchars bytes,
            // including when it holds exactly that many.
            if (bBuffer.Count() < numMaxchars)
            {
                numMaxchars = bBuffer.Count();
            }
            else
            {
                bEllipse = true;
            }

            for (i = 0; i < numMaxchars; i++)
            {
                //replace specific chars
                byte x = bBuffer[i];
                if ((x >= 0x20) && (x <= 0x7E))
                {
                    if (x == '%')
                    {
                        strTemp = "%25";
                    }
                    else
                    {
                        strTemp = String.Format("{0}", (char)x);
                    }
                }
                else
                {
                    //if chars is not in range use the real code...swith this
                    strTemp = String.Format("%{0,2:X2}", x);
                }
                ResultString += strTemp;
            }
            if (bEllipse == true)
            {
                ResultString += "...";
            }

            return ResultString;
        }

        public static string GetCurrentPath()
        {
            // This is the folder of the executable, which can differ from the current working
            // directory.
            return Path.GetDirectoryName(Application.ExecutablePath);
        }

        //Find a string in an array of strings
        //return -1 if not found
        public static int FindString(string[] strArray, string strToFind, bool bCaseSensitive = false)
        {
            for (int i = 0; i < strArray.Length; i++)
            {
                if (bCaseSensitive)
                {
                    if (strToFind == strArray[i])
                    {
                        return i;
                    }
                }
                else
                {
                    // Comparison ignores case by upper-casing both strings with the current
                    // culture's rules.
                    if (strToFind.ToUpper(CultureInfo.CurrentCulture) == strArray[i].ToUpper(CultureInfo.CurrentCulture))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        //returns list of found objects
        public static List<int> FindString(byte[] DataBuffer, int offset, string strToFind)
        {
            byte[] patternToFind = System.Text.Encoding.ASCII.GetBytes(strToFind);
            return FindBytePattern(DataBuffer, offset, patternToFind);
        }

        //returns list of found objects
        public static List<int> FindString(byte[] DataBuffer, string strToFind)
        {
            byte[] patternToFind = System.Text.Encoding.ASCII.GetBytes(strToFind);
            return FindBytePattern(DataBuffer, 0, patternToFind);
        }

        //returns list of found objects
        public static List<int> FindBytePattern(byte[] bytes, int offset, byte[] patternToFind)
        {
            List<int> foundOffsetsList = new List<int>();
            int i = 0;
            byte[] val2compare = new byte[patternToFind.Length];
            int patlen = patternToFind.Length;
            int buflen = bytes.Length;
            byte firstbyte = patternToFind[0];

            // Returned offsets are from the start of the whole buffer, not from offset. An offset
            // at or past the end gives an empty list.
            for (i = offset; i < buflen; i++)
            {
                if (firstbyte == bytes[i])
                {
                    // Any later start position leaves even fewer bytes, so no further match can
                    // fit and the scan stops.
                    if ((buflen - i) < patlen)
                    {
                        break;
                    }
                    // Matches never overlap: after a hit the scan resumes just past the matched
                    // bytes, so "AAA" searched for "AA" yields only offset 0. An empty pattern
                    // throws when patternToFind[0] is read.
                    Array.Copy(bytes, i, val2compare, 0, patlen);
                    if (Enumerable.SequenceEqual(val2compare, patternToFind))
                    {
                        // found the pattern
                        //offset here is 0 for start of buffer
                        foundOffsetsList.Add(i);
                        i += (patlen - 1); //move to offset on next loop+1
                    }
                }
            }

            return foundOffsetsList;
        }

        //Read a dword in little endian
        private static byte[] ReadByteArrayFromStream(System.IO.Stream s)
        {
            byte[] buffer2 = new byte[4];
            // A stream holding fewer than the 4 length bytes, or fewer data bytes than that
            // length, throws.
            if (s.Read(buffer2, 0, buffer2.Length) != buffer2.Length)
            {
                throw (new System.SystemException("Invalid name"));
            }
            // BitConverter uses the machine's byte order, which is little endian on the x86 and
            // x64 Windows machines this runs on.
            int length = BitConverter.ToInt32(buffer2, 0);
            byte[] buffer = new byte[length];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw (new System.SystemException("Invalid length"));
            }
            return buffer;
        }

        //extract multiple int from a string
        public static int[] ExtractIntFromString(string strToParse)
        {
            List<int> ListInt = new List<int>();
            //split
            string[] str = strToParse.Split(new Char[] { ' ' });
            string strTemp;
            foreach (String entry in str)
            {
                strTemp = entry;
                // Consecutive spaces give empty entries, which are skipped, so "12  7" gives {12,
                // 7}. A token that is not a number makes Convert.ToInt32 throw.
                if (!(String.IsNullOrEmpty(strTemp)))
                {
                    ListInt.Add(Convert.ToInt32(strTemp));
                }
            }
            return ListInt.ToArray();
        }

        //Run a process 
        public static int RunProcess(string strCommand, string strArgs, bool showWindow, ref string strOutput)
        {
            // A null strOutput means the caller does not want the output, and it is left null.
            if (strOutput != null)
            {
                strOutput = String.Empty;
            }
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            processStartInfo.CreateNoWindow = false;
            // Shell execute must be off for standard output to be redirected.
            processStartInfo.UseShellExecute = false;
            // Redirected only when it is read below, so that the child never blocks on a full pipe.
            processStartInfo.RedirectStandardOutput = (strOutput != null);

            if (!showWindow)
            {
                //tu hide it
                processStartInfo.CreateNoWindow = true;
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            }

            processStartInfo.FileName = strCommand;
            processStartInfo.Arguments = strArgs;
            using Process p = Process.Start(processStartInfo);

            //* Read the output (or the error)
            if (strOutput != null)
            {
                // Standard output is read to the end before waiting, so a child that fills the
                // pipe buffer is not left blocked while this side waits for it to exit.
                strOutput = p.StandardOutput.ReadToEnd();
            }

            //wait to exit
            p.WaitForExit();

            return p.ExitCode;
        }

        //Run the system's printer properties dialog for a printer
        public static int RunPrinterPropertiesDialog(string strPrinter)
        {
            // The output is read, so that the command cannot block on a full pipe, but not used.
            string strOutput = String.Empty;
            return RunProcess("rundll32", String.Format("printui.dll,PrintUIEntry /p /n \"{0}\"", strPrinter), true, ref strOutput);
        }

    }
}
