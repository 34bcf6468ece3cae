using System;

namespace GamingCenter
{
    /// <summary>
    /// Starts the intro tour window and remembers it while it is open, so the settings window's
    /// "View" link shows the open tour again instead of starting a second one.
    /// </summary>
    public static class GMCallOOBE
    {
        /// <summary>
        /// True from RunOOBE until the tour window has closed.
        /// </summary>
        public static bool g_OOBEWndFlag = false;
        /// <summary>
        /// The open tour window; null once it has closed.
        /// </summary>
        public static OOBEWindow cOOBEWnd;

        /// <summary>
        /// showDialog true blocks the caller until the tour closes. The settings window passes
        /// false, because it closes itself right after this call.
        /// </summary>
        public static void RunOOBE(bool showDialog)
        {
            Utility.Log("[GMCallOOBE] RunOOBE");
            cOOBEWnd = new OOBEWindow();
            cOOBEWnd.Closed += OOBEWnd_Closed;
            g_OOBEWndFlag = true;
            if (showDialog)
            {
                cOOBEWnd.ShowDialog();
            }
            else
            {
                cOOBEWnd.Show();
            }
        }

        private static void OOBEWnd_Closed(object sender, EventArgs e)
        {
            g_OOBEWndFlag = false;
            cOOBEWnd = null;
        }
    }
}
