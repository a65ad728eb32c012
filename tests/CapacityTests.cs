/*
 * Checks the capacity arithmetic of DataModel. It covers remaining and real capacity measured from
 * a voltage baseline, the hour-rate lookup, how an appended reading snaps to whole minutes and
 * adds to lost capacity, and the per-cell minimum and maximum. The expected values are worked by
 * hand from the sample readings.
 */
using System;
using DataModel;
using Xunit;

namespace Tests
{
    public class CapacityTests
    {
        [Fact]
        public void SurplusAndTotalCapacitySkipTheFirstFiveMinutesAndCountFromTheBaseline()
        {
            BatteryTest test = Sample.Test(1, 3);
            TestData late = new TestData(3);
            late.GetBattery(0).Voltage = 2.2;
            late.GetBattery(1).Voltage = 2.0;
            late.GetBattery(2).Voltage = 1.7;
            foreach (Battery battery in late.BatteryArray)
            {
                battery.LostCapacity = 10;
            }
            // The added reading is at 10 minutes, after the five-minute window, so only this
            // reading gets a capacity.
            test.DataList.Add(TimeSpan.FromMinutes(10), late);

            test.CalculateSurplusCapAndTotalCap();

            // The reading at time zero falls inside the first five minutes, so its real capacity
            // stays 0.
            Assert.Equal(0, test.DataList[TimeSpan.Zero].GetBattery(0).RealCapacity);
            // (2.0 - 1.8) * (100 - 10 * 0.8696) / (2.2 - 1.8) = 45.7 left, 8.7 used at the 10 h rate.
            Assert.Equal(45.7, late.GetBattery(1).RemanentCapacity);
            // Real capacity is the remaining part plus the used part: 45.7 + 8.7 = 54.4.
            // CapacityPercent equals it because the nominal in the formula above is 100.
            Assert.Equal(54.4, late.GetBattery(1).RealCapacity);
            Assert.Equal(54.4, late.GetBattery(1).CapacityPercent);
            // At 1.7 V the cell is below the 1.8 V baseline, so nothing remains and its real
            // capacity is only the 8.7 used.
            Assert.Equal(0, late.GetBattery(2).RemanentCapacity);
            Assert.Equal(8.7, late.GetBattery(2).RealCapacity);
        }

        [Fact]
        public void RemanentCapacityIsZeroWhenTheMaximumIsAtTheBaseline()
        {
            // The maximum and the baseline are both 1.8, so the divisor of the formula above is
            // zero, and the method returns 0 instead of dividing.
            Assert.Equal(0, CapacityParse.GetRemanentCapacity(100, 10, 5, 1.8, 1.8, 2));
        }

        [Fact]
        public void HourRatePicksTheNearerBracketAndClampsAtBothEnds()
        {
            // A current beyond either end of the table clamps to the fastest rate (1) or the
            // slowest rate (20).
            Assert.Equal(1, CapacityParse.GetHourRate(100, 60));
            Assert.Equal(20, CapacityParse.GetHourRate(100, 5));
            Assert.Equal(2, CapacityParse.GetHourRate(1000, 300));
            // 278 is as far from 306 as from 250: the tie goes to the slower rate.
            Assert.Equal(3, CapacityParse.GetHourRate(1000, 278));
            // Between the last two entries the slower rate is 20, not 11.
            Assert.Equal(20, CapacityParse.GetHourRate(1000, 60));
        }

        [Fact]
        public void AppendDropsAPartMinuteAndAccruesOnlyAboveTheBaseline()
        {
            BatteryTest test = Sample.Test(2, 2);
            // This reading at 1:30 is off the minute grid. After the append it is gone and the new
            // reading sits at 2:00, as the TimeList check shows.
            test.DataList.Add(new TimeSpan(0, 1, 30), new TestData(2));
            TestData data = new TestData(2);
            // One minute at 30 A adds 0.5 Ah to the previous 1 Ah, giving 1.5; the sign of the
            // current does not reduce the total.
            data.Current = -30;
            data.GetBattery(0).Voltage = 2.0;
            data.GetBattery(1).Voltage = 1.7;

            test.AppendTestData(data);

            Assert.Equal(new[] { TimeSpan.Zero, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2) }, test.TimeList);
            Assert.Equal(1.5, data.LostCapacity);
            Assert.Equal(1.5, data.GetBattery(0).LostCapacity);
            // The cell at 1.7 V is below the baseline, so it keeps its earlier 1 Ah instead of
            // adding the 0.5.
            Assert.Equal(1, data.GetBattery(1).LostCapacity);
            Assert.Equal(TimeSpan.FromMinutes(2), test.Info.TestTime);

            // Three minutes at 2 A add 0.1 Ah, and the low cell keeps its own total.
            TestData last = null;
            for (int i = 0; i < 3; i++)
            {
                last = new TestData(2);
                last.Current = 2;
                last.GetBattery(0).Voltage = 2.0;
                last.GetBattery(1).Voltage = 1.7;
                test.AppendTestData(last);
            }
            // The tolerance of six digits absorbs the rounding error from adding 2/60 Ah three
            // times.
            Assert.Equal(1.6, last.LostCapacity, 6);
            Assert.Equal(1, last.GetBattery(1).LostCapacity);
        }

        [Fact]
        public void MinAndMaxCoverEveryCell()
        {
            TestData data = Sample.Test(1, 3).DataList[TimeSpan.Zero];
            // Only cell 1 gets a resistance, so it is the maximum and the untouched cells give the
            // minimum of 0.
            data.GetBattery(1).Resistance = 0.5;
            Assert.Equal(2.2, data.GetMaxVoltage());
            Assert.Equal(2.0, data.GetMinVoltage());
            Assert.Equal(0.5, data.GetMaxResistance());
            Assert.Equal(0, data.GetMinResistance());
            // An index past the last cell gives null instead of throwing.
            Assert.Null(data.GetBattery(3));
        }
    }
}
