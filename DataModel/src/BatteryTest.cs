/*
 * Keeps a test's samples keyed by time offset from the start and derives capacities from them.
 * Each append lands one minute after the latest whole-minute entry and carries the bank's lost
 * capacity forward. The capacity pass then fills each cell's remaining, real and percentage
 * capacity from the test info.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataModel
{
    public class BatteryTest
    {
        private TestInfo mInfo;
        private Dictionary<TimeSpan, TestData> mDataList = new Dictionary<TimeSpan, TestData>();

        public TestInfo Info
        {
            get { return mInfo; }
        }

        public TimeSpan[] TimeList
        {
            get {return mDataList.Keys.ToArray();}
        }

        public Dictionary<TimeSpan,TestData> DataList
        {
            get { return mDataList; }
        }

        public BatteryTest()
        {
            mInfo = new TestInfo();
        }

        public BatteryTest(TestInfo info)
        {
            mInfo = info;
        }

        /// <summary>
        /// Samples under five minutes are skipped and keep their cell values. Each cell is scaled
        /// against the highest cell voltage of its own sample. BatteryArray hands back the stored
        /// Battery objects, so these writes persist.
        /// </summary>
        public void CalculateSurplusCapAndTotalCap()
        {
            if (mDataList.Count == 0)
                return;
            foreach (TimeSpan time in TimeList)
            {
                if(time.TotalMinutes < 5)
                    continue;
                var data = mDataList[time];
                foreach (Battery battery in data.BatteryArray)
                {
                    battery.RemanentCapacity = CapacityParse.GetRemanentCapacity(
                        Info.NominalCapacity, Info.HourRate, battery.LostCapacity, data.GetMaxVoltage(), battery.Voltage, Info.VoltageType);
                    battery.RealCapacity = CapacityParse.GetRealCapacity(Info.HourRate, battery.LostCapacity, battery.RemanentCapacity);
                    battery.CapacityPercent = CapacityParse.GetCapacityPercentage(Info.NominalCapacity, battery.RealCapacity);
                }
            }
        }

        public void AppendTestData(TestData data)
        {
            // Last throws on an empty dictionary, so an entry must already exist, for example one
            // added through the dictionary DataList returns. Seconds is only the seconds
            // component: with keys 0:00, 1:00 and 1:30, the 1:30 entry is dropped and the new one
            // lands at 2:00.
            TimeSpan time = mDataList.Keys.Last();
            if (time.Seconds != 0)
            {
                mDataList.Remove(time);
                time = mDataList.Keys.Last();
            }
            AppendTestData(time + TimeSpan.FromMinutes(1), data);
        }

        private void AppendTestData(TimeSpan time,TestData data)
        {
            TimeSpan last = mDataList.Keys.Last();
            TestData lastData = mDataList[last];

            // Example: -30 A over one minute adds 30 × 1/60 = 0.5 Ah to the previous bank total.
            data.LostCapacity = Math.Abs(data.Current) * (time - last).TotalHours + lastData.LostCapacity;

            double flag = Info.VoltageType * 0.9;

            for (int i = 0; i < data.BatteryCount; i++)
            {
                // The previous sample needs at least this many cells, since GetBattery returns
                // null past its end.
                Battery battery = data.GetBattery(i);
                // Cells at or below 90% of VoltageType stop accruing and keep their own previous total.
                if (battery.Voltage > flag)
                {
                    battery.LostCapacity = data.LostCapacity;
                }
                else
                {
                    battery.LostCapacity = lastData.GetBattery(i).LostCapacity;
                }
            }
            mDataList.Add(time, data);
            Info.TestTime = time;
        }
    }
}
