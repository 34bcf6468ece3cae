using System;

namespace GamingCenter
{
    /// <summary>
    /// Maps a light-bar level 0 to 9 to the value for the red, green or blue register (EC 0x749,
    /// 0x74A, 0x74B); callers write its low byte. Init picks the table for the project; before
    /// any Init (App's exit hand-back when the page was never built) the default table is used.
    /// </summary>
    public static class RGBLightBarTable
    {
        /// <summary>
        /// Level n gives n * 255 / 9: 0 is dark, 9 is full. The same for all three colours.
        /// </summary>
        private static readonly UInt64[] DefaultTable = { 0, 28, 56, 85, 113, 141, 170, 198, 226, 255 };

        private static UInt64[] m_Table = DefaultTable;

        /// <summary>
        /// No project is known to need other values, so every project gets the default table.
        /// </summary>
        public static void Init(int projectId)
        {
            m_Table = DefaultTable;
        }

        /// <summary>
        /// colour is "Red", "Green" or "Blue"; a level above 9 throws IndexOutOfRangeException.
        /// </summary>
        public static UInt64 GetTable(string colour, uint level)
        {
            return m_Table[level];
        }
    }
}
