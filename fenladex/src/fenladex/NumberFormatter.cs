using System.Globalization;

namespace fenladex
{
    /// <summary>
    /// Time labels, the same in every culture.
    /// </summary>
    public static class NumberFormatter
    {
        /// <summary> Minutes and two-digit seconds: 75 gives "1:15". </summary>
        public static string FormatTime(int seconds)
        {
            return (seconds / 60) + ":" + (seconds % 60).ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary> Seconds and the tenth reached so far: 7.38 gives "7.3". </summary>
        public static string FormatTimeTens(float seconds)
        {
            // Through decimal, so that a float such as 0.7 is not truncated to 0.6.
            return (decimal.Truncate((decimal)seconds * 10) / 10).ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
