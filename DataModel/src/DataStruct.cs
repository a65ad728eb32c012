/*
 * Defines byte-packed time and date structures and a CRC-16 over a byte buffer. With sequential
 * layout and Pack = 1 no padding is added, so WH_TestTime takes 3 bytes and WH_DateTime 6. Each
 * struct converts to and from its .NET type, and an unset date is DateTime.MinValue on the .NET
 * side and all zero in the struct.
 */
using System;
using System.Runtime.InteropServices;

namespace DataModel.DataStruct
{
    /// <summary>
    /// 试验时间，时、分、秒各1字节
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WH_TestTime
    {
        public Byte Hour;
        public Byte Minute;
        public Byte Second;

        public WH_TestTime(TimeSpan time)
        {
            // TotalHours keeps durations over a day whole. For example, 1 day 2:03:04 gives Hour
            // 26, Minute 3, Second 4, and the fractional hours are dropped by the cast.
            Hour = (Byte)time.TotalHours;
            Minute = (Byte)time.Minutes;
            Second = (Byte)time.Seconds;
        }

        public TimeSpan GetTimeSpan()
        {
            // Hours over 23 roll into days, so Hour 26, Minute 3, Second 4 rebuilds 1.02:03:04.
            return new TimeSpan(Hour, Minute, Second);
        }
    }

    /// <summary>
    /// 日期时间，年(减2000)、月、日、时、分、秒各1字节
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WH_DateTime
    {
        public Byte Year;
        public Byte Month;
        public Byte Day;
        public Byte Hour;
        public Byte Minute;
        public Byte Second;

        /// <summary>
        /// A date before 2000 (such as DateTime.MinValue, never set) is stored as all zero.
        /// </summary>
        public WH_DateTime(DateTime time)
        {
            // A struct constructor must assign every field before it returns, so zeroing first
            // lets the pre-2000 path return early with all fields zero.
            this = new WH_DateTime();
            if (time.Year < 2000)
                return;
            // Year 2000 + n is stored as n.
            Year = (Byte)(time.Year - 2000);
            Month = (Byte)time.Month;
            Day = (Byte)time.Day;
            Hour = (Byte)time.Hour;
            Minute = (Byte)time.Minute;
            Second = (Byte)time.Second;
        }

        /// <summary>
        /// An impossible date (all zero) gives DateTime.MinValue.
        /// </summary>
        public DateTime GetDateTime()
        {
            try
            {
                // Any out-of-range field, such as Month 0 or Hour 24, throws and is caught below.
                return new DateTime(2000 + Year, Month, Day, Hour, Minute, Second);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }
    }

    /// <summary>
    /// CRC-16/MODBUS：初值0xFFFF，反转多项式0xA001
    /// </summary>
    public class CRC16
    {
        public static UInt16 GetCrc(byte[] data, int length)
        {
            // Only the first length bytes of data are read. A length of 0 returns 0xFFFF
            // unchanged.
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    // Each bit shifts the CRC right and XORs in 0xA001 when the bit shifted out
                    // was 1.
                    crc = (crc & 1) != 0 ? (UInt16)((crc >> 1) ^ 0xA001) : (UInt16)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
