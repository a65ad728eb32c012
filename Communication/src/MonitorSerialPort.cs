	/*
	 * Receives live battery test frames over a serial port and turns them into timestamped
	 * samples. MonitorSerialPort owns the port and the BatteryTest array. SetTestInfo must run
	 * before StartRead, because StartRead builds the device parser from the array length and the
	 * test info. On each DataReceived event the port's base stream goes to the parser. The parser
	 * assembles one fixed-size frame across events, marshals it into FBO_Data and converts it into
	 * TestData for each storage slot. When the parser reports a frame boundary, its samples are
	 * added to each BatteryTest, keyed by the frame's time.
	 */
	using System;
using System.Runtime.InteropServices;

using System.IO.Ports;
using System.IO;

using DataModel;

namespace Communication
{
    /// <summary>
    /// 實時監測串口類,包含了設備的類型對應的數據轉換
    /// </summary>
    public class MonitorSerialPort//實時監測串口
    {
        /// <summary>
        /// 轉換設備的指令類型
        /// </summary>
        public enum DeviceType { IDCE, FBI, FBO, ABE, FCF };

        private SerialPort mSerialPort = new SerialPort(); //串口
        private string mFileName;

        /// <summary>
        /// Null until StartRead picks a parser; the data handler ignores events while it is null.
        /// </summary>
        private IMonitor mMonitor;

        //以下是測試信息
        private TestInfo mTestInfo;
        private BatteryTest[] mCapacityTestArray;
        
        /// <summary>
        /// One BatteryTest per storage slot, rebuilt by SetTestInfo. The parser adds samples to
        /// these objects, so their DataList grows while the port is open.
        /// </summary>
        public BatteryTest[] CapacityTestArray
        {
            get { return mCapacityTestArray; }
        }

        public MonitorSerialPort()
        {
            // The line settings are fixed here at 19200 baud, 8 data bits, no parity and one stop
            // bit; only the port name changes with each StartRead.
            mSerialPort.Parity = Parity.None;
            mSerialPort.BaudRate = 19200;
            mSerialPort.DataBits = 8;
            mSerialPort.StopBits = StopBits.One;
            mSerialPort.DataReceived += new
                SerialDataReceivedEventHandler(SerialPortDataReceived);
        }

        ~MonitorSerialPort()
        {
            Close();
        }

        // 關閉
        public void Close()
        {
            if (mSerialPort.IsOpen)
            {
                mSerialPort.Close();
            }
        }

        /// <summary>
        /// Must precede StartRead: the storage count set here fixes both this array's length and
        /// the parser's frame size.
        /// </summary>
        public void SetTestInfo(int storageCount, TestInfo testInfo)
        {
            mCapacityTestArray = new BatteryTest[storageCount];
            this.mTestInfo =testInfo;
            for (int i = 0; i < storageCount; i++)
            {
                mCapacityTestArray[i] = new BatteryTest(testInfo);
            }
        }

        public void SaveFile(string file)
        {
            mFileName = file;
        }

        public void StartRead(string portName, DeviceType type)
        {
            switch (type)
            {
                case DeviceType.IDCE:
                case DeviceType.FBI:
                case DeviceType.FBO:
                    // IDCE, FBI and FBO share the same frame parser.
                    mMonitor = new Monitor_FBO(mCapacityTestArray.Length, mTestInfo);
                    break;

                case DeviceType.ABE:
                    break;

                case DeviceType.FCF:
                    break;
            }

            // SerialPort refuses a PortName change while open, so closing first lets StartRead be
            // called again to switch ports.
            if (mSerialPort.IsOpen)
            {
                mSerialPort.Close();
            }

            mSerialPort.PortName = portName;
            mSerialPort.Open();
        }

        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread. One event may carry only part
        /// of a frame, so ReadData keeps its position between calls and samples are handed out only
        /// when IsEnd reports a boundary.
        /// </summary>
        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (mMonitor == null) 
            {
                return;
            }

            mMonitor.ReadData(mSerialPort.BaseStream);

