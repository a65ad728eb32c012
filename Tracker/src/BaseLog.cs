/*
 * Appends timestamped text entries to a file in a Log folder under the application's startup path,
 * creating the folder if it is absent. The constructor opens the file once and keeps the stream
 * and writer for the object's lifetime. If opening fails, the exception goes to the console and
 * later writes are skipped.
 */
using System;
using System.Text;

namespace Tracker
{
    //! File를 Write Handling 수행해줌
    class BaseLog
    {
        /// <summary>
        /// Static, so every instance writes into the same folder.
        /// </summary>
        private static String sFilePath = String.Format("{0}/Log", System.Windows.Forms.Application.StartupPath);
        protected System.IO.FileStream mFs;
        protected System.IO.StreamWriter mSw;
        protected String mFilename;

        public BaseLog(String filename)
        {
            mFilename = String.Format("{0}/{1}", sFilePath, filename);
            try
            {
                if (!System.IO.Directory.Exists(sFilePath))
                {
                    System.IO.Directory.CreateDirectory(sFilePath);
                }
                // Append mode creates the file if needed and starts writing at its end, keeping
                // earlier entries.
                mFs = new System.IO.FileStream(mFilename, System.IO.FileMode.Append);
                mSw = new System.IO.StreamWriter(mFs, Encoding.Default);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        public void WriteLog(String s)
        {
            // With no log file open the entry is dropped, so a failed log never stops the caller.
            if (mSw == null)
            {
                return;
            }
            // Each entry is two lines: the bracketed timestamp down to milliseconds, then the
            // message.
            mSw.WriteLine(String.Format("[{0}]\r\n{1}", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), s));
            // Flushing each entry puts it in the file without closing the writer.
            mSw.Flush();
        }
    }
}
