using System;
using System.IO;
using System.Windows.Forms;
using DataModel;

namespace Tests
{
    /// <summary>
    /// Builds small tests of readings for the test cases.
    /// </summary>
    static class Sample
    {
        /// <summary>
        /// One reading per minute from minute 0; cell j of reading i is 2.2 - 0.05 * i - 0.1 * j V,
        /// the current 30 A discharging and the lost capacity i Ah, for the bank and each cell.
        /// </summary>
        public static BatteryTest Test(int readings, int cells)
        {
            TestInfo info = new TestInfo();
            info.BatteryCount = cells;
            info.NominalCapacity = 100;
            info.VoltageType = 2;
            info.HourRate = 10;
            info.TestCurrent = 30;
            info.Test = DataEnum.TestType.DisCharge;
            info.StartTime = new DateTime(2026, 3, 4, 5, 6, 7);
            info.Branch = "North";
            BatteryTest test = new BatteryTest(info);
            for (int i = 0; i < readings; i++)
            {
                TestData data = new TestData(cells);
                data.Voltage = 48.5 - i;
                data.Current = 30;
                data.LostCapacity = i;
                for (int j = 0; j < cells; j++)
                {
                    data.GetBattery(j).Voltage = 2.2 - 0.05 * i - 0.1 * j;
                    data.GetBattery(j).LostCapacity = i;
                }
                test.DataList.Add(TimeSpan.FromMinutes(i), data);
                info.TestTime = TimeSpan.FromMinutes(i);
            }
            return test;
        }

        /// <summary>
        /// What an action writes to a log file under the program's Log folder.
        /// </summary>
        public static string NewLog(string name, Action action)
        {
            int length = Log(name).Length;
            action();
            return Log(name).Substring(length);
        }

        /// <summary>
        /// The text of a log file under the program's Log folder; the logger keeps it open.
        /// </summary>
        private static string Log(string name)
        {
            string file = Path.Combine(Application.StartupPath, "Log", name);
            if (!File.Exists(file))
            {
                return "";
            }
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
