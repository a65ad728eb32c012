/*
 * Reads, decodes and writes battery test files made of a 256-byte header followed by a run of
 * fixed-length data frames. ReadFile marshals the header into mXNYInfo, then scans the rest of the
 * file for frames that start with four bytes of 252 or 253, and keeps only those whose CRC matches
 * in mDataList. ParseFile must run after ReadFile: it turns the header and the kept frames into
 * one BatteryTest per group, each keyed by frame time. WriteFile does the reverse for a single
 * group, replacing mXNYInfo and framing each sample with the same CRC scheme so ReadFile can load
 * it back. mDataList is never cleared, so frames from repeated ReadFile calls accumulate.
 */
using DataModel;
using DataModel.DataStruct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Tracker;

namespace FileParsers
{
    /// <summary>
    /// 新威XNY文件
    /// </summary>
    class File_XNY:ITestFile
    {
        public const string Extension = ".XNY";

        /// <summary>
        /// 标准文件头长度
        /// </summary>
        private const int FileHeadLength = 256;

        /// <summary>
        /// 基本信息
        /// </summary>
        private XNY_Info mXNYInfo;

        /// <summary>
        /// Byte-packed header read by ReadFile and written by WriteFile; field order and the
        /// four-element array sizes fix the on-disk offsets, so reordering fields changes the file
        /// format.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct XNY_Info
        {
            public WH_DateTime TestStartTime;//测试开始时间，6字节
            public Byte Device;//通道编号，1字节
            public Byte DataVersion;//数据库格式版本，1字节
            /// <summary>
            /// GetTestInfo maps 252 to discharge and 253 to charge; WriteFile leaves 0 for any
            /// other test type.
            /// </summary>
            public Byte DataType;//测试类型 252 恒流 253
            public Byte HourRate;//恒流率室温下的小时率
            public Byte SaveInterval;//保存数据的步骤间隔
            /// <summary>
            /// ParseFile compares cell voltages with 0.9 times this value to decide whether a cell
            /// takes the group capacity.
            /// </summary>
            public Byte MonomerVol;//单体电压等级，0便是单体电压的额定值
            public UInt16 STDCap;//额定容量0.1AH
            public UInt16 TestCur;//测试电流
            public UInt16 MVLLimit;//单体电压异常上限mv
            public UInt16 SumVLLimit;//总压异常上限mv
            /// <summary>
            /// Together with BattGroup and TemperatureCount this sets the frame length ReadFile
            /// expects.
            /// </summary>
            public UInt16 BattSum;//单体数量
            public UInt16 BattGroup;//组数量
            public UInt16 MVLLimitCount;//电压数量
            /// <summary>
            /// WriteFile leaves this at zero, so its frames carry no temperature words.
            /// </summary>
            public UInt16 TemperatureCount;//温度数量
            public WH_TestTime TestTimeLong;//试验总时长
            public Byte StopType;//停止类型，0表示正常停止，1表示电压结束，2表示压差结束，3表示电流结束时间结束，4表示设备急停信号，5表示设备RTC误差过大停止
            public Byte BlockSum;//保留字节
            public Byte StandBy;//保留字节
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SMaxIndex;//最高电压搜的单体串联号
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SMinIndex;//最低电压的单体串联号
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SMaxVol;//单体最高电压
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SMinVol;//单体最低电压mv
            public UInt16 TestCap;//能量 WH
        }

