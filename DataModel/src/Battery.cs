/*
 * Holds one cell's readings and its derived capacities within a sample; each rounding setter
 * rounds on store, so later reads only ever see the rounded value, while Conductivity and
 * LostCapacity keep what they are given.
 */
using System;

namespace DataModel
{
    public class Battery
    {
        private double mVoltage;
        private double mResistance;
        private double mTemperature;
        private double mRemanentCapacity;
        private double mRealCapacity;
        private double mCapacityPercent;

        public double Voltage
        {
            get { return mVoltage; }
            set { mVoltage = Math.Round(value, 3); }//保留三位小数
        }
        public double Resistance
        {
            get { return mResistance; }
            set { mResistance = Math.Round(value, 3); }//保留三位小数
        }
        public double Temperature
        {
            get { return mTemperature; }
            set { mTemperature = Math.Round(value, 3); }//保留三位小数
        }

        public double Conductivity
        {
            get;
            set;
        }
        public double LostCapacity
        {
            get;
            set;
        }
        /// <summary>
        /// Math.Round here uses its default round-half-to-even mode, so 60.25 is stored as 60.2.
        /// The real capacity is then computed from this already rounded value.
        /// </summary>
        public double RemanentCapacity
        {
            get { return mRemanentCapacity; }
            set { mRemanentCapacity = Math.Round(value, 1); }
        }
        public double RealCapacity
        {
            get { return mRealCapacity; }
            set { mRealCapacity = Math.Round(value, 1); }
        }
        public double CapacityPercent
        {
            get { return mCapacityPercent; }
            set { mCapacityPercent = Math.Round(value, 1); }
        }
    }
}
