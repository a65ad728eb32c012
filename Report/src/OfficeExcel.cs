/*
 * Wraps an NPOI workbook and mirrors each of its sheets into a DataTable, so callers edit plain
 * tables and Save copies them back. Open must come first: it loads the workbook and adds tables in
 * sheet order, so table index n matches sheet index n. RemoveDataTable and CreateNewTable keep
 * that match by changing both sides together. InsertPicture works on the workbook directly. Save
 * pairs tables with sheets by name, writes every cell as text and overwrites the opened file.
 */
using System;
using System.Linq;
using System.IO;
using System.Data;

using DataModel.DataStruct;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using Tracker;
using Report;

namespace Report
{
    /// <summary>
    /// Excel表格操作
    /// </summary>
    class OfficeExcel
    {
        /// <summary>
        /// The path passed to Open; Save writes the whole workbook back to this same path.
        /// </summary>
        private string mFileName;
        private IWorkbook mWorkbook;
        private DataSet mDataSet;

        public OfficeExcel()
        {
        }
        
        /// <summary>
        /// 打开文件，并获取所有sheet数据
        /// </summary>
        /// <param name="file">Excel文件（包括路径）</param>
        public void Open(string file)
        {
            mFileName = file;
            mDataSet = new DataSet();
            // The stream is closed as soon as the workbook has been read from it, so no handle
            // stays open on the file until Save reopens it.
            FileStream fileStream = File.OpenRead(mFileName);
            mWorkbook = WorkbookFactory.Create(fileStream);
            fileStream.Close();

            // Excel中工作表的数量
            for (int i=0;i<mWorkbook.NumberOfSheets;i++)
            {
                DataTable table = ReadSheet(i);
                mDataSet.Tables.Add(table);
            }
        }

        /// <summary>
        /// 保存数据。将DataTable的数据保存在已打开的工作表中
        /// </summary>
        public void Save()
        {
            // 将导出数据写入工作表
            foreach (DataTable table in mDataSet.Tables)
            {
                // Tables are paired with sheets by name, and a table whose sheet is not found is
                // skipped.
                ISheet sheet = mWorkbook.GetSheet(table.TableName);
                if (sheet == null)
                {
                    continue;
                }

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // 先认为模板中的行是退出的
                    IRow row = sheet.GetRow(i);
                    // Missing rows and cells are created, so DataTable rows appended past the
                    // template's end become new sheet rows.
                    if (row == null)
                    {
                        row = sheet.CreateRow(i);
                    }

                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        // Every column is written as text via ToString, so numbers and dates
                        // stored in the table land as string cells, and DBNull becomes an empty
                        // string.
                        ICell cell = row.GetCell(j);
                        if (cell == null)
                        {
                            cell = row.CreateCell(j);
                        }

                        // 字符串格式
                        cell.SetCellValue(table.Rows[i][j].ToString());
                    }
                }
            }

