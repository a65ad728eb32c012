/*
 * Feeds byte streams to the serial parsers without opening a port. Monitor_FBO must rebuild a
 * frame split across receive events and preceded by a stray byte, then spread it over the tests of
 * each group. ReadFile_CT must find its header, report the file length, and write each received
 * block to a file until the length is reached.
 */
using System;
using System.IO;
using System.Linq;
using Communication;
using DataModel;
using Xunit;

namespace Tests
{
    public class SerialTests
    {
        /// <summary>
        /// A monitor frame of two groups of two cells: 4 type bytes, 32 fixed bytes, the cells in mV.
        /// </summary>
        private static byte[] Frame(byte seconds, int voltage, int[] cells)
        {
            // 4 type bytes, 32 fixed bytes and 4 cells at 2 bytes each give 44.
            byte[] frame = new byte[44];
            frame[0] = 0xfc; frame[1] = 0xfd; frame[2] = 0xfc; frame[3] = 0xfc;
            frame[8] = seconds;
            frame[14] = (byte)voltage; frame[15] = (byte)(voltage >> 8);
            // These two values read back as currents of 12.5 A for group 0 and -5 A for group 1.
            frame[18] = 125;
            frame[20] = 50;
            // Offset 28 gives group 0 its lost capacity of 3.
            frame[28] = 3;
            frame[30] = 4;
            for (int j = 0; j < cells.Length; j++)
            {
                frame[36 + 2 * j] = (byte)cells[j];
                frame[37 + 2 * j] = (byte)(cells[j] >> 8);
            }
            return frame;
        }

        /// <summary>
        /// What MonitorSerialPort does on each receive event.
        /// </summary>
        private static void Receive(Monitor_FBO monitor, BatteryTest[] tests, byte[] bytes)
        {
            MemoryStream stream = new MemoryStream(bytes);
            // Keeps reading until the chunk is used up, so one chunk that holds several frames
            // yields each of them.
            while (stream.Position < stream.Length)
            {
                monitor.ReadData(stream);
                // GetTestData is called only once IsEnd reports a whole frame.
                if (monitor.IsEnd())
                {
                    monitor.GetTestData(tests);
                }
            }
        }

        [Fact]
        public void MonitorGivesEachFrameItsOwnReading()
        {
            TestInfo info = new TestInfo();
            info.BatteryCount = 2;
            BatteryTest[] tests = { new BatteryTest(info), new BatteryTest(info) };
            Monitor_FBO monitor = new Monitor_FBO(2, info);
            byte[] first = Frame(10, 485, new[] { 2100, 2200, 2300, 2400 });

            // A stray byte and only the first two type bytes arrive here; the rest comes in the
            // next call, so the monitor must keep its partial frame between calls.
            Receive(monitor, tests, new byte[] { 0x11, first[0], first[1] });
            Receive(monitor, tests, new ArraySegment<byte>(first, 2, first.Length - 2).ToArray());
            Receive(monitor, tests, Frame(20, 480, new[] { 2000, 2050, 2250, 2350 }));

            // Each frame gets its own time from its seconds byte, 10 and then 20.
            Assert.Equal(new[] { TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(20) }, tests[0].TimeList);
            TestData early = tests[0].DataList[TimeSpan.FromSeconds(10)];
            Assert.Equal(48.5, early.Voltage);
            Assert.Equal(12.5, early.Current);
            Assert.Equal(3, early.LostCapacity);
            // 2100 mV reads as 2.1 V for group 0's first cell; group 1 takes cells 3 and 4, so its
            // second cell is 2.4 V.
            Assert.Equal(2.1, early.GetBattery(0).Voltage);
            Assert.Equal(2.0, tests[0].DataList[TimeSpan.FromSeconds(20)].GetBattery(0).Voltage);
            TestData group = tests[1].DataList[TimeSpan.FromSeconds(10)];
            Assert.Equal(-5, group.Current);
            Assert.Equal(2.4, group.GetBattery(1).Voltage);
        }

        [Fact]
        public void ReadFileSavesEachBlockAndEndsAfterTheLast()
        {
            string file = Path.Combine(Path.GetTempPath(), "device.XNY");
            byte[] block = new byte[0x8000];
            new Random(1).NextBytes(block);
            using (ReadFile_CT reader = new ReadFile_CT(file))
            {
                // FindHeader must find the header in this stream. The command and the length it
                // yields are checked next.
                Assert.True(reader.FindHeader(new MemoryStream(new byte[] { 0xaa, 0x01, 0xaa, 0xaa, 0x01, 0xaa })));
                Assert.Equal(new byte[] { 0xaa, 0xaa, 0x01, 0xaa }, reader.GetCommand());
                Assert.Equal(0x8000, reader.GetFileLength());

                // With a length of 0x8000, a 0x7000-byte block leaves the read unfinished, and the
                // last 0x1000 bytes end it.
                reader.ReadFileData(new MemoryStream(block, 0, 0x7000));
                Assert.False(reader.IsEnd());
                Assert.Equal(0x7000, reader.GetReadCount());
                reader.ReadFileData(new MemoryStream(block, 0x7000, 0x1000));
                Assert.True(reader.IsEnd());
            }
            // Read after the using block ends, so the reader has closed the file; it must hold the
            // blocks in order.
            Assert.Equal(block, File.ReadAllBytes(file));
        }

        [Fact]
        public void ReadFileLogsAPortThatDoesNotOpen()
        {
            ReadFileSerialPort port = new ReadFileSerialPort(null, null);
            port.SaveFile(Path.Combine(Path.GetTempPath(), "unread.XNY"));
            // A port that fails to open writes the exception's stack trace to the error log
            // instead of throwing.
            Assert.Contains("at System.IO.Ports.SerialPort.Open", Sample.NewLog("ErrorLog.txt", () => port.StartRead("/dev/no-such-port", ReadFileSerialPort.DeviceType.CT)));
        }
    }
}
