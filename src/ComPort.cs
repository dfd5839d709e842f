using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RenraRix
{
    /// <summary>
    /// Every operation is a no-op until a subclass overrides it.
    /// </summary>
    public class ComPort
    {
        public virtual void Open(string strPrinterName)
        {
        }

        public virtual void Close()
        {
        }

        public virtual int Write(byte[] bBuffer)
        {
            return 0;
        }

        public virtual byte[] Read()
        {
            // Callers get null, not an empty array, unless a subclass overrides this.
            return null;
        }

        public virtual void CleanRX()
        {
        }

        public virtual void CleanTX()
        {
        }

        #region timed read and write
        /// <summary>
        /// Milliseconds to wait for the first reply byte, then for each further chunk of the reply.
        /// </summary>
        protected const int FIRST_BYTE_TIMEOUT = 500;
        protected const int NEXT_BYTE_TIMEOUT = 50;

        private const short POLLIN = 1;
        private const int EINTR = 4;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

        /// <summary>
        /// Returns the bytes that arrive on fsRead within FIRST_BYTE_TIMEOUT and those that follow
        /// within NEXT_BYTE_TIMEOUT, an empty array when none arrive. Only the wait times out: no
        /// read is started before data is there, so a late reply stays for the next call.
        /// fsRead must be unbuffered (buffer size 1), so that every byte read is returned.
        /// </summary>
        protected static byte[] ReadTimed(FileStream fsRead)
        {
            List<byte> lReply = new List<byte>();
            byte[] bChunk = new byte[256];
            PollFd[] pollFd = new PollFd[1];
            int iTimeout = FIRST_BYTE_TIMEOUT;
            int iReady;

            pollFd[0].fd = fsRead.SafeFileHandle.DangerousGetHandle().ToInt32();
            pollFd[0].events = POLLIN;

            while (true)
            {
                // A signal (the runtime uses some) interrupts the wait; it is restarted.
                do
                {
                    iReady = poll(pollFd, 1, iTimeout);
                } while (iReady < 0 && Marshal.GetLastWin32Error() == EINTR);

                if (iReady <= 0 || (pollFd[0].revents & POLLIN) == 0)
                    break;

                int iCount = fsRead.Read(bChunk, 0, bChunk.Length);
                if (iCount <= 0)
                    break;

                for (int i = 0; i < iCount; i++)
                    lReply.Add(bChunk[i]);

                iTimeout = NEXT_BYTE_TIMEOUT;
            }

            byte[] bReply = lReply.ToArray();
            Log.Write(Log.MFNAMECLASS(), 5, Log.MSG_HEXDATA, bReply);

            return bReply;
        }

        /// <summary>
        /// Writes the whole buffer to fsWrite and flushes it; returns the bytes written.
        /// </summary>
        protected static int WriteFlushed(FileStream fsWrite, byte[] bBuffer)
        {
            Log.Write(Log.MFNAMECLASS(), 5, Log.MSG_HEXDATA, bBuffer);
            fsWrite.Write(bBuffer, 0, bBuffer.Length);
            fsWrite.Flush();

            return bBuffer.Length;
        }
        #endregion
    }
}
