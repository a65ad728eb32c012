/*
 * Builds XNY files byte by byte and checks what Parser reads from them. Each group is read back,
 * stray bytes and frames with a wrong CRC are skipped, failures give null and a log entry, and
 * WriteFile output reads back unchanged. Put writes every two-byte field low byte first. Frame
 * fills in one frame and then stores its CRC, computed while the CRC bytes are still zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataModel;
using DataModel.DataStruct;
using FileParsers;
using Xunit;

namespace Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Only the low 16 bits of value are kept, low byte first.
        /// </summary>
        private static void Put(byte[] bytes, int offset, int value)
        {
            bytes[offset] = (byte)value;
            bytes[offset + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// One frame of two groups of two cells: 38 fixed bytes and 4 cell voltages in mV.
        /// </summary>
        private static byte[] Frame(byte type, int minutes, int seconds, int voltage, int current, int[] cells, bool goodCrc)
        {
            // 38 fixed bytes plus 4 cells at 2 bytes each give 46.
            byte[] frame = new byte[46];
            for (int i = 0; i < 4; i++)
            {
                // The type sets the sign of the current: the 252 frame with 300 reads 30 A, and
                // the 253 frame with 120 reads -12 A.
                frame[i] = type;
            }
            frame[7] = (byte)minutes;
            frame[8] = (byte)seconds;
            frame[9] = 2;
            Put(frame, 10, 2);
            // 485 reads back as 48.5 V.
            Put(frame, 14, voltage);
            Put(frame, 16, current);
            // These two values come back as the lost capacities of group 0 (7) and group 1 (9).
            Put(frame, 28, 7);
            Put(frame, 30, 9);
            for (int j = 0; j < cells.Length; j++)
            {
                // Cells follow the fixed bytes in order, with two cells per group: group 0 takes
                // the first two and group 1 the last two. 2150 mV reads as 2.15 V.
                Put(frame, 38 + 2 * j, cells[j]);
            }
            // A wrong CRC is the correct value plus 1, which makes the reader drop the frame.
            Put(frame, 4, CRC16.GetCrc(frame, frame.Length) + (goodCrc ? 0 : 1));
            return frame;
        }

        /// <summary>
        /// A file of two groups of two cells, 100 Ah at 2 V, with a stray 253 and 0 before its first
        /// frame and a wrong CRC in its third.
        /// </summary>
        public static string TwoGroupFile()
        {
            // A fixed-size header; the fields set below come back as the TestInfo values checked
            // in the first test.
            byte[] head = new byte[256];
            head[0] = 26; head[1] = 3; head[2] = 4; head[3] = 5; head[4] = 6; head[5] = 7;
            head[8] = 252;
            head[9] = 10;
            head[11] = 2;
            Put(head, 12, 100);
            Put(head, 14, 30);
            Put(head, 20, 2);
            Put(head, 22, 2);
            head[28] = 1; head[29] = 2; head[30] = 3;
            string file = Path.Combine(Path.GetTempPath(), "open.xny");
            using (FileStream stream = File.Create(file))
            {
                stream.Write(head, 0, head.Length);
                // The stray bytes begin with a frame-type value, so the reader must not take them
                // for the start of a frame.
                stream.Write(new byte[] { 253, 0 }, 0, 2);
                // The third frame, at 2 minutes, has a wrong CRC, so each group keeps only two
                // readings.
                foreach (byte[] frame in new[] {
                    Frame(252, 0, 10, 485, 300, new[] { 2200, 2100, 2150, 2050 }, true),
                    Frame(253, 1, 0, 490, 120, new[] { 2210, 2110, 2160, 2060 }, true),
                    Frame(252, 2, 0, 480, 300, new[] { 2000, 2000, 2000, 2000 }, false) })
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            return file;
        }

        [Fact]
        public void OpenReadsEachGroupPastStrayBytesAndDropsAFrameWithAWrongCrc()
        {
            List<BatteryTest> tests = Parser.ReadFile(TwoGroupFile());

            Assert.Equal(2, tests.Count);
            BatteryTest second = tests[1];
            // Each time comes from the frame's minute and second bytes: 0:10 and 1:00.
            Assert.Equal(new[] { TimeSpan.FromSeconds(10), TimeSpan.FromMinutes(1) }, second.TimeList);
            TestData first = second.DataList[TimeSpan.FromSeconds(10)];
            TestData charge = second.DataList[TimeSpan.FromMinutes(1)];
            Assert.Equal(48.5, first.Voltage);
            Assert.Equal(30, first.Current);
            Assert.Equal(-12, charge.Current);
            Assert.Equal(9, first.LostCapacity);
            Assert.Equal(7, tests[0].DataList[TimeSpan.FromSeconds(10)].LostCapacity);
            Assert.Equal(new[] { 2.15, 2.05 }, Array.ConvertAll(first.BatteryArray, b => b.Voltage));
            // Group 0 reads the first two cells of the second frame: 2210 and 2110 mV.
            Assert.Equal(new[] { 2.21, 2.11 }, Array.ConvertAll(tests[0].DataList[TimeSpan.FromMinutes(1)].BatteryArray, b => b.Voltage));
            TestInfo info = second.Info;
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), info.StartTime);
            Assert.Equal(new TimeSpan(1, 2, 3), info.TestTime);
            Assert.Equal(DataEnum.TestType.DisCharge, info.Test);
            Assert.Equal(100, info.NominalCapacity);
            Assert.Equal(2, info.VoltageType);
            Assert.Equal(10, info.HourRate);
            Assert.Equal(30, info.TestCurrent);
            Assert.Equal(2, info.BatteryCount);
        }

        [Fact]
        public void OpenGivesNullAndLogsForAMissingFileOrAnUnknownType()
        {
            // A missing file raises an exception inside File_XNY; the exception log entry names
            // that class and ReadFile gives null.
            Assert.Contains("File_XNY", Sample.NewLog("ExceptionLog.txt", () => Assert.Null(Parser.ReadFile(Path.Combine(Path.GetTempPath(), "missing.XNY")))));

            string other = Path.Combine(Path.GetTempPath(), "other.csv");
            File.WriteAllText(other, "1,2,3");
            // An unknown extension is rejected by GetTestFile, which writes the path to the error
            // log.
            Assert.Contains(other, Sample.NewLog("ErrorLog.txt", () => Assert.Null(Parser.ReadFile(other))));
        }

        [Fact]
        public void SaveAsWritesAFileThatOpenReadsBack()
        {
            BatteryTest test = Sample.Test(3, 4);
            // A negative, fractional current must survive the save and the reopen.
            test.DataList[TimeSpan.FromMinutes(2)].Current = -12.5;
            string file = Path.Combine(Path.GetTempPath(), "saved.XNY");

            Assert.True(Parser.WriteFile(file, ref test));
            BatteryTest read = Parser.ReadFile(file)[0];

            Assert.Equal(test.TimeList, read.TimeList);
            foreach (TimeSpan time in test.TimeList)
            {
                TestData expected = test.DataList[time];
                TestData actual = read.DataList[time];
                Assert.Equal(expected.Voltage, actual.Voltage);
                Assert.Equal(expected.Current, actual.Current);
                Assert.Equal(expected.LostCapacity, actual.LostCapacity);
                Assert.Equal(Array.ConvertAll(expected.BatteryArray, b => b.Voltage), Array.ConvertAll(actual.BatteryArray, b => b.Voltage));
            }
            Assert.Equal(test.Info.StartTime, read.Info.StartTime);
            Assert.Equal(test.Info.TestTime, read.Info.TestTime);
            Assert.Equal(test.Info.Test, read.Info.Test);
            Assert.Equal(test.Info.NominalCapacity, read.Info.NominalCapacity);
            Assert.Equal(test.Info.VoltageType, read.Info.VoltageType);
            Assert.Equal(test.Info.HourRate, read.Info.HourRate);
            Assert.Equal(test.Info.TestCurrent, read.Info.TestCurrent);
            Assert.Equal(test.Info.BatteryCount, read.Info.BatteryCount);
        }

        [Fact]
        public void SaveAsKeepsAnUnsetStartTimeUnset()
        {
            BatteryTest test = Sample.Test(1, 1);
            // MinValue marks an unset start time, and it must come back as MinValue after the
            // round trip.
            test.Info.StartTime = DateTime.MinValue;
            string file = Path.Combine(Path.GetTempPath(), "unset.XNY");

            Assert.True(Parser.WriteFile(file, ref test));
            Assert.Equal(DateTime.MinValue, Parser.ReadFile(file)[0].Info.StartTime);
        }
    }
}