            if (mMonitor.IsEnd())
            {
                mMonitor.GetTestData(mCapacityTestArray);
            }
        }

    }

    /// <summary>
    /// 充放電設備實時監測
    /// </summary>
    class Monitor_FBO : IMonitor
    {

        #region Buffer Data
        private struct TestTime
        {
            public byte hour;
            public byte minute;
            public byte second;

            public TestTime(byte hour, byte minute, byte second)
            {
                this.hour = hour;
                this.minute = minute;
                this.second = second;
            }

            public TimeSpan GetTimeSpan()
            {
                
                // The byte fields widen to int before multiplying, so no value can overflow.
                // Example: hour 1, minute 2, second 3 gives 3600 + 120 + 3 = 3723 seconds.
                return TimeSpan.FromSeconds((hour * 3600 + minute * 60 + second));
            }
        }

        /// <summary>
        /// Layout of one frame as marshalled from unmanaged memory. Fields are read in declaration
        /// order, and ByValArray fixes each array's inline length, so the 4 header bytes land in
        /// Type and the cell voltages land in SingleVol.
        /// </summary>
        private struct FBO_Data
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            /// <summary>
            /// 狀態了有4個值類型,以充定義,每個值類型相同,數量與簇數相同
            /// </summary>
            public byte[] Type;

            /// <summary>
            /// 效驗值
            /// </summary>
            public UInt16 mCRC16;

            /// <summary>
            /// 時間
            /// </summary>
            public TestTime mTestTime;

            /// <summary>
            /// 電池組數
            /// </summary>
            public byte mBattGroup;

            /// <summary>
            /// 電池簇數
            /// </summary>
            public UInt16 mBattSum;

            /// <summary>
            /// 在線電壓
            /// </summary>
            public UInt16 OnlineVol;

            /// <summary>
            /// 設備當前的電壓,帶小數10「-1」
            /// </summary>
            public UInt16 SumVoltage;

            /// <summary>
            /// 設備當前的電流 ,帶小數10「-1」
            /// </summary>
            public UInt16 SumCurrent;

            /// <summary>
            /// 各狀態的電流 ,帶小數10「-1」
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SubCurrent;

            ///<summary>
            /// 累計放充電時間,以秒為單位
            /// </summary>
            public UInt16 AllCap;

            /// <summary>
            /// 各個狀態的時間
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UInt16[] SubCap;

            /// <summary>
            /// 所有的電池電壓 ,帶小數
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 500)]
            public UInt16[] SingleVol;

            /// <summary>
            /// 以指定的狀態初始化
            /// </summary>
            /// <param name="type"></param>
            public FBO_Data(byte type)
            {
                // Fills every Type entry with the given status and allocates each array at its
                // marshalled length, so the value has the same shape as a marshalled frame.
                Type = new byte[4];
                for (int i = 0; i < Type.Length; i++)
                {
                    Type[i] = type;
                }
                mCRC16 = 0;
                mTestTime = new TestTime();
                mBattGroup = 0x01;
                mBattSum = 0x01;
                OnlineVol = 0x00;
                SumVoltage = 0x00;
                SumCurrent = 0x00;

                SubCurrent = new UInt16[4];
                AllCap = 0x00;

                SubCap = new UInt16[4];
                SingleVol = new UInt16[500];

            }
        }
        #endregion

        /// <summary>
        /// Holds the 4 header bytes followed by the frame body. mBufferPos counts the bytes
        /// collected so far and returns to 0 after each parsed frame.
        /// </summary>
        private byte[] mBuffer;
        private int mBufferPos;

        /// <summary>
        /// Unmanaged copy of mBuffer, used only for PtrToStructure and freed in the finalizer.
        /// </summary>
        private IntPtr mBufferIntPtr;

        private TestInfo mTestInfo;
        private TimeSpan mTestTime;

        /// <summary>
        /// Latest parsed sample for each storage slot. ParseData replaces each entry with a new
        /// object, so a sample already added to a BatteryTest is not changed by later frames.
        /// </summary>
        private TestData[] mStorageData;
        /// <summary>
        /// Stays false until the first full frame, so GetTestData adds nothing before then.
        /// </summary>
        private bool mIsParsed;

        public Monitor_FBO(int storageCount, TestInfo testInfo)
        {
            mTestInfo = testInfo;
            mStorageData = new TestData[storageCount];
            for (int i = 0; i < mStorageData.Length; i++)
            {
                mStorageData[i] = new TestData(mTestInfo.BatteryCount);
            }    
            
            // 4 status bytes, 32 bytes of fixed fields, then 2 bytes per cell voltage for every
            // cell in every storage slot. Example: 4 slots of 24 cells gives 4 + 32 + 192 = 228
            // bytes.
            int dataLength = 4 + 32 + storageCount * mTestInfo.BatteryCount * 2;
            mBuffer = new byte[dataLength];
            // The unmanaged block is at least the struct size, so PtrToStructure never reads past
            // it. Zero-filling means struct fields beyond a shorter frame read as 0.
            int ptrLength = Math.Max(dataLength, Marshal.SizeOf(typeof(FBO_Data)));
            mBufferIntPtr = Marshal.AllocHGlobal(ptrLength);
            Marshal.Copy(new byte[ptrLength], 0, mBufferIntPtr, ptrLength);
        }

        ~Monitor_FBO()
        {
            Marshal.FreeHGlobal(mBufferIntPtr);
        }

        public void ReadData(Stream stream)
        {
            int fst;
            // Header phase: bytes are read one at a time and kept only if they are 252 or 253. Any
            // other byte discards the partial header, so a header is four consecutive status
            // bytes. The call returns once the header is complete, and later calls fill the body.
            if (mBufferPos < 4)
            {
                do
                {
                    fst = stream.ReadByte();
                    // End of stream: the partial header is kept and the next event continues it.
                    if (fst < 0)
                    {
                        return;
                    }
                    if ((fst == 253) || (fst == 252))
                    {
                        this.mBuffer[this.mBufferPos++] = (byte)fst;
                    }
                    else
                    {
                        this.mBufferPos = 0;
                    }
                } while (mBufferPos < 4);
                return;
            }
            // Read may return fewer bytes than asked; the amount asked never exceeds the buffer's
            // free space.
            mBufferPos += stream.Read(mBuffer, this.mBufferPos, mBuffer.Length - mBufferPos);

            if (IsEnd())
            {

                // Only mBuffer.Length bytes are copied each time, so any extra tail of the
                // unmanaged block stays zero.
                Marshal.Copy(mBuffer, 0, mBufferIntPtr, mBuffer.Length);
                FBO_Data fboData = (FBO_Data)Marshal.PtrToStructure(this.mBufferIntPtr, typeof(FBO_Data));

                ParseData(fboData);
                mBufferPos = 0;
            }
                   
        }

        
        public bool IsEnd()
        {
            // A finished frame shows up here as position 0. That is also the state before any
            // header byte has arrived, when GetTestData has no frame to add.
            return (mBufferPos == mBuffer.Length || mBufferPos == 0);
        }

        /// <summary>
        /// 當得到一個新的測試數據之後，就會將測試的數據傳到到數據集合數組之中，以供用戶界面或獲
        ///其它類使用
        /// </summary>
        /// <param name="dataArray"></param>
        public void GetTestData(BatteryTest[] dataArray)
        {
            // Assumes dataArray is no longer than mStorageData; both come from the same storage
            // count when SetTestInfo precedes StartRead. A time already in a DataList is skipped,
            // so a repeated frame time keeps its first sample.
            for (int i = 0; i < dataArray.Length; i++)
            {
                BatteryTest batteryTest = dataArray[i];

                if (mIsParsed && !batteryTest.DataList.ContainsKey(mTestTime))
                {
                    batteryTest.DataList.Add(mTestTime, mStorageData[i]);
                }
            }
        }

        /// <summary>
        /// For storage slot i, Type[i], SubCurrent[i] and SubCap[i] belong to that slot, and its
        /// cells start at SingleVol[i * BatteryCount].
        /// </summary>
        private void ParseData(FBO_Data fboData)
        {
            mIsParsed = true;
            for (int i = 0; i < this.mStorageData.Length; i++)
            {
                mTestTime = fboData.mTestTime.GetTimeSpan();

                TestData td = this.mStorageData[i] = new TestData(mTestInfo.BatteryCount);

                // Voltage has one decimal: SumVoltage 482 becomes 48.2. Every slot gets the same
                // total voltage.
                td.Voltage = fboData.SumVoltage / 10.0;
                // Status 0xFC gives positive current and 0xFD gives negative current, so
                // SubCurrent 125 becomes 12.5 or -12.5. Any other status leaves Current unassigned
                // by this method.
                if (fboData.Type[i] == 0xfc)
                {
                    td.Current = fboData.SubCurrent[i] / 10.0;
                }
                else if (fboData.Type[i] == 0xfd)
                {
                    td.Current = -1 * fboData.SubCurrent[i] / 10.0;
                }
                td.LostCapacity = fboData.SubCap[i];


                int iPos = i * mTestInfo.BatteryCount;

                for (int j = 0; j < mTestInfo.BatteryCount; j++)
                {
                   // Cell voltages have three decimals: 2105 becomes 2.105.
                   double realVol= fboData.SingleVol[iPos + j]/1000.0;
                   Battery battery = td.GetBattery(j);

                   battery.Voltage = realVol;

                   battery.LostCapacity = fboData.SubCap[i];
                }

            }
        }

    }


}
