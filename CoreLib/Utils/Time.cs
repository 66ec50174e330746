using System;

namespace Utils
{
    /// <summary>
    /// A moment and the five-minute slot it was taken in.
    /// </summary>
    public class Time
    {
        public DateTime Date { get; private set; }
        public int MinuteId { get; private set; }

        public Time(DateTime date, int minuteId)
        {
            Date = date;
            MinuteId = minuteId;
        }

        // Both ends are in: slot 3 covers minutes 10 to 15.
        public static bool isBetween(int value, int from, int to)
        {
            return from <= value && value <= to;
        }

        // The slot id of the current minute: minute 12 gives 3, minute 15 gives 4.
        public static int Get_LastMinuteId(int interval)
        {
            return DateTime.Now.Minute / interval + 1;
        }
    }
}
