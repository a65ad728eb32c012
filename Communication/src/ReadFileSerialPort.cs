	/*
	 * Downloads a device file over a serial port into a local file and reports progress to a UI
	 * control. ReadFileSerialPort owns the port and a reader that each StartRead chooses by device
	 * type. SaveFile must set the target path first, because the CT reader creates that file at
	 * once. Data events first scan for the reader's header and answer with its command. After
	 * that, each event appends the received bytes and posts progress, and the reader is disposed
	 * once the file length is reached. ReadFile_CT stages bytes in a 32 KB buffer and writes only
	 * whole blocks.
	 */
	using System;

using System.IO.Ports;
using System.IO;

using System.Windows.Forms;

namespace Communication
{
    /// <summary>
    /// 讀取設備文件串口類
    /// </summary>
    public class ReadFileSerialPort
    {
       /// <summary>
       /// Progress callback arguments: bytes read so far, a minimum of 0, and the expected file
       /// length.
       /// </summary>
       public delegate void DelegateSetProgress(long current, int min, long max);
      

       private SerialPort mSerialPort = new SerialPort(); //串口

       /// <summary>
       /// An exception while configuring the port or storing the callbacks is logged rather than
       /// thrown.
       /// </summary>
       public ReadFileSerialPort(Control control, DelegateSetProgress progress)
       {
           try
           {
               mSerialPort.Parity = Parity.None;
               mSerialPort.BaudRate = 19200;
               mSerialPort.DataBits = 8;
               mSerialPort.StopBits = StopBits.One;
               mSerialPort.DataReceived += new
                   SerialDataReceivedEventHandler(SerialPortDataReceived);

               mControl = control;

               mProgress = progress;
           }
           catch (Exception ex)
           {
               Tracker.ErrorLog.Write(ex);
           }
       }

        ~ReadFileSerialPort()
        {
            Close();
        }

        // 關閉
        public void Close()
        {
            try
            {
                if (mSerialPort.IsOpen)
                {
                    mSerialPort.Close();
                }
            }
            catch (Exception ex)
            {
                Tracker.ErrorLog.Write(ex);
            }
        }

        /// <summary>
        /// 轉換設備的指令類型 CT沒有狀態則做為指令返回 是放前面才能提前執行
        /// </summary>
        public enum DeviceType { CT, ABE, FCF };

        private string mFileName;

        private IReadFile mReader;
        private bool mIsFindHeader;

        private Control mControl;

        private DelegateSetProgress mProgress;


        public void SaveFile(string file)
        {
            mFileName = file;
        }

        public void StartRead(string portName, DeviceType type)
        {
            try
            {
                switch (type)
                {
                    // Disposing the old reader closes its file before the new CT reader opens
                    // mFileName with FileMode.Create, which truncates any existing file. Resetting
                    // the header flag makes the next data go to the header scan.
                    case DeviceType.CT:
                        if (mReader != null)
                        {
                            mReader.Dispose();
                        }
                        mReader = new ReadFile_CT(mFileName);
                        mIsFindHeader = false;
                        break;

                    case DeviceType.ABE:
                        break;

                    case DeviceType.FCF:
                        break;
                }

                if (mSerialPort.IsOpen)
                {
                    mSerialPort.Close();
                }

                mSerialPort.PortName = portName;
                mSerialPort.Open();
            }
            catch (Exception ex)
            {
                Tracker.ErrorLog.Write(ex);
            }
        }

