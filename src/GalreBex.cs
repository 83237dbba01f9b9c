using System;

namespace GalreBex
{
    /// <summary>
    /// Array helpers used by SWMM5INP.
    /// </summary>
    public static class Math1D
    {
        /// <summary>
        /// Number of true entries.
        /// </summary>
        public static int Sum(bool[] values)
        {
            int n = 0;
            foreach (bool v in values)
                if (v) n++;
            return n;
        }

        /// <summary>
        /// A new array of the elements first..last, both inclusive; empty when last &lt; first.
        /// </summary>
        public static T[] Copy<T>(T[] values, int first, int last)
        {
            T[] copy = new T[Math.Max(0, last - first + 1)];
            Array.Copy(values, first, copy, 0, copy.Length);
            return copy;
        }

        /// <summary>
        /// An array of n copies of value.
        /// </summary>
        public static T[] Uniform<T>(int n, T value)
        {
            T[] values = new T[n];
            for (int i = 0; i < n; i++)
                values[i] = value;
            return values;
        }
    }

    public static class Math0D
    {
        /// <summary>
        /// Distance between the points (x1, y1) and (x2, y2).
        /// </summary>
        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }
    }
}
