/*
 * Tests ButtonFuntion on a grid placed in a shown form, using the base info file shipped in
 * Config/Temp. xUnit creates a new instance per test, so the constructor gives each test a fresh
 * copy at the path ButtonFuntion reads, and Dispose deletes it. Forms opened by the code under
 * test are closed or driven through WithDialogs, so calls that would wait for a user return.
 */
using Lannorel.Domain.MotionCard.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Lannorel.Tests
{
    public class ButtonFuntionTests : IDisposable
    {
        /// <summary>
        /// 随库发布的IO基础信息文件
        /// </summary>
        static readonly string shipped = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Temp", "userInputIoTableBaseInfo.txt"));

        /// <summary>
        /// ButtonFuntion 读写的文件：测试宿主给出的 BaseDirectory 末尾没有分隔符
        /// </summary>
        static readonly string used = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "Config/Temp/userInputIoTableBaseInfo.txt");

        readonly Form form = new Form();
        readonly DataGridView grid = new DataGridView() { SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        readonly ButtonFuntion buttonFuntion;

        public ButtonFuntionTests()
        {
            // When both paths are the same, the shipped file is used directly, and both the copy
            // and the delete in Dispose are skipped so that file is not removed.
            if (used != shipped)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(used));
                File.Copy(shipped, used, true);
            }
            form.Controls.Add(grid);
            form.Show();
            buttonFuntion = new ButtonFuntion(grid);
        }

        public void Dispose()
        {
            form.Dispose();
            if (used != shipped) File.Delete(used);
        }

        /// <summary>
        /// 运行action，其间出现的模态窗口交给handle处理（默认关闭），返回这些窗口的标题
        /// </summary>
        internal static List<string> WithDialogs(Action action, Action<Form> handle = null)
        {
            List<Form> seen = new List<Form>();
            // A WinForms timer ticks on the UI thread, even inside the message loop of a modal
            // form that action opens. The tick can therefore close that form and let action
            // return.
            using (Timer timer = new Timer() { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList snapshots Application.OpenForms before forms are closed. The seen
                    // list keeps any form from being handled twice and supplies the returned
                    // titles.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
                    {
                        seen.Add(f);
                        (handle ?? (d => d.Close()))(f);
                    }
                };
                timer.Start();
                action();
            }
            return seen.Select(f => f.Text).ToList();
        }

        /// <summary>
        /// Throws when a cell value is null, so it is only used on filled rows.
        /// </summary>
        string[] Cells(int row) => Enumerable.Range(0, grid.ColumnCount).Select(j => grid.Rows[row].Cells[j].Value.ToString()).ToArray();

        void Select(params int[] rows)
        {
            grid.ClearSelection();
            foreach (int i in rows) grid.Rows[i].Selected = true;
        }

        [Fact]
        public void ImportDataLoadsTheShippedFile()
        {
            buttonFuntion.ImportData();
            Assert.Equal(16, grid.RowCount);
            Assert.Equal(new[] { "IO编号", "IO索引", "IO设备", "IO名字", "IO功能", "IO备注" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new[] { true, true, true, false, false, false }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.ReadOnly));
            // Row 8 is the first output-card row: number 8, card index 0, function 绿灯, all other
            // cells empty.
            Assert.Equal(new[] { "8", "0", "输出卡", "", "绿灯", "" }, Cells(8));
        }

        [Fact]
        public void ImportDataCreatesAMissingFileEmpty()
        {
            File.Delete(used);
            // A missing file is recreated empty and gives no rows; exporting an empty grid shows
            // one 提示 form and writes nothing.
            buttonFuntion.ImportData();
            Assert.Equal("", File.ReadAllText(used));
            Assert.Equal(0, grid.RowCount);
            Assert.Equal(new[] { "提示" }, WithDialogs(buttonFuntion.ExportToCsv));
            Assert.Equal("", File.ReadAllText(used));
        }

        [Fact]
        public void ExportToCsvThenImportDataGivesTheSameGrid()
        {
            string before = File.ReadAllText(used);
            buttonFuntion.ImportData();
            // A value containing a comma is written quoted, so X,4 becomes "X,4". Every other line
            // stays as it was, and reading the file back gives the unquoted value.
            grid.Rows[4].Cells[3].Value = "X,4";
            Assert.Equal(new[] { "提示" }, WithDialogs(buttonFuntion.ExportToCsv));
            Assert.Equal(before.Replace("4,4,输入卡,,", "4,4,输入卡,\"X,4\","), File.ReadAllText(used));
            buttonFuntion.ImportData();
            Assert.Equal(new[] { "4", "4", "输入卡", "X,4", "", "" }, Cells(4));
            Assert.Equal(16, grid.RowCount);
        }

        [Fact]
        public void SaveTxtWritesTheMapping()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            buttonFuntion.Init();
            grid.Rows.Add("0", "0", "输入卡", "", "启动", "");
            // After Init and one hand-added row, SaveTxt opens a single untitled form; it is
            // closed, so nothing is saved.
            Assert.Equal(new[] { "" }, WithDialogs(buttonFuntion.SaveTxt));
            buttonFuntion.ImportData();
            WithDialogs(buttonFuntion.SaveTxt, f =>
            {
                // Types the path into the form's empty combo box and presses Save.
                f.Controls.OfType<ComboBox>().First(c => c.Text == "").Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            });
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            Assert.Equal(16, lines.Length);
            Assert.Equal("输入卡|0|0|IN|启动|8|True", lines[0]);
            Assert.Equal("输出卡|3|11|OUT|蜂鸣器|8|True", lines[11]);
        }

        [Fact]
        public void DataupAndDatadownMoveIntoAnEmptyRowOnly()
        {
            buttonFuntion.ImportData();
            Button up = new Button(), down = new Button();
            Select(0);
            // Row 1 still holds a function, so moving row 0 down changes nothing.
            buttonFuntion.Datadown(down);
            Assert.Equal("启动", Cells(0)[4]);
            grid.Rows[1].Cells[4].Value = "";
            Select(0);
            buttonFuntion.Datadown(down);
            Assert.Equal(new[] { "", "启动", "急停" }, new[] { 0, 1, 2 }.Select(i => Cells(i)[4]));
            buttonFuntion.ButtonChange(up, down);
            Assert.True(up.Enabled);
            Select(1, 2);
            // Both selected rows move up one place and the empty row ends up below them: 启动 goes
            // to row 0 and 急停 to row 1.
            buttonFuntion.Dataup(up);
            Assert.Equal(new[] { "启动", "急停", "", "复位" }, new[] { 0, 1, 2, 3 }.Select(i => Cells(i)[4]));
            buttonFuntion.ButtonChange(up, down);
            Assert.False(up.Enabled);
            Assert.True(down.Enabled);
            Select(1);
            // Row 0 holds a function, so this move is refused.
            buttonFuntion.Dataup(up);
            Assert.Equal(new[] { "启动", "急停" }, new[] { 0, 1 }.Select(i => Cells(i)[4]));
        }

        [Fact]
        public void InitAddsTheSixColumns()
        {
            buttonFuntion.Init();
            // The column Names are English even though the HeaderText values checked in the import
            // test are Chinese.
            Assert.Equal(new[] { "IOID", "IOIndex", "IOequipment", "IOName", "IOFunction", "IORemark" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
        }
    }
}