            // 保存导出数据到一个新的文件，不改变模板
            FileStream file = File.Open(mFileName, FileMode.Create, FileAccess.ReadWrite);
            mWorkbook.Write(file);
            file.Close();
        }

        /// <summary>
        /// 获取sheet数据
        /// </summary>
        /// <param name="sheetNum">sheet的序号，从0开始</param>
        /// <returns></returns>
        public DataTable GetDataTable(int sheetNum)
        {
            // Returns null rather than throwing, both for an unopened instance and for an index
            // outside the DataSet.
            if (mDataSet == null || sheetNum < 0 || sheetNum >= mDataSet.Tables.Count)
            {
                return null;
            }

            return mDataSet.Tables[sheetNum];
        }

        /// <summary>
        /// 移除sheet
        /// </summary>
        /// <param name="sheetNum"></param>
        public void RemoveDataTable(int sheetNum)
        {
            if (mDataSet == null || sheetNum < 0 || sheetNum >= mDataSet.Tables.Count)
            {
                return;
            }

            // Removing at the same index from the workbook and from the DataSet keeps the two
            // aligned; every later index on both shifts down by one.
            mWorkbook.RemoveSheetAt(sheetNum);
            mDataSet.Tables.RemoveAt(sheetNum);
        }

        /// <summary>
        /// 创建新的数据表，并写入工作簿中
        /// </summary>
        /// <param name="sheetName">sheet的名字</param>
        /// <returns></returns>
        public DataTable CreateNewTable(string sheetName)
        {
            // 将表名作为sheet名字写入工作簿中
            ISheet sheet = mWorkbook.CreateSheet(sheetName);
            // The new sheet is last in the workbook and its table is added last to the DataSet, so
            // their indexes match.
            DataTable table = ReadSheet(mWorkbook.GetSheetIndex(sheet));
            mDataSet.Tables.Add(table);

            return table;
        }

        /// <summary>
        /// 插入图片
        /// </summary>
        /// <param name="file">图片文件</param>
        /// <param name="sheetNum">要插入的Sheet</param>
        /// <param name="col">要插入的列</param>
        /// <param name="row">要插入的行</param>
        public void InsertPicture(string file, int sheetNum, int col, int row)
        {
            byte[] bytes = File.ReadAllBytes(file);

            InsertPicture(bytes, sheetNum, col, row);
        }

        /// <summary>
        /// 插入图片
        /// </summary>
        /// <param name="bytes">图片文件流</param>
        /// <param name="sheetNum">要插入的Sheet</param>
        /// <param name="col">要插入的列</param>
        /// <param name="row">要插入的行</param>
        public void InsertPicture(byte[] bytes, int sheetNum, int col, int row)
        {
            //增加图像到工作簿
            int pictureIndex = mWorkbook.AddPicture(bytes, NPOI.SS.UserModel.PictureType.JPEG);

            //创建锚定
            ISheet sheet = mWorkbook.GetSheetAt(sheetNum);

            // The bytes are registered as JPEG whatever their real format. Both anchor corners are
            // the same cell (col, row) with zero offsets, and Resize then sizes the picture from
            // that top-left cell.
            IDrawing drawing = sheet.CreateDrawingPatriarch();
            IClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, col, row, col, row);
            IPicture picture = drawing.CreatePicture(anchor, pictureIndex);

            //自动调准图片
            picture.Resize();
        }

        /// <summary>
        /// 将Workbook里面的工作表的数据保存到DataTable中
        /// </summary>
        /// <param name="sheetNum">索引</param>
        /// <returns></returns>
        private DataTable ReadSheet(int sheetNum)
        {
            if (mWorkbook == null || sheetNum < 0 || sheetNum >= mWorkbook.NumberOfSheets)
            {
                return null;
            }

            DataTable table = new DataTable(); //初始化DataTable

            ISheet sheet = mWorkbook.GetSheetAt(sheetNum);
            table.TableName = sheet.SheetName;

            #region 初始化DataTable的Columns。有的是空列，有的列索引与数据索引不对应

            // LastCellNum is one past the last cell index, so the widest row's value equals the
            // number of columns needed. For example, cells A to E give 5 columns, named 0 to 4.
            int columnNum = 0; //共有多少列

            // 遍历Excel中的所有行，获取最大列数（行中的单元格数）
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row == null)
                {
                    continue;
                }

                if (columnNum < row.LastCellNum)
                {
                    columnNum = row.LastCellNum;
                }
            }

            for (int i = 0; i < columnNum; i++)
            {
                // 按索引命名列，Excel导出时即对应每一列
                table.Columns.Add(i.ToString());
            }
            #endregion

            // 从第一行开始插入数据
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                // Every row index up to LastRowNum is added, with a missing sheet row becoming an
                // empty DataRow. DataTable row i is therefore sheet row i, which Save relies on
                // when it writes back by index.
                IRow row = sheet.GetRow(i);
                DataRow newRow = ReadRow(table, row);//初始化DataTable.Rows
                table.Rows.Add(newRow);
            }

            return table;
        }

        /// <summary>
        /// 将Excel中的一行数据读取出来; 初始化DateRow
        /// </summary>
        /// <param name="table"></param>
        /// <param name="excelRow"></param>
        /// <returns></returns>
        private DataRow ReadRow(DataTable table, IRow excelRow)
        {
            // 创建新行
            DataRow newRow = table.NewRow();

            // 新行的某列为某行的某个单元格的值
            if (excelRow != null)
            {
                // 一列一列的数据（一行中的某个单元格）
                for (int j = 0; j <= excelRow.LastCellNum; j++)
                {
                    // j runs up to LastCellNum inclusive, but that last index holds no cell, so
                    // GetCell returns null and nothing is written past the table's columns.
                    ICell cell = excelRow.GetCell(j);

                    if (cell != null)
                    {
                        // Formula cells keep the formula text, not its result, and the column
                        // stays empty if reading it throws. Error cells are left empty as well.
                        if (cell.CellType == CellType.Formula) // formula value type is system.string
                        {
                            try
                            {
                                newRow[j] = cell.CellFormula;
                            }
                            catch
                            {
                            }
                        }
                        else if (cell.CellType != CellType.Error)
                        {
                            // convert all type to string
                            newRow[j] = cell.ToString();
                        }
                    }
                }
            }

            return newRow;
        }
    }
}
