/*
 * Backs a WinForms IO table editor built around one DataGridView whose first six columns are table
 * index, IO index, service, name, function notes and remark. ImportData reads a comma-separated
 * file from Config\Temp under the application base directory into a DataTable. It keeps each row's
 * last two fields aside in a list indexed by row. ExportToCsv writes the grid back to that same
 * file and re-appends those two fields, while SaveTxt writes a pipe-separated copy to a file the
 * user picks. Dataup and Datadown shift only columns 3 to 5 of a selected block into an empty
 * neighbouring row, so the row index stays a valid key into the kept-field list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;

namespace Lannorel.Domain.MotionCard.Common
{
    public class ButtonFuntion
    {
        //IO表数据类
        public struct UserIOTableStruct
        {
            public int IOTableIndex;        //IO的总编号
            public string IOService;        //IO的总服务类型
            public int IOIndex;             //IO的具体编号
            /// <summary>
            /// Filled in SaveTxt from the first kept field of the row, not from a grid cell.
            /// </summary>
            public int IOCount;             //IO设计的总个数
            public string IOName;           //IO名称
            public string IONotes;          //IO功能说明
            public string IORemark;         //IO备注
        }

        /// <summary>
        /// Stays null until SaveTxt reads every row without error, then holds that snapshot.
        /// </summary>
        public List<UserIOTableStruct> IOTableData { get; set; } = null;
        /// <summary>
        /// One entry per data line of the imported file, holding its last two fields (the iocount
        /// and defaultlevel columns ExportToCsv writes); entry i belongs to grid row i, a pairing
        /// SaveTxt and ExportToCsv rely on, and ImportData clears and rebuilds it.
        /// </summary>
        private List<Tuple<string, string>> twoNodisplayField = new List<Tuple<string, string>>();
        DataGridView dataGridView1;
        public ButtonFuntion(DataGridView view)
        {
            dataGridView1 = view;
        }
        /// <summary>
        /// Reads every grid row into a list before the file dialog opens, so a bad row stops the
        /// save before anything is written; each row then becomes one line of service, IO index,
        /// table index, IN or OUT, notes, count and True, and name and remark are not written.
        /// </summary>
        public void SaveTxt()                      //保存数据
        {
            List<UserIOTableStruct> tmpIOTableData = new List<UserIOTableStruct>();

            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                try
                {
                    // A row with an empty cell or no matching hidden field throws here. The error is
                    // shown and nothing is written, rather than a file missing that row and the rest.
                    tmpIOTableData.Add(new UserIOTableStruct()
                    {
                        IOService = dataGridView1.Rows[i].Cells[2].Value.ToString(),
                        IOIndex = Convert.ToInt32(dataGridView1.Rows[i].Cells[1].Value),
                        IOTableIndex = Convert.ToInt32(dataGridView1.Rows[i].Cells[0].Value),
                        IOName = dataGridView1.Rows[i].Cells[3].Value.ToString(),
                        IOCount = Convert.ToInt32(twoNodisplayField[i].Item1),
                        IONotes = dataGridView1.Rows[i].Cells[4].Value.ToString(),
                        IORemark = dataGridView1.Rows[i].Cells[5].Value.ToString(),
                    }
                        );

                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    return;
                }
            }
            SaveFileDialog f = new SaveFileDialog();
            f.DefaultExt = "txt";
            f.Filter = "TXT文件(*.txt)|*.txt";
            f.RestoreDirectory = true;
            f.Title = "TXT文件保存路径";
            // Cancelling the dialog ends the save with nothing written.
            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            //判断文件是否存在,若存在则删除
            try
            {
                if (System.IO.File.Exists(f.FileName))
                {
                    // Deleting first matters because OpenOrCreate does not truncate; writing
                    // shorter text over an older, longer file would leave its tail behind.
                    System.IO.File.Delete(f.FileName);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return;
            }
            FileStream fs = new System.IO.FileStream(f.FileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
            StreamWriter m_streamWriter = new StreamWriter(fs, System.Text.Encoding.Default);
            //清空这个文件
            m_streamWriter.Flush();//开始写入
            m_streamWriter.BaseStream.Seek(0, SeekOrigin.Begin);//开始写入
            IOTableData = tmpIOTableData;
            foreach (var item in IOTableData)
            {
                // A service text containing 输入 marks the line IN, and any other text marks it OUT.
                // E.g. table index 12, IO index 3, service 输入卡1, notes Start and count 16 give
                // 输入卡1|3|12|IN|Start|16|True.
                if (item.IOService.Contains("输入"))
                {
                    m_streamWriter.WriteLine(item.IOService + "|" + item.IOIndex +
                       "|" + item.IOTableIndex + "|IN|" + item.IONotes + "|" + item.IOCount.ToString() + "|True");

                }
                else
                {

                    m_streamWriter.WriteLine(item.IOService + "|" + item.IOIndex +
                        "|" + item.IOTableIndex + "|OUT|" + item.IONotes + "|" + item.IOCount.ToString() + "|True");
                }
            }
            m_streamWriter.Flush();
            m_streamWriter.Close();
            fs.Close();
        }
        /// <summary>
        /// Rebuilds the grid from the temporary file: the first line is the header and every later
        /// non-empty line is a record. A missing file is created empty, which yields a table with
        /// no columns or rows. Lines are split on CRLF only, so a file with bare LF endings reads
        /// as a single header line.
        /// </summary>
        public DataTable ImportData()                 //导入数据
        {
            twoNodisplayField.Clear();
            dataGridView1.Columns.Clear();
            DataTable dt = new DataTable();
            string line = "";
            string[] strArray = null;
            string[] headerFields = null;
            int colNums = 0;
            bool isHeaderLine = true;

            string directory = System.AppDomain.CurrentDomain.BaseDirectory + "Config\\Temp";
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }


            string filePath = directory + "\\userInputIoTableBaseInfo.txt";

            if (!File.Exists(filePath))
            {

                File.WriteAllText(filePath, "", Encoding.Default);

            }


            string fileText = File.ReadAllText(filePath, Encoding.Default);
            string[] IOTableTextArry = fileText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < IOTableTextArry.Length; i++)
            {
                line = IOTableTextArry[i];
                if (isHeaderLine)
                {
                    headerFields = line.Split(new char[] { ',' });
                    isHeaderLine = false;
                    // The header needs at least two fields; the last two name the kept fields and
                    // get no grid column.
                    colNums = headerFields.Length - 2;//最后两位是IO的一些设定.
                    for (int j = 0; j < colNums; j++)
                    {
                        // The first three columns (table index, IO index, service) are read-only,
                        // so users edit only name, function and remark, the cells the move methods
                        // shift.
                        if (j < 3)
                        {
                            // Any quote in a header name becomes a comma, so column names never
                            // keep quote characters.
                            headerFields[j] = headerFields[j].Replace("\"", ",");
                            DataColumn dc = new DataColumn(headerFields[j]);
                            dc.ReadOnly = true;

                            dt.Columns.Add(dc);

                        }
                        else
                        {
                            headerFields[j] = headerFields[j].Replace("\"", ",");
                            DataColumn dc = new DataColumn(headerFields[j]);
                            dt.Columns.Add(dc);
                        }


                    }
                }
                else
                {
                    // 只按引号外的逗号拆分，带逗号的值由ExportToCsv加上引号
                    strArray = Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

                    twoNodisplayField.Add(new Tuple<string, string>(strArray[headerFields.Length - 2], strArray[headerFields.Length - 1]));
                    DataRow dr = dt.NewRow();
                    for (int j = 0; j < colNums; j++)
                    {
                        // Every quote is removed, so the field "x,y" from the split becomes x,y in
                        // the cell.
                        dr[j] = strArray[j].Replace("\"", "");
                    }
                    dt.Rows.Add(dr);
                }
            }
            dataGridView1.DataSource = dt;
            // Without the new-row line, Rows.Count equals the number of records, so grid row i
            // lines up with kept-field entry i and the move methods index only real rows.
            dataGridView1.AllowUserToAddRows = false;
            return dt;
        }
        /// <summary>
        /// Overwrites the file ImportData reads, writing only visible rows and columns, quoting
        /// values that hold a comma or quote, and ending each row with its two kept fields, so a
        /// later ImportData rebuilds the same table.
        /// </summary>
        public void ExportToCsv()
        {
            // With the new-row line turned off by ImportData, zero rows means nothing has been
            // imported yet.
            if (dataGridView1.Rows.Count == 0)
            {
                MessageBox.Show("DataGridView中内容为空,请先导入数据!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                StreamWriter sw = null;
                string directory = System.AppDomain.CurrentDomain.BaseDirectory + "Config\\Temp";
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                string filePath = directory + "\\userInputIoTableBaseInfo.txt";

                try
                {
                    int blockBufferSize = 1 * 1024;
                    // The buffer grows by 1024 characters per started block of 2000 rows: 4500
                    // rows give 3 blocks and a 3072-character buffer. The row count is at least 1
                    // here, so the size is never zero.
                    int blockCount = (int)Math.Ceiling((double)dataGridView1.RowCount / 2000);

                    sw = new StreamWriter(filePath, false, Encoding.Default, blockBufferSize * blockCount);
                    sw.NewLine = "\r\n";
                    string colStr = "";
                    //拼接字符串colStr                   
                    for (int i = 0; i < dataGridView1.Columns.Count; i++)
                    {
                        // The last column's header is always written, with no trailing comma;
                        // earlier columns are written only when visible, each followed by a comma.
                        if (i != dataGridView1.Columns.Count - 1) //如果不是最后一列
                        {
                            if (dataGridView1.Columns[i].Visible == true)
                            {
                                colStr += dataGridView1.Columns[i].HeaderText + ",";

                            }
                        }
                        else
                        {
                            colStr += dataGridView1.Columns[i].HeaderText;
                        }
                    }
                    // These two names take the last two header places, which ImportData turns into
                    // kept fields instead of columns.
                    colStr = colStr + "," + "iocount" + "," + "defaultlevel";
                    sw.WriteLine(colStr);
                    //逐行导入数据
                    for (int i = 0; i < dataGridView1.RowCount; i++)
                    {
                        if (dataGridView1.Rows[i].Visible == true)
                        {
                            string rowStr = "";
                            for (int j = 0; j < dataGridView1.ColumnCount; j++)
                            {
                                if (dataGridView1.Columns[j].Visible == true)
                                {
                                    if (dataGridView1.Rows[i].Cells[j].Value != null)
                                    {
                                        var str = dataGridView1.Rows[i].Cells[j].Value.ToString();
                                        // 含逗号或引号的值加引号（值内引号成对），导入时去掉引号
                                        rowStr += str.Contains(",") || str.Contains("\"") ? "\"" + str.Replace("\"", "\"\"") + "\"" : str;
                                        // Each visible cell, null or not, is followed by a comma,
                                        // so a row has one field per visible column before the
                                        // kept fields. E.g. cells 1, 2, X, a,b, empty and null
                                        // with kept 16 and True give 1,2,X,"a,b",,,16,True.
                                        rowStr += ",";
                                    }
                                    else
                                    {
                                        rowStr += ",";
                                    }
                                }
                            }
                            // The kept fields are looked up by grid row index, the same pairing
                            // ImportData built.
                            rowStr = rowStr + twoNodisplayField[i].Item1 + "," + twoNodisplayField[i].Item2;
                            sw.WriteLine(rowStr);
                        }
                    }
                    sw.Flush();
                    sw.Close();

                    MessageBox.Show("保存成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    // Closing here releases the file handle when writing fails partway.
                    sw?.Close();
                    MessageBox.Show(ex.Message, "保存错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
        }


        /// <summary>
        /// Moves the name, function and remark of the selected rows up one row, and only when the
        /// row just above the block has all three empty; columns 0 to 2 stay where they are. Any
        /// exception, such as no selection or a null cell in the checked row, is swallowed by the
        /// empty catch, so the click ends silently.
        /// </summary>
        public void Dataup(Button upBut)          //上移
        {
            try
            {
                int k = 0;
                List<object> cellValues = new List<object>();

                int selectedCount = dataGridView1.SelectedRows.Count;
                int j = dataGridView1.SelectedRows[0].Index;
                // In the first branch j is the bottom row; there, a block starting at row 0 makes
                // j - selectedCount negative, and the index throws into the catch.
                if (j > 0)
                {
                    // SelectedRows[0] is the highest row, so the block runs from
                    // j-selectedCount+1 to j. E.g. rows 4-6 selected gives j=6 and selectedCount=3,
                    // row 3 must be empty, rows 3-5 receive the contents and row 6 is cleared.
                    if (dataGridView1.SelectedRows[0].Index > dataGridView1.SelectedRows[selectedCount - 1].Index)
                    {
                        // Values are copied in top-down order before any write, three per row, so
                        // block row k sits at 3k, 3k+1 and 3k+2, and shifting in place cannot
                        // overwrite values still to be moved.
                        for (int i = j - selectedCount + 1; i <= j; i++)
                        {
                            cellValues.Add(dataGridView1.Rows[i].Cells[3].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[4].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[5].Value);
                        }
                        if (string.IsNullOrEmpty(dataGridView1.Rows[j - selectedCount].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j - selectedCount].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j - selectedCount].Cells[5].Value.ToString()))
                        {
                            for (int i = j - selectedCount; i < j; i++)
                            {
                                dataGridView1.Rows[i].Cells[3].Value = cellValues[3 * k];
                                dataGridView1.Rows[i].Cells[4].Value = cellValues[3 * k + 1];
                                dataGridView1.Rows[i].Cells[5].Value = cellValues[3 * k + 2];
                                k++;
                            }
                            // Only the vacated bottom row is cleared; every other row was
                            // overwritten by the row below it.
                            dataGridView1.Rows[j].Cells[3].Value = null;
                            dataGridView1.Rows[j].Cells[4].Value = null;
                            dataGridView1.Rows[j].Cells[5].Value = null;
                            // The new positions are selected and the vacated row deselected, so
                            // the selection follows the block and another click moves it again.
                            for (int i = j - selectedCount; i < j; i++)
                            {
                                dataGridView1.Rows[i].Selected = true;
                            }
                            dataGridView1.Rows[j].Selected = false;
                        }
                    }
                    else
                    {
                        // Here SelectedRows[0] is the top row, which also covers a single selected
                        // row. E.g. rows 4-6 with j=4 and selectedCount=3 need row 3 empty; rows
                        // 3-5 are filled and row 6 is cleared.
                        for (int i = j; i <= j + selectedCount - 1; i++)
                        {
                            cellValues.Add(dataGridView1.Rows[i].Cells[3].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[4].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[5].Value);
                        }
                        if (string.IsNullOrEmpty(dataGridView1.Rows[j - 1].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j - 1].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j - 1].Cells[5].Value.ToString()))
                        {
                            for (int i = j - 1; i < j + selectedCount - 1; i++)
                            {
                                dataGridView1.Rows[i].Cells[3].Value = cellValues[3 * k];
                                dataGridView1.Rows[i].Cells[4].Value = cellValues[3 * k + 1];
                                dataGridView1.Rows[i].Cells[5].Value = cellValues[3 * k + 2];
                                k++;
                            }
                            dataGridView1.Rows[j + selectedCount - 1].Cells[3].Value = null;
                            dataGridView1.Rows[j + selectedCount - 1].Cells[4].Value = null;
                            dataGridView1.Rows[j + selectedCount - 1].Cells[5].Value = null;
                            for (int i = j - 1; i < j + selectedCount - 1; i++)
                            {
                                dataGridView1.Rows[i].Selected = true;
                            }
                            dataGridView1.Rows[j + selectedCount - 1].Selected = false;
                        }
                    }
                }

            }
            catch { }
        }
        /// <summary>
        /// Mirror of Dataup: moves the block's name, function and remark down one row when the row
        /// just below has all three empty, clears the block's top row and shifts the selection
        /// down. At the last grid row, the check reads past the end and the exception is swallowed.
        /// </summary>
        public void Datadown(Button downBut)      //下移
        {
            try
            {
                int k = 0;
                int selectedCount = dataGridView1.SelectedRows.Count;
                List<object> cellValues = new List<object>();

                int j = dataGridView1.SelectedRows[0].Index;
                if (j >= 0)
                {
                    if (dataGridView1.SelectedRows[0].Index > dataGridView1.SelectedRows[selectedCount - 1].Index)
                    {
                        for (int i = j - selectedCount + 1; i <= j; i++)
                        {
                            cellValues.Add(dataGridView1.Rows[i].Cells[3].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[4].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[5].Value);
                        }
                        // E.g. rows 4-6 selected bottom-first give j=6 and selectedCount=3: row 7
                        // must be empty, rows 5-7 receive the contents of rows 4-6, and row 4 is
                        // cleared.
                        if (string.IsNullOrEmpty(dataGridView1.Rows[j + 1].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j + 1].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j + 1].Cells[5].Value.ToString()))
                        {
                            for (int i = j - selectedCount + 2; i < j + 2; i++)
                            {
                                dataGridView1.Rows[i].Cells[3].Value = cellValues[3 * k];
                                dataGridView1.Rows[i].Cells[4].Value = cellValues[3 * k + 1];
                                dataGridView1.Rows[i].Cells[5].Value = cellValues[3 * k + 2];
                                k++;
                            }
                            dataGridView1.Rows[j - selectedCount + 1].Cells[3].Value = null;
                            dataGridView1.Rows[j - selectedCount + 1].Cells[4].Value = null;
                            dataGridView1.Rows[j - selectedCount + 1].Cells[5].Value = null;
                            for (int i = j - selectedCount + 2; i < j + 2; i++)
                            {
                                dataGridView1.Rows[i].Selected = true;
                            }
                            dataGridView1.Rows[j - selectedCount + 1].Selected = false;
                        }
                    }
                    else
                    {
                        for (int i = j; i <= j + selectedCount - 1; i++)
                        {
                            cellValues.Add(dataGridView1.Rows[i].Cells[3].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[4].Value);
                            cellValues.Add(dataGridView1.Rows[i].Cells[5].Value);
                        }
                        // E.g. rows 4-6 selected top-first give j=4: row 7 must be empty, rows 5-7
                        // receive the contents, and row 4 is cleared.
                        if (string.IsNullOrEmpty(dataGridView1.Rows[j + selectedCount].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j + selectedCount].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[j + selectedCount].Cells[5].Value.ToString()))
                        {
                            for (int i = j + 1; i < j + selectedCount + 1; i++)
                            {
                                dataGridView1.Rows[i].Cells[3].Value = cellValues[3 * k];
                                dataGridView1.Rows[i].Cells[4].Value = cellValues[3 * k + 1];
                                dataGridView1.Rows[i].Cells[5].Value = cellValues[3 * k + 2];
                                k++;
                            }
                            dataGridView1.Rows[j].Cells[3].Value = null;
                            dataGridView1.Rows[j].Cells[4].Value = null;
                            dataGridView1.Rows[j].Cells[5].Value = null;
                            for (int i = j + 1; i < j + selectedCount + 1; i++)
                            {
                                dataGridView1.Rows[i].Selected = true;
                            }
                            dataGridView1.Rows[j].Selected = false;
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Enables the up button only when the first row's name, function and remark are all empty,
        /// and the down button only when the last row's are. It needs at least one row with
        /// non-null values in those cells, otherwise it throws, since nothing here catches.
        /// </summary>
        public void ButtonChange(Button upBut, Button downBut)
        {
            if (string.IsNullOrEmpty(dataGridView1.Rows[0].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[0].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[0].Cells[5].Value.ToString()))
            {
                upBut.Enabled = true;
            }
            else
            {
                upBut.Enabled = false;
            }
            if (string.IsNullOrEmpty(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[3].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[4].Value.ToString()) && string.IsNullOrEmpty(dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[5].Value.ToString()))
            {
                downBut.Enabled = true;
            }
            else
            {
                downBut.Enabled = false;
            }
        }
        /// <summary>
        /// Builds six unbound text columns in the order the other methods index: 0 table index, 1
        /// IO index and 2 service, all read-only, then 3 name, 4 function and 5 remark. ImportData
        /// clears these columns before binding its own table.
        /// </summary>
        public void Init()
        {
            DataGridViewTextBoxColumn iOTableIndex = new DataGridViewTextBoxColumn();
            iOTableIndex.HeaderText = "IO编号";
            iOTableIndex.Name = "IOID";
            iOTableIndex.ReadOnly = true;

            DataGridViewTextBoxColumn IOIndex = new DataGridViewTextBoxColumn();
            IOIndex.HeaderText = "IO索引";
            IOIndex.Name = "IOIndex";
            IOIndex.ReadOnly = true;

            DataGridViewTextBoxColumn IOService = new DataGridViewTextBoxColumn();
            IOService.HeaderText = "IO设备";
            IOService.Name = "IOequipment";
            IOService.ReadOnly = true;

            DataGridViewTextBoxColumn IOName = new DataGridViewTextBoxColumn();
            IOName.HeaderText = "IO名字";
            IOName.Name = "IOName";

            DataGridViewTextBoxColumn IONotes = new DataGridViewTextBoxColumn();
            IONotes.HeaderText = "IO功能";
            IONotes.Name = "IOFunction";

            DataGridViewTextBoxColumn IORemark = new DataGridViewTextBoxColumn();
            IORemark.HeaderText = "IO备注";
            IORemark.Name = "IORemark";

            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { iOTableIndex, IOIndex,  IOService, IOName, IONotes, IORemark });
        }

    }
}