        private void SerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {

                if (mReader == null)
                {
                    return;
                }
                if (!mIsFindHeader)//還沒找到文件頭,開始查找 
                {
                    // The count of 0xAA bytes is local to FindHeader, so every call scans from a
                    // fresh count.
                    mIsFindHeader = mReader.FindHeader(mSerialPort.BaseStream);
                    if (!mIsFindHeader)
                    {
                        return;
                    }

                    byte[] cmd = mReader.GetCommand();

                    if (cmd == null)
                    {
                        return;
                    }

                    // Answers the device with the header and the block count just read; later
                    // events go to ReadFileData.
                    mSerialPort.Write(cmd, 0, cmd.Length);
                }
                else
                {

                    mReader.ReadFileData(mSerialPort.BaseStream);

                    if (mControl != null && mProgress != null)
                    {
                        // BeginInvoke posts the update to the control's UI thread without waiting,
                        // so this handler does not block on the UI.
                        mControl.BeginInvoke(mProgress, mReader.GetReadCount(), 0, mReader.GetFileLength());
                    }

                    if (mReader.IsEnd())
                    {
                        // Disposing closes the saved file. With mReader null, later events return
                        // at once until StartRead runs again.
                        mReader.Dispose();
                        mReader = null;
                    }

                }
            }
            catch (Exception ex)
            {
                Tracker.ErrorLog.Write(ex);
            }
        }

    }

    /// <summary>
    /// CT系列的文件讀取類
    /// </summary>
    class ReadFile_CT : IReadFile
    {
        /// <summary>
        /// 32 KB is both the staging buffer size and the unit of file length, with one count byte
        /// in the header giving the number of blocks.
        /// </summary>
        private const int BufferLength = 0x8000;
        //用于轉換數據幅內的轉換,以得到對應的數據
        //文件的位置
        private int mBufferCount;
        private int mBufferPos;

        private byte[] mBuffer = new byte[BufferLength];

        private int mFileLength;
        private FileStream mSaveFile;
   

        public ReadFile_CT(string file)
        {
            mSaveFile = new FileStream(file, FileMode.Create, FileAccess.Write);
        }

        ~ReadFile_CT()
        {
            // The stream is null when the constructor could not create the file.
            if (mSaveFile != null)
            {
                mSaveFile.Close();
            }
        }


        public bool FindHeader(Stream stream)
        {
            int fst = -1;
            int count = 0;
            do
            {
                fst = stream.ReadByte();
                Console.WriteLine(fst);
                // Counts consecutive 0xAA bytes. Right after the second one, the next byte is
                // taken as the block count, and a third 0xAA confirms the header. Example: AA AA
                // 03 AA sets mBufferCount to 3 and mFileLength to 3 × 32768 = 98304, then returns
                // true. Any other byte resets the count and the block count, and end of stream
                // returns false.
                if (fst == 0xaa)
                {
                    count++;
                }
                else
                {
                    count = 0;
                    mBufferCount = 0;
                }
                if (count == 2)
                {
                    mBufferCount = stream.ReadByte();
                    mFileLength = mBufferCount * BufferLength;
                }
                if (count == 3)
                {
                    return true;
                }

            } while (fst >= 0);

            return false;
        }

        public byte[] GetCommand()
        {
            // The block count is cast back to the single byte it was read from.
            return new byte[] { 0xaa, 0xaa, (byte)mBufferCount, 0xaa };
        }

        public int GetFileLength()
        {
            return mFileLength;
        }

        public long GetReadCount()
        {
            // Bytes already written to the file plus bytes still staged in the buffer.
            return mSaveFile.Position + mBufferPos;
        }

        public void ReadFileData(Stream stream)
        {
            // The file is written only when the buffer holds a full 32 KB block, so Position
            // advances in whole blocks.
            mBufferPos += stream.Read(mBuffer, mBufferPos, mBuffer.Length - mBufferPos);

            if (mBufferPos == BufferLength)
            {
                mSaveFile.Write(mBuffer, 0, mBufferPos);
                mBufferPos = 0;
            }
        }


        public bool IsEnd()
        {
            // mFileLength is a whole number of blocks and every write is a whole block, so
            // Position can reach it exactly. With a block count of 0 this is true after the first
            // read.
            return (mSaveFile.Position == mFileLength);
        }

        public void Dispose()
        {
            // Closes the saved file; the finalizer also closes it.
            mSaveFile.Close();
        }

    }
}
