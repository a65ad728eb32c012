/*
 * Builds an English capacity report at excelFile and reports success as a bool. It constructs
 * CapacityReport, which copies the template and opens it, checks that the copy exists, then runs
 * Create. A missing copy is logged through ErrorLog and any exception through ExceptionLog; both
 * return false.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataModel;
using static DataModel.DataEnum;
using DataModel.DataStruct;
using Tracker;

using Report;

namespace Report
{
    /// <summary>
    /// 生成报表。
    /// </summary>
    public class MakeReport
    {
        /// <summary>
        /// 测试报告
        /// </summary>
        /// <param name="excelFile"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool CapacityTest(string excelFile, BatteryTest data, Dictionary<ImageName.ReportCapacity, byte[]> chartDict, bool isExportResistance)
        {
            try
            {
                // 容量测试
                CapacityReport excel = new CapacityReport(excelFile, CapacityReport.Language.English);
                if (File.Exists(excelFile))
                {
                    excel.Create(data, chartDict, isExportResistance);
                    return true;
                }
                else
                {
                    ErrorLog.Write("报表文件拷贝失败");
                }

            }
            catch (Exception ex)
            {
                ExceptionLog.Write(ex);
            }

            return false;
        }
    }
}
