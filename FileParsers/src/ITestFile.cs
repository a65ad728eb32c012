/*
 * Contract for test file formats: load a file, then parse it into battery tests.
 */
using System.Collections.Generic;
using DataModel;

namespace FileParsers
{
    /// <summary>
    /// 测试文件
    /// </summary>
    interface ITestFile
    {
        bool ReadFile(string file);

        List<BatteryTest> ParseFile();
    }
}