        /// <summary>
        /// Frame layout; with Pack = 1 the CRC sits at bytes 4 and 5, right after the four marker
        /// bytes. Only the first lSize bytes of a frame exist in the file, and the rest of
        /// SingleData comes from a buffer that is otherwise zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct XNY_Data
        {
            /// <summary>
            /// 组别
            /// 恒流放电252 恒流充电253 停止254 结束255
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public Byte[] Type;
            /// <summary>
            /// 校验
            /// </summary>
            public UInt16 mCRC16;
            /// <summary>
            /// 试验时间  秒秒毫毫
            /// </summary>
            public WH_TestTime mTestTime;
            /// <summary>
            /// 组数
            /// </summary>
            public Byte mBattGroup;
            /// <summary>
            /// 单体数
            /// </summary>
            public UInt16 mBattSum;
            /// <summary>
            /// 在线电压
            /// </summary>
            public UInt16 OnlineVol;
            /// <summary>
            /// 总压
            /// </summary>
            public UInt16 SumVoltage;
            /// <summary>
            /// 总流
            /// </summary>
            public UInt16 SumCurrent;
            /// <summary>
            /// 分流
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SubCurrent;
            /// <summary>
            /// 总容量0.1AH
            /// </summary>
            public UInt16 AllCap;
            /// <summary>
            /// 分容
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SubCap;
            /// <summary>
            /// 温度数量
            /// </summary>
            public UInt16 TemperatureCount;
            /// <summary>
            /// 数据
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 254)]
            public UInt16[] SingleData;
        }

        /// <summary>
        /// 数据信息
        /// </summary>
        private List<XNY_Data> mDataList = new List<XNY_Data>();

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool ReadFile(string file)
        {
            try
            {
                FileStream fileStream = new FileStream(file, FileMode.Open, System.IO.FileAccess.Read);
                // The end offset is the file length, used to count how many bytes remain for
                // frames.
                int lLength = (int)fileStream.Seek(0, SeekOrigin.End);

                #region 设备信息
                int size = Marshal.SizeOf(mXNYInfo);
                byte[] bytes = new byte[size];
                fileStream.Seek(0, SeekOrigin.Begin);
                fileStream.Read(bytes, 0, size);
                // The header is unmarshalled from the first size bytes of the file through a
                // temporary unmanaged buffer that is freed right after.
                IntPtr structPtr = Marshal.AllocHGlobal(size);
                Marshal.Copy(bytes, 0, structPtr, size);
                mXNYInfo = (XNY_Info)Marshal.PtrToStructure(structPtr, typeof(XNY_Info));
                Marshal.FreeHGlobal(structPtr);
                #endregion

                #region 数据信息
                // Frame length on disk: 38 fixed bytes, then one 16-bit word per cell in every
                // group and one per temperature; e.g. 2 groups of 24 cells and no temperatures
                // give 38 + 96 = 134 bytes.
                int lSize = 38 + mXNYInfo.BattGroup * mXNYInfo.BattSum * 2 + mXNYInfo.TemperatureCount * 2;
                // PtrToStructure reads the full struct size, so the buffer is at least that long;
                // bytes past lSize are never written and stay zero, leaving unused SingleData
                // slots at 0.
                int lBufferSize = Math.Max(lSize, Marshal.SizeOf(typeof(XNY_Data)));
                Byte[] lBytes = new Byte[lBufferSize];
                // Bytes after the 256-byte header; each skipped byte or whole frame is subtracted,
                // and scanning stops once less than one frame remains.
                int lRestLength = lLength - FileHeadLength;
                fileStream.Seek(FileHeadLength, SeekOrigin.Begin);
                IntPtr lPtr = Marshal.AllocHGlobal(lBufferSize);
                while (lRestLength >= lSize)
                {
                    // A frame starts with a 252 or 253 byte; anything else is skipped one byte at
                    // a time.
                    fileStream.Read(lBytes, 0, 1);
                    if (lBytes[0] != 252 && lBytes[0] != 253)
                    {
                        lRestLength--;
                        continue;
                    }
                    fileStream.Read(lBytes, 1, 3);
                    bool lIsHead = true;
                    // All four marker bytes must be 252 or 253, though they need not match each
                    // other.
                    for (int i = 1; i < 4; i++)
                    {
                        if(lBytes[i] != 253 && lBytes[i] != 252)
                        {
                            lIsHead = false;
                        }
                    }
                    // Stepping back three bytes means a frame start hidden among the three bytes
                    // just read is still found.
                    if (!lIsHead)
                    {
                        //不是帧头，从下一个字节重新查找
                        fileStream.Seek(-3,SeekOrigin.Current);
                        lRestLength--;
                        continue;
                    }
                    // The rest of the frame is read in after the four marker bytes already in the
                    // buffer.
                    fileStream.Read(lBytes, 4, lSize - 4);
                    lRestLength -= lSize;

                    // The whole buffer is copied because the struct may be longer than lSize.
                    Marshal.Copy(lBytes, 0, lPtr, lBufferSize);
                    XNY_Data lData = (XNY_Data)Marshal.PtrToStructure(lPtr, typeof(XNY_Data));

                    // ParseFile reads Type[i] for group i, so every group is given the first
                    // marker byte.
                    lData.Type[1] = lData.Type[0];
                    lData.Type[2] = lData.Type[0];
                    lData.Type[3] = lData.Type[0];

                    // The stored CRC is taken from the struct before its bytes are zeroed; the
                    // checksum covers the frame with bytes 4 and 5 set to zero, which is how
                    // WriteFile computes it.
                    UInt16 lCRC16 = lData.mCRC16;
                    lBytes[4] = 0;
                    lBytes[5] = 0;
                    // Frames with a wrong CRC are dropped, but their bytes have already been
                    // consumed.
                    if (CRC16.GetCrc(lBytes, lSize) == lCRC16)
                    {
                        mDataList.Add(lData);
                    }
                }
                Marshal.FreeHGlobal(lPtr);
                #endregion
                fileStream.Close();
                return true;
            }
            catch(Exception exp)
            {
                // Any failure is logged and reported as false; frames already added stay in
                // mDataList.
                ExceptionLog.Write(this, exp);
                return false;
            }
        }

        /// <summary>
        /// 解析电池数据
        /// </summary>
        /// <returns></returns>
        public List<BatteryTest> ParseFile()
        {
            try
            {
                List<BatteryTest> lTestList = new List<BatteryTest>();
                // One BatteryTest per group, each with its own TestInfo built from the same
                // header.
                for (int i = 0; i < mXNYInfo.BattGroup; i++)
                {
                    BatteryTest lTest = new BatteryTest(GetTestInfo());
                    lTestList.Add(lTest);
                }

                // Threshold for a cell to count as active; e.g. MonomerVol 2 gives 1.8.
                double lExceptVoltage = mXNYInfo.MonomerVol * 0.9;
                for (int i = 0; i < mXNYInfo.BattGroup; i++)
                {
                    // Reset for each group so that carried capacities never cross groups.
                    TestData lPreData = null;
                    foreach (XNY_Data lData in mDataList)
                    {
                        BatteryTest lTest = lTestList[i];
                        TimeSpan lStamp = lData.mTestTime.GetTimeSpan();
                        TestData lTestData = new TestData(mXNYInfo.BattSum);

                        // The entry is stored before its fields are filled in, which works because
                        // TestData is a reference type.
                        if (lTest.DataList.ContainsKey(lStamp))
                        {
                            lTest.DataList[lStamp] = lTestData; //如果有重复保存覆盖原先值
                        }
                        else
                        {
                            lTest.DataList.Add(lStamp, lTestData);//保存一套完整的数据
                        }

                        //总压
                        lTestData.Voltage = lData.SumVoltage / 10.0;

                        //分容
                        lTestData.LostCapacity = lData.SubCap[i];

                        //加上电流
                        if(lData.SubCurrent[i] == 0)
                        {
                            // A group current of zero falls back to the total; both are stored in
                            // tenths, e.g. 125 gives 12.5.
                            lTestData.Current = lData.SumCurrent / 10.0;
                        }
                        else
                        {
                            lTestData.Current = lData.SubCurrent[i] / 10.0;
                        }
                        
                        if (lData.Type[i] == 253)//充电为负
                        {
                            lTestData.Current *= -1;
                        }

                        //单体数据
                        int lStartIndex = i * mXNYInfo.BattSum;
                        // Group i's cells follow those of earlier groups, starting at i * BattSum;
                        // e.g. with 24 cells group 1 reads SingleData[24] to [47]. SubCurrent and
                        // SubCap hold four entries and SingleData 254, so larger counts throw and
                        // the catch returns null.
                        for (int j = 0; j < mXNYInfo.BattSum; j++)
                        {
                            // Cell voltages are stored in thousandths, e.g. 3250 gives 3.25.
                            double lVoltage = lData.SingleData[lStartIndex + j] / 1000.0;
                            Battery lBattery = lTestData.GetBattery(j);
                            lBattery.Voltage = lVoltage;
                            // Cells above the threshold take the group capacity; lower cells keep
                            // the capacity they had in the previous frame.
                            if(lVoltage > lExceptVoltage)
                            {
                                lBattery.LostCapacity = lData.SubCap[i];
                            }
                            else
                            {
                                // On a group's first frame there is no previous frame, so the cell
                                // reads LostCapacity from its own battery in the new TestData.
                                if(lPreData == null)
                                {
                                    lPreData = lTestData;
                                }
                                lBattery.LostCapacity = lPreData.GetBattery(j).LostCapacity;
                            }
                        }
                        lPreData = lTestData;
                    }
                }
                return lTestList;
            }
            catch(Exception exp)
            {
                // A failure discards all groups and returns null.
                ExceptionLog.Write(this, exp);
                return null;
            }
        }

        /// <summary>
        /// 写入文件，ReadFile与ParseFile的逆过程（一组）
        /// </summary>
        /// <param name="file"></param>
        /// <param name="test"></param>
        /// <returns></returns>
        public bool WriteFile(string file, BatteryTest test)
        {
            try
            {
                TestInfo lInfo = test.Info;
                // Replaces the header from ReadFile, so a later ParseFile would pair this header
                // with the frames read earlier.
                mXNYInfo = new XNY_Info();
                mXNYInfo.TestStartTime = new WH_DateTime(lInfo.StartTime);
                // Test types other than charge and discharge leave DataType at 0.
                if (lInfo.Test == DataModel.DataEnum.TestType.DisCharge)
                {
                    mXNYInfo.DataType = 252;
                }
                else if (lInfo.Test == DataModel.DataEnum.TestType.Charge)
                {
                    mXNYInfo.DataType = 253;
                }
                mXNYInfo.HourRate = (Byte)lInfo.HourRate;
                mXNYInfo.MonomerVol = (Byte)lInfo.VoltageType;
                mXNYInfo.STDCap = (UInt16)lInfo.NominalCapacity;
                mXNYInfo.TestCur = Convert.ToUInt16(lInfo.TestCurrent);
                mXNYInfo.BattSum = (UInt16)lInfo.BatteryCount;
                // Only one group is written and TemperatureCount stays 0, so ReadFile computes the
                // same frame length as lSize below.
                mXNYInfo.BattGroup = 1;
                mXNYInfo.TestTimeLong = new WH_TestTime(lInfo.TestTime);
                // Four-element arrays match the ByValArray size used for marshalling.
                mXNYInfo.SMaxIndex = new UInt16[4];
                mXNYInfo.SMinIndex = new UInt16[4];
                mXNYInfo.SMaxVol = new UInt16[4];
                mXNYInfo.SMinVol = new UInt16[4];

                FileStream fileStream = new FileStream(file, FileMode.Create, FileAccess.Write);
                // A zeroed 256-byte block; CopyStruct fills its front with the packed header.
                Byte[] lHead = new Byte[FileHeadLength];
                CopyStruct(mXNYInfo, lHead);
                fileStream.Write(lHead, 0, FileHeadLength);

                // Matches ReadFile's frame length for one group and no temperatures; e.g. 24 cells
                // give 38 + 48 = 86 bytes.
                int lSize = 38 + lInfo.BatteryCount * 2;
                Byte[] lBytes = new Byte[Math.Max(lSize, Marshal.SizeOf(typeof(XNY_Data)))];
                foreach (TimeSpan lTime in test.TimeList)
                {
                    TestData lTestData = test.DataList[lTime];
                    XNY_Data lData = new XNY_Data();
                    //充电为负
                    Byte lType = (Byte)(lTestData.Current < 0 ? 253 : 252);
                    // A negative current is written as marker 253 with its absolute value, which
                    // ParseFile turns back into a negative current.
                    lData.Type = new Byte[] { lType, lType, lType, lType };
                    lData.mTestTime = new WH_TestTime(lTime);
                    lData.mBattGroup = 1;
                    lData.mBattSum = mXNYInfo.BattSum;
                    // Values are scaled to tenths or thousandths; Convert.ToUInt16 rounds and
                    // throws for results below 0 or above 65535, which ends the write with false.
                    lData.SumVoltage = Convert.ToUInt16(lTestData.Voltage * 10);
                    lData.SumCurrent = Convert.ToUInt16(Math.Abs(lTestData.Current) * 10);
                    // Group 0 carries the total current and capacity, so ParseFile reads them back
                    // for its single group.
                    lData.SubCurrent = new UInt16[] { lData.SumCurrent, 0, 0, 0 };
                    lData.SubCap = new UInt16[] { Convert.ToUInt16(lTestData.LostCapacity), 0, 0, 0 };
                    // All 254 slots are allocated for marshalling; more than 254 cells throws.
                    lData.SingleData = new UInt16[254];
                    for (int j = 0; j < lInfo.BatteryCount; j++)
                    {
                        lData.SingleData[j] = Convert.ToUInt16(lTestData.BatteryArray[j].Voltage * 1000);
                    }

                    // mCRC16 is still 0 here, so bytes 4 and 5 are zero while the CRC is computed,
                    // as ReadFile expects; the result is then stored low byte first.
                    CopyStruct(lData, lBytes);
                    UInt16 lCRC16 = CRC16.GetCrc(lBytes, lSize);
                    lBytes[4] = (Byte)lCRC16;
                    lBytes[5] = (Byte)(lCRC16 >> 8);
                    // Only lSize bytes are written, not the unused tail of SingleData.
                    fileStream.Write(lBytes, 0, lSize);
                }
                fileStream.Close();
                return true;
            }
            catch (Exception exp)
            {
                ExceptionLog.Write(this, exp);
                return false;
            }
        }

        /// <summary>
        /// 结构体按内存布局复制到字节数组
        /// </summary>
        private static void CopyStruct(object obj, Byte[] bytes)
        {
            // Marshals the struct into temporary unmanaged memory and copies at most the buffer's
            // length; a struct shorter than the buffer leaves the buffer's remaining bytes
            // unchanged.
            int size = Marshal.SizeOf(obj);
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(obj, structPtr, false);
            Marshal.Copy(structPtr, bytes, 0, Math.Min(size, bytes.Length));
            Marshal.FreeHGlobal(structPtr);
        }

        /// <summary>
        /// 获取测试信息
        /// </summary>
        /// <returns></returns>
        private TestInfo GetTestInfo()
        {
            // Copies header fields without scaling; a DataType other than 252 or 253 leaves Test
            // at its default.
            TestInfo lInfo = new TestInfo();
            lInfo.NominalCapacity = mXNYInfo.STDCap;
            lInfo.VoltageType = mXNYInfo.MonomerVol;
            lInfo.StartTime = mXNYInfo.TestStartTime.GetDateTime();
            lInfo.TestTime = mXNYInfo.TestTimeLong.GetTimeSpan();
            lInfo.BatteryCount = mXNYInfo.BattSum;
            lInfo.TestCurrent = mXNYInfo.TestCur;
            lInfo.HourRate = mXNYInfo.HourRate;

            if (mXNYInfo.DataType == 252)
            {
                lInfo.Test = DataModel.DataEnum.TestType.DisCharge;
            }
            else if (mXNYInfo.DataType == 253)
            {
                lInfo.Test = DataModel.DataEnum.TestType.Charge;
            }

            return lInfo;
        }
    }
}
