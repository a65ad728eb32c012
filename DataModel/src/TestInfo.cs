/*
 * Plain settable description of a test: bank identity, ratings, timing, limits and contact text,
 * with no validation. Unset strings are null, dates are DateTime.MinValue and enums are Undefine.
 */
using System;

namespace DataModel
{
    public class TestInfo
    {
        public string BatteryStorageName
        {
            get;
            set;
        }

        public string Branch
        {
            get;
            set;
        }

        public string Brand
        {
            get;
            set;
        }

        public DateTime ProductionDate
        {
            get;
            set;
        }

        public DateTime InputUsedDate
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the factor from the capacity table; a rate missing from the table converts lost
        /// capacity with a factor of 1.
        /// </summary>
        public int HourRate
        {
            get;
            set;
        }

        public int BatteryCount
        {
            get;
            set;
        }

        /// <summary>
        /// Offset of the newest sample from the start, overwritten on every append.
        /// </summary>
        public TimeSpan TestTime
        {
            get;
            set;
        }

        public DateTime StartTime
        {
            get;
            set;
        }

        public DateTime StopTime
        {
            get;
            set;
        }

        public double TestCurrent
        {
            get;
            set;
        }

        /// <summary>
        /// Divisor of the capacity percentage and base of the remaining capacity, so 0 gives
        /// infinity or NaN.
        /// </summary>
        public int NominalCapacity     //标称容量
        {
            get;
            set;
        }

        /// <summary>
        /// Reference cell voltage. 90% of it is both the floor of the remaining-capacity scale and
        /// the point at or below which a cell stops accruing lost capacity; for example, 2 gives
        /// 1.8 V.
        /// </summary>
        public int VoltageType
        {
            get; 
            set;
        }

        public DataEnum.DeviceType Device
        {
            get;
            set;
        }

        public DataEnum.StopType Stop
        {
            get;
            set;
        }

        public DataEnum.TestType Test
        {
            get;
            set;
        }

        public string Manager
        {
            get;
            set;
        }

        public string Phone
        {
            get;
            set;
        }

        public string Remark
        {
            get;
            set;
        }

        public double StorageVoltageLowLimit
        {
            get;
            set;
        }

        public double BatteryVoltageLowLimit
        {
            get;
            set;
        }

        public int BatteryVoltageLowCount
        {
            get;
            set;
        }

        public double TestCapacity             //测试容量
        {
            get;
            set;
        }
    }
}
