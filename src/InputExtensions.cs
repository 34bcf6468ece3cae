using System;

namespace GamingCenter
{
    public static class InputExtensions
    {
        /// <summary>
        /// Returns value clamped to min..max.
        /// </summary>
        public static T LimitToRange<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }
}
