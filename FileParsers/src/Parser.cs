/*
 * Reads a test file into a list with one BatteryTest per group, choosing the file format from the
 * extension, and saves a single test in the XNY format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataModel;
using Tracker;

namespace FileParsers
{
    /// <summary>
    /// 测试文件的读写入口，按扩展名选择文件格式
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// 读取测试文件，每组一个BatteryTest；失败返回null
        /// </summary>
        public static List<BatteryTest> ReadFile(string file)
        {
            // A null from GetTestFile means the extension is not supported, and GetTestFile has
            // already logged it; if ReadFile fails, ParseFile is never called.
            ITestFile testFile = GetTestFile(file);
            if (testFile == null || !testFile.ReadFile(file))
            {
                return null;
            }
            return testFile.ParseFile();
        }

        /// <summary>
        /// 保存测试数据为XNY文件
        /// </summary>
        public static bool WriteFile(string file, ref BatteryTest test)
        {
            return new File_XNY().WriteFile(file, test);
        }

        private static ITestFile GetTestFile(string file)
        {
            // The match ignores case, so "open.xny" and "saved.XNY" both select File_XNY.
            if (string.Equals(Path.GetExtension(file), File_XNY.Extension, StringComparison.OrdinalIgnoreCase))
            {
                return new File_XNY();
            }
            ErrorLog.Write("不支持的文件类型: " + file);
            return null;
        }
    }
}
