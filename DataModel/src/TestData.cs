/*
 * Holds one timed sample of a battery bank: bank-level voltage, current, resistance, temperature
 * and capacities, plus a fixed list of per-cell Battery readings created up front. Cells are
 * reached by index or as an array, and the min and max helpers scan them for voltage and
 * resistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataModel
{
    public class TestData
    {
        /// <summary>
        /// Bank values round to one decimal, unlike the three decimals kept per cell. The lost
        /// capacity is kept unrounded, because appended readings add small amounts to it.
        /// </summary>
        private double mVoltage;
        private double mCurrent;
        private double mResistance;
        private double mTemperature;
        private double mLostCapacity;
        private double mRemanentCapacity;

        public double Voltage
        {
            get { return mVoltage; }
            set { mVoltage = Math.Round(value, 1); }
        }
        public double Current
        {
            get { return mCurrent; }
            // The rounded current is what the lost-capacity accumulation multiplies by elapsed
            // time, so 30.04 A counts as 30.0 A.
            set { mCurrent = Math.Round(value, 1); }
        }
        public double Resistance
        {
            get { return mResistance; }
            set { mResistance = Math.Round(value, 1); }
        }
        public double Temperature
        {
            get { return mTemperature; }
            set { mTemperature = Math.Round(value, 1); }
        }

        //——————损失容量——————//
        public double LostCapacity
        {
            get { return mLostCapacity; }
            set { mLostCapacity = value; }
        }

        // ———— 剩余容量 ————//
        public double RemanentCapacity
        {
            get { return mRemanentCapacity; }
            set { mRemanentCapacity = Math.Round(value, 1); }
        }

        public int BatteryCount
        {
            get { return mBatteryList.Count; }
        }

        public Battery[] BatteryArray
        {
            get
            {
                // Each call builds a new array, but its elements are the stored Battery objects,
                // so changes made through it stick.
                return mBatteryList.ToArray();
            }
        }

        /// <summary>
        /// Initialized before the constructor body runs, even though it is declared after the
        /// properties that read it.
        /// </summary>
        private List<Battery> mBatteryList = new List<Battery>();

        public TestData(int batteryCount)
        {
            // A zero or negative count leaves the list empty, after which the min and max helpers
            // throw.
            for (int i = 0; i < batteryCount; i++)
            {
                mBatteryList.Add(new Battery());
            }
        }

        public Battery GetBattery(int index)
        {
            // Out-of-range indexes return null instead of throwing, so callers must check the
            // result.
            if (index < 0 || index >= mBatteryList.Count)
            {
                return null;
            }
            return mBatteryList[index];
        }

        public double GetMaxVoltage()
        {
            // Starts from the first cell, so a sample with no cells throws here; the same holds
            // for the other three scans.
            double max = mBatteryList[0].Voltage;
            foreach (var battery in mBatteryList)
            {
                if (max < battery.Voltage)
                    max = battery.Voltage;
            }
            return max;
        }

        public double GetMaxResistance()
        {
            double max = mBatteryList[0].Resistance;
            foreach (var battery in mBatteryList)
            {
                if (max < battery.Resistance)
                    max = battery.Resistance;
            }
            return max;
        }

        public double GetMinVoltage()
        {
            double min = mBatteryList[0].Voltage;
            foreach (var battery in mBatteryList)
            {
                if (min > battery.Voltage)
                    min = battery.Voltage;
            }
            return min;
        }

        public double GetMinResistance()
        {
            double min = mBatteryList[0].Resistance;
            foreach (var battery in mBatteryList)
            {
                if (min > battery.Resistance)
                    min = battery.Resistance;
            }
            return min;
        }
    }
}
