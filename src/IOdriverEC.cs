/*
 * Passes byte reads and writes of embedded-controller RAM to ECIO.dll, addressing each byte by a
 * page and an offset within that page. Read and Write take the page and offset separately. READ
 * and WRITE take one 16-bit address and split it into page and offset before making the same
 * native call. Driver load, driver unload and the 16-bit-address calls each open the shared mutex
 * for just their one native call.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace GamingCenter
{

    /// <summary>
    /// Reads and writes embedded-controller RAM through ECIO.dll, always on port 0x68. LoadDrv,
    /// UnloadDrv, READ and WRITE serialize on the named mutex "GamingCenter", waiting at most 2 s
    /// for it and releasing it only when the wait took it. Read and Write take no lock.
    /// </summary>
    public class IOdriverEC
    {
        [System.Runtime.InteropServices.DllImport("ECIO.dll", EntryPoint = "LoadDriver", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void LoadDriver();

        [System.Runtime.InteropServices.DllImport("ECIO.dll", EntryPoint = "UnloadDriver", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void UnloadDriver();

        [System.Runtime.InteropServices.DllImport("ECIO.dll", EntryPoint = "OemSetECRAMPage", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OemSetECRAMPage(Byte PORT, Byte Page, Byte Address, Byte Data);

        [System.Runtime.InteropServices.DllImport("ECIO.dll", EntryPoint = "OemGetECRAMPage", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern void OemGetECRAMPage(Byte PORT, Byte Page, Byte Address, ref Byte Data);

        public void LoadDrv()
        {
            // The named mutex is system-wide, so any process that opens the same name shares it.
            // false means creating it does not take ownership, and disposing closes only this
            // handle.
            using (Mutex FileMutex = new Mutex(false, "GamingCenter"))
            {
                // Waits at most 2 s. The driver call runs even when the wait times out.
                bool owned = FileMutex.WaitOne(2000);
                LoadDriver();
                // ReleaseMutex throws when the calling thread does not own the mutex, so the
                // release must be skipped after a timed-out wait.
                if (owned)
                    FileMutex.ReleaseMutex();
            }
        }

        public void UnloadDrv()
        {
            using (Mutex FileMutex = new Mutex(false, "GamingCenter"))
            {
                bool owned = FileMutex.WaitOne(2000);
                UnloadDriver();
                if (owned)
                    FileMutex.ReleaseMutex();
            }
        }

        public void Read(Byte Page, Byte Address, ref Byte Data)
        {
            OemGetECRAMPage(0x68, Page, Address, ref Data);
        }

        public void READ(ushort Addr, ref Byte Data)
        {
            using (Mutex FileMutex = new Mutex(false, "GamingCenter"))
            {
                bool owned = FileMutex.WaitOne(2000);

                // On a little-endian machine index 0 holds the low byte and index 1 the high byte,
                // so Addr 0x0512 reads page 0x05, offset 0x12.
                byte[] AddrArray = BitConverter.GetBytes(Addr);
                OemGetECRAMPage(0x68, AddrArray[1], AddrArray[0], ref Data);

                if (owned)
                    FileMutex.ReleaseMutex();
            }
        }

        public int Write(Byte Page, Byte Address, Byte Data)
        {
            // Returns the native status unchanged; its meaning is set by ECIO.dll.
            return OemSetECRAMPage(0x68, Page, Address, Data);
        }

        public int WRITE(ushort Addr, byte Data)
        {
            int result;
            using (Mutex FileMutex = new Mutex(false, "GamingCenter"))
            {
                bool owned = FileMutex.WaitOne(2000);

                byte[] AddrArray = BitConverter.GetBytes(Addr);
                result = OemSetECRAMPage(0x68, AddrArray[1], AddrArray[0], Data);

                if (owned)
                    FileMutex.ReleaseMutex();
            }

            return result;
        }
    }
}
