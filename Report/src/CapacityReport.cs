/*
 * Fills a capacity-test Excel report from a BatteryTest. The constructor copies a
 * language-specific template to the target path and opens the copy through OfficeExcel, which
 * exposes each sheet as a DataTable at the same index as in the workbook. Create then writes the
 * cover, the start and end voltages, the start and end resistances, the per-battery capacity and
 * the per-sample voltage log into fixed sheet indexes and rows. It inserts the chart images,
 * removes either the voltage or the resistance sheets, and saves. Every fill and image step uses
 * the template's sheet indexes, so all of them run before any sheet is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;

using DataModel;
using System.Windows.Forms;
using static DataModel.DataEnum;


namespace Report
{
    /// <summary>
    /// 容量测试报表
    /// </summary>
    class CapacityReport
    {
        public enum Language
        {
            Chinese_Simplified = 0,
            English = 1
        }

        /// <summary>
        /// Set once in the constructor; GetStopTypeStr reads it so that stop reasons match the
        /// template's language.
        /// </summary>
        private Language mLanguage;
        private OfficeExcel mExcel = new OfficeExcel();

        /// <summary>
        /// 创建导出文件报表
        /// </summary>
        /// <param name="file">文件</param>
        public CapacityReport(string file,Language language)
        {
            // Templates are looked up under ReportTemplate next to the running executable.
            // Chinese_Simplified picks STD_CHN.xls, and any other value falls back to STD_EN.xls.
            string template = Application.StartupPath;
            mLanguage = language;

            switch (language)
            {
                case Language.Chinese_Simplified:
                    template += "\\ReportTemplate\\STD_CHN.xls";
                    break;
                case Language.English:
                    template += "\\ReportTemplate\\STD_EN.xls";
                    break;
                default:
                    template += "\\ReportTemplate\\STD_EN.xls";
                    break;
            }

            // Overwrites any existing file at the target path, then opens the copy, so every later
            // edit and Save touch only the copy and never the template.
            File.Copy(template, file, true);

            mExcel.Open(file);
        }

        /// <summary>
        /// 创建报表。
        /// </summary>
        /// <param name="file"></param>
        public void Create(BatteryTest data, Dictionary<ImageName.ReportCapacity, byte[]> chartDict, bool isExportResistance)
        {
            // 封面
            ReportCover(data.Info);

            // 起始电压
            StartAndEndVoltage(data);

            // 内阻
            StartAndEndResistance(data);

            // 容量
            Capacity(data.Info.NominalCapacity, data);

            // 单体电压
            SingleVoltage(data);

            // 图片
            InsertImage(chartDict);

            // 根据左右选择的数据结果，清除没有数据的表
            if (isExportResistance)
            {
                // 删除报表：开始电压结束电压
                mExcel.RemoveDataTable(1);
                // Indexes shift after each removal: once sheet 1 is gone, the template's sheet 4
                // sits at 3. The pair removed is therefore 1 and 4, the two sheets
                // StartAndEndVoltage fills, which leaves resistance sheets 2 and 5.
                mExcel.RemoveDataTable(3);
            }
            else
            {
                // 删除报表：开始内阻结束内阻
                mExcel.RemoveDataTable(2);

                // 删除sheet：结束电压结束内阻
                // After removing 2, the template's sheet 5 sits at 4, so this drops it.
                mExcel.RemoveDataTable(4);
            }

            // 保存生成文件
            mExcel.Save();
        }
        #region 测试摘要

        /// <summary>
        /// 封面
        /// </summary>
        /// <param name="data"></param>
        private void ReportCover(TestInfo info)
        {
            // Sheet 0 is the cover, and each value goes to column 2 at a fixed template row. No
            // rows are appended here, so the template's cover must already have at least 27 rows.
            DataTable table = mExcel.GetDataTable(0);

            // 分公司
            table.Rows[6][2] = info.Branch;

            // 蓄电池箱名称
            table.Rows[7][2] = info.BatteryStorageName;

            // 厂家
            table.Rows[9][2] = info.Brand;

            // 电池数量
            table.Rows[12][2] = info.BatteryCount;

            // 类型
            table.Rows[13][2] = info.VoltageType;

            // 额定容量 
            table.Rows[14][2] = info.NominalCapacity;

            // 倍率
            table.Rows[15][2] = info.HourRate;

            // 出厂日期
            if (info.ProductionDate.Year != 1)
            {
                // A year of 1 means the DateTime is still at its default (DateTime.MinValue), so
                // the template cell is left as it is instead of showing the first day of year 1.
                table.Rows[16][2] = info.ProductionDate;
            }

            // 投入日期
            if (info.InputUsedDate.Year != 1)
            {
                table.Rows[17][2] = info.InputUsedDate;
            }

            // 测试开始时间
            if (info.StartTime.Year != 1)
            {
                table.Rows[19][2] = info.StartTime;
            }

            // 放电电流
            table.Rows[21][2] = info.TestCurrent;

            // 放电时间
            table.Rows[22][2] = info.TestTime.ToString();

            // 放电容量
            table.Rows[23][2] = info.TestCapacity;

            // 停止原因
            table.Rows[24][2] = GetStopTypeStr(info.Stop);
            
            // 测试人
            table.Rows[26][2] = info.Manager;
        }

        /// <summary>
        /// Maps a stop reason to display text: Chinese text for Chinese_Simplified and the enum
        /// member's name for any other language. Any value not listed gives an empty string.
        /// </summary>
        private string GetStopTypeStr(StopType type)
        {
            if (mLanguage == Language.Chinese_Simplified)
            {
                switch (type)
                {
                    case StopType.DischargeCapacityOver:
                        return "放电容量到";
                    case StopType.DischargeTimeOver:
                        return "放电时间到";
                    case StopType.ManualStop:
                        return "手动停止";
                    case StopType.OutOfMemory:
                        return "内存不足";
                    case StopType.SingleVoltageLimit:
                        return "单体下限到";
                    case StopType.TemperatureAbnormal:
                        return "温度异常";
                    case StopType.TotalVoltageLimit:
                        return "组端下限到";
                    case StopType.UtilityInterrupt:
                        return "市电中断";
                    default:
                        return "";
                }
            }
            else
            {
                switch (type)
                {
                    case StopType.DischargeCapacityOver:
                        return "DischargeCapacityOver";
                    case StopType.DischargeTimeOver:
                        return "DischargeTimeOver";
                    case StopType.ManualStop:
                        return "ManualStop";
                    case StopType.OutOfMemory:
                        return "OutOfMemory";
                    case StopType.SingleVoltageLimit:
                        return "SingleVoltageLimit";
                    case StopType.TemperatureAbnormal:
                        return "TemperatureAbnormal";
                    case StopType.TotalVoltageLimit:
                        return "TotalVoltageLimit";
                    case StopType.UtilityInterrupt:
                        return "UtilityInterrupt";
                    default:
                        return "";
                }
            }
        }
        #endregion

        #region 开始和结束电压
        /// <summary>
        /// 开始和结束电压
        /// </summary>
        /// <param name="data">数据</param>
        private void StartAndEndVoltage(BatteryTest data)
        {
            // Sheet 1 gets a row per battery starting at row 2, using columns 2 to 4. Sheet 4 gets
            // the same values from row 16, using columns 1 to 3. Row 1 of sheet 1 and row 15 of
            // sheet 4 hold the GetMaxVoltage values of the first and last samples.
            DataTable totalV = mExcel.GetDataTable(1);
            DataTable singleV = mExcel.GetDataTable(4);

            // The first and last entries of TimeList are the start and end samples, looked up in
            // DataList by time. An empty TimeList makes First() throw.
            TestData startData = data.DataList[data.TimeList.First()];
            TestData endData = data.DataList[data.TimeList.Last()];

            // 总电压

            // 向下偏移1行
            int totalRowNum = 1;
            if (totalRowNum >= totalV.Rows.Count)
            {
                totalV.Rows.Add(totalV.NewRow());
            }
            totalV.Rows[totalRowNum][3] = startData.GetMaxVoltage();
            totalV.Rows[totalRowNum][4] = endData.GetMaxVoltage();
            totalRowNum++;

            // 单体电压
            int singleRowNum = 15;
            if (singleRowNum >= singleV.Rows.Count)
            {
                singleV.Rows.Add(singleV.NewRow());
            }
            singleV.Rows[singleRowNum][2] = startData.GetMaxVoltage();
            singleV.Rows[singleRowNum][3] = endData.GetMaxVoltage();
            singleRowNum++;
            for (int i = 0; i < data.Info.BatteryCount; i++)
            {

                // Rows are filled strictly one after another, so appending a single row when the
                // index reaches the end keeps the table long enough. For example, with 30 template
                // rows, battery #29 lands on row 30 and triggers one append.
                if (totalRowNum >= totalV.Rows.Count)
                {
                    totalV.Rows.Add(totalV.NewRow());
                }
                totalV.Rows[totalRowNum][2] = i + 1;
                totalV.Rows[totalRowNum][3] = startData.BatteryArray[i].Voltage;
                totalV.Rows[totalRowNum++][4] = endData.BatteryArray[i].Voltage;

                if (singleRowNum >= singleV.Rows.Count)
                {
                    singleV.Rows.Add(singleV.NewRow());
                }
                singleV.Rows[singleRowNum][1] = i + 1;
                singleV.Rows[singleRowNum][2] = startData.BatteryArray[i].Voltage;
                singleV.Rows[singleRowNum++][3] = endData.BatteryArray[i].Voltage;
            }
        }
        #endregion

        #region 开始和结束内阻
        /// <summary>
        /// 开始和结束内阻
        /// </summary>
        /// <param name="data">数据</param>
        private void StartAndEndResistance(BatteryTest data)
        {
            // With two or fewer samples the resistance sheets stay as in the template. Otherwise
            // the second sample, TimeList[1], is used as the start point rather than the first.
            if (data.TimeList.Length <= 2)
            {
                return;
            }

            // Same layout as the voltage sheets: sheet 2 mirrors sheet 1 and sheet 5 mirrors sheet
            // 4, with Resistance and GetMaxResistance in place of the voltage values.
            DataTable totalR = mExcel.GetDataTable(2);
            DataTable singleR = mExcel.GetDataTable(5);

            TestData startData = data.DataList[data.TimeList[1]];
            TestData endData = data.DataList[data.TimeList.Last()];

            // 总内阻

            // 向下偏移1行
            int totalRowNum = 1;
            if (totalRowNum >= totalR.Rows.Count)
            {
                totalR.Rows.Add(totalR.NewRow());
            }
            totalR.Rows[totalRowNum][3] = startData.GetMaxResistance();
            totalR.Rows[totalRowNum][4] = endData.GetMaxResistance();
            totalRowNum++;

            // 单体内阻
            int singleRowNum = 15;
            if (singleRowNum >= singleR.Rows.Count)
            {
                singleR.Rows.Add(singleR.NewRow());
            }
            singleR.Rows[singleRowNum][2] = startData.GetMaxResistance();
            singleR.Rows[singleRowNum][3] = endData.GetMaxResistance();
            singleRowNum++;
            for (int i = 0; i < data.Info.BatteryCount; i++)
            {

                if (totalRowNum >= totalR.Rows.Count)
                {
                    totalR.Rows.Add(totalR.NewRow());
                }
                totalR.Rows[totalRowNum][2] = i + 1;
                totalR.Rows[totalRowNum][3] = startData.BatteryArray[i].Resistance;
                totalR.Rows[totalRowNum++][4] = endData.BatteryArray[i].Resistance;

                if (singleRowNum >= singleR.Rows.Count)
                {
                    singleR.Rows.Add(singleR.NewRow());
                }
                singleR.Rows[singleRowNum][1] = i + 1;
                singleR.Rows[singleRowNum][2] = startData.BatteryArray[i].Resistance;
                singleR.Rows[singleRowNum++][3] = endData.BatteryArray[i].Resistance;
            }
        }
        #endregion

        #region 容量结果
        /// <summary>
        /// 容量结果
        /// </summary>
        /// <param name="data">数据</param>
        private void Capacity(int nominalCapacity,BatteryTest data)
        {
            // Sheet 3 gets one row per battery from row 20: the battery number, the nominal
            // capacity, then RealCapacity, RemanentCapacity and CapacityPercent, all taken from
            // the last sample only.
            DataTable table = mExcel.GetDataTable(3);

            TestData endData = data.DataList[data.TimeList.Last()];

            int rowNum = 20;
            for (int i = 0; i < data.Info.BatteryCount; i++)
            {
                if (rowNum >= table.Rows.Count)
                {
                    table.Rows.Add(table.NewRow());
                }
                table.Rows[rowNum][0] = i + 1;
                table.Rows[rowNum][1] = nominalCapacity;
                table.Rows[rowNum][2] = endData.BatteryArray[i].RealCapacity;
                table.Rows[rowNum][3] = endData.BatteryArray[i].RemanentCapacity;
                table.Rows[rowNum++][4] = endData.BatteryArray[i].CapacityPercent;
            }
        }
        #endregion

        #region 单体电压变化
        /// <summary>
        /// 单体电压变化
        /// </summary>
        /// <param name="data">数据</param>
        private void SingleVoltage(BatteryTest data)
        {
            // Sheet 9 holds the voltage log, with batteries split 250 per sheet. Each extra page
            // is created at the end of the workbook and named after sheet 9 plus its page index;
            // for example, page 1 of a sheet named X becomes X1.
            List<DataTable> tableList = new List<DataTable>();
            DataTable table = mExcel.GetDataTable(9);
            tableList.Add(table);

            string sheetName = table.TableName;

            // 按时间记录请求
            // 每个sheet存储的电池数
            int sheetBatteryNum = 250;
            // Ceiling division: 600 batteries give 600 / 250 = 2 with remainder 100, so 3 pages,
            // while exactly 500 gives 2. Zero batteries give no pages, so no header row is
            // written.
            int pageCount = data.Info.BatteryCount / sheetBatteryNum;
            if (data.Info.BatteryCount % sheetBatteryNum > 0)
            {
                pageCount++;
            }
            for (int i = 0; i < pageCount; i++)
            {
                if (i >= tableList.Count)
                {
                    table = mExcel.CreateNewTable(sheetName + i);
                    tableList.Add(table);
                }
                table = tableList[i];

                // The 256 string columns cover the 5 fixed columns plus up to 250 battery columns,
                // at indexes 5 to 254.
                for (int j = 0; j < 256; j++)
                {
                    // 按索引命名列，Excel导出时即对应每一列
                    DataColumn column = new DataColumn(j.ToString(), typeof(string));
                    table.Columns.Add(column);
                }
                // 时间、电压、电流变化、容量变化、测试电池个数、电池电压
                table.Rows[0][0] = "Time";
                table.Rows[0][1] = "Voltage(V)";
                table.Rows[0][2] = "Current(A)";
                table.Rows[0][3] = "Capacity(AH)";
                table.Rows[0][4] = "Nominal";
                // On page i, column j + 5 is labelled #(i * 250 + j + 1), stopping after the last
                // battery. For example, page 2 column 25 reads #521.
                for (int j = 0; j < sheetBatteryNum; j++)
                {
                    // 从x sheet开始是按索引命名
                    int batteryNo = j + 1 + i * sheetBatteryNum;
                    if (batteryNo > data.Info.BatteryCount)
                    {
                        break;
                    }
                    table.Rows[0][j + 5] = "#" + batteryNo;
                }

            }

            // 跳过首行
            int k = 1;
            // Each sample becomes row k on every page, starting below the header row. Every page
            // repeats the time, total voltage, current, lost capacity and GetMaxVoltage in columns
            // 0 to 4, so the pages line up row for row.
            foreach (TimeSpan time in data.TimeList)
            {
                TestData testData = data.DataList[time];

                foreach (DataTable t in tableList)
                {
                    // A loop rather than a single append, because a page's table may be more than
                    // one row short of k.
                    while (k >= t.Rows.Count)
                    {
                        t.Rows.Add(t.NewRow());
                    }

                    t.Rows[k][0] = time;
                    t.Rows[k][1] = testData.Voltage;
                    t.Rows[k][2] = testData.Current;
                    t.Rows[k][3] = testData.LostCapacity;
                    t.Rows[k][4] = testData.GetMaxVoltage();
                }
                // Battery j goes to page j / 250, column j % 250 + 5; for example, j = 520 lands
                // on page 2, column 25, matching the #521 header. This loop uses the sample's own
                // BatteryCount, which must not exceed the pages built from Info.BatteryCount.
                for (int j = 0; j < testData.BatteryCount; j++)
                {
                    table = tableList[j / sheetBatteryNum];
                    // 剩余的电池数量
                    int batteryNo = j % sheetBatteryNum;
                    table.Rows[k][batteryNo + 5] = testData.BatteryArray[j].Voltage;
                }
                k++;
            }

        }
        #endregion

        #region 插入图片
        /// <summary>
        /// 插入图片
        /// </summary>
        /// <param name="chartDict"></param>
        private void InsertImage(Dictionary<ImageName.ReportCapacity, byte[]> chartDict)
        {
            // Sheet indexes here are template indexes, valid only before Create removes sheets.
            // Current goes to sheet 8 and Voltage to sheet 6 at column 2, row 2, and Capacity goes
            // to sheet 3 at column 1, row 1. Txqx is placed on sheets 4 and 5 at column 1, row 1,
            // and on sheet 7 at column 2, row 2. Create later removes one of sheets 4 and 5, so
            // one of those two copies remains. Undefine and any unlisted key are ignored.
            Byte[] buffer;
            // 云图
            foreach (ImageName.ReportCapacity image in chartDict.Keys)
            {
                buffer = chartDict[image];
                switch (image)
                {
                    case ImageName.ReportCapacity.Current:
                        mExcel.InsertPicture(buffer, 8, 2, 2);
                        break;
                    case ImageName.ReportCapacity.Voltage:
                        mExcel.InsertPicture(buffer, 6, 2, 2);
                        break;
                    case ImageName.ReportCapacity.Txqx:
                        mExcel.InsertPicture(buffer, 4, 1, 1);
                        mExcel.InsertPicture(buffer, 5, 1, 1);
                        mExcel.InsertPicture(buffer, 7, 2, 2);
                        break;
                    case ImageName.ReportCapacity.Capacity:
                        mExcel.InsertPicture(buffer, 3, 1, 1);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
