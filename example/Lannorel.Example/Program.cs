/*
 * Builds a demo window around an in-memory card with 8 inputs and 8 outputs. A CIOTable is bound
 * to that card, filled and registered in CConfigurationInfo, and two tabs then work on it. The
 * first tab runs ButtonFuntion over a grid of base IO info. The second shows one IotableEditItem
 * row per table entry, each refreshed by its own timer. CMessage tips appear in a status bar, a
 * check box switches the table to virtual IO, and a combo box signs in a UserController user.
 */
using Lannorel.Domain;
using Lannorel.Domain.MotionCard;
using Lannorel.Domain.MotionCard.Common;
using ShareData;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lannorel.Example
{
    /// <summary>
    /// 示例程序：模拟卡、IO表、IO基础信息表格与IO表页面
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            CIO cio = new CIO();
            cio.AddCard("输入卡", 8, 0);
            cio.AddCard("输出卡", 0, 8);
            CIOTable table = new CIOTable()
            {
                ControlSignalStartP = "启动",
                ControlSignalStopP = "停止",
                ControlSignalEStopP = "急停",
                ControlSignalResetP = "复位",
                runLightIOName = "绿灯",
                stopLightIOName = "黄灯",
                alarmLightIOName = "红灯",
                beepIOName = "蜂鸣器",
            };
            // setCIO has to come before CreateIOTable, because the table rows are built from the
            // card's points; a card without points leaves the table empty and raises alarm -140.
            table.setCIO(cio);
            table.CreateIOTable();
            // Once registered, CConfigurationInfo can read the start and stop signals through this
            // table.
            CConfigurationInfo.Instance.IOTable = table;

            Form form = new Form() { Text = "IO表", Width = 900, Height = 640 };
            Label status = new Label() { Dock = DockStyle.Bottom, Height = 24 };
            CMessage.Instance.TipsMessageEventHandler += (type, message) =>
            {
                // The event can be raised on a worker thread, so the text is set through
                // BeginInvoke on the form's thread. BeginInvoke does not block the raising thread,
                // and messages that arrive before the window handle exists are dropped.
                if (form.IsHandleCreated) form.BeginInvoke((Action)(() => status.Text = message));
            };
            TabControl tabs = new TabControl() { Dock = DockStyle.Fill };
            // WinForms docks the last-added control first, so status takes the bottom strip and
            // tabs fills what is left; swapping the two Add calls would let the tabs cover the
            // status bar.
            form.Controls.Add(tabs);
            form.Controls.Add(status);

            //IO基础信息
            TabPage basePage = new TabPage("IO基础信息");
            DataGridView grid = new DataGridView() { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            ButtonFuntion buttonFuntion = new ButtonFuntion(grid);
            FlowLayoutPanel baseButtons = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 32 };
            Button import = new Button() { Text = "导入" }, export = new Button() { Text = "导出" }, saveTxt = new Button() { Text = "保存TXT" };
            Button up = new Button() { Text = "上移" }, down = new Button() { Text = "下移" };
            // ButtonChange sets the enabled state of the up and down buttons. It is only called
            // when rows exist, and it reruns after every action that can change the rows or the
            // selection.
            Action buttonChange = () => { if (grid.Rows.Count > 0) buttonFuntion.ButtonChange(up, down); };
            import.Click += (s, e) => { buttonFuntion.ImportData(); buttonChange(); };
            export.Click += (s, e) => buttonFuntion.ExportToCsv();
            saveTxt.Click += (s, e) => buttonFuntion.SaveTxt();
            up.Click += (s, e) => { buttonFuntion.Dataup(up); buttonChange(); };
            down.Click += (s, e) => { buttonFuntion.Datadown(down); buttonChange(); };
            baseButtons.Controls.AddRange(new Control[] { import, export, saveTxt, up, down });
            // The same docking order applies here: baseButtons, added later, takes the top strip
            // before the grid fills the rest.
            basePage.Controls.Add(grid);
            basePage.Controls.Add(baseButtons);
            tabs.TabPages.Add(basePage);
            // The base info file is loaded once at startup; the button state is set only when the
            // form is Shown.
            buttonFuntion.ImportData();
            form.Shown += (s, e) => buttonChange();

            //IO表
            TabPage ioPage = new TabPage("IO表");
            FlowLayoutPanel rows = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            FlowLayoutPanel ioButtons = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 32 };
            Button importTable = new Button() { Text = "导入IO表", Width = 90 };
            CheckBox virtualIO = new CheckBox() { Text = "虚拟IO" };
            ComboBox login = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
            login.Items.AddRange(Enum.GetValues(typeof(AuthorityEnum)).Cast<object>().ToArray());
            // No item is selected at start, so no user is signed in until one is chosen.
            login.SelectedIndexChanged += (s, e) => UserController.Instance.SignIn((AuthorityEnum)login.SelectedItem);
            virtualIO.CheckedChanged += (s, e) => table.IsVirtualIO = virtualIO.Checked;
            Action buildRows = () =>
            {
                // ToList takes a copy, since disposing a row removes it from rows.Controls during
                // the loop; each row's timer is stopped before the row is disposed.
                foreach (IotableEditItem old in rows.Controls.OfType<IotableEditItem>().ToList())
                {
                    old.stopTimer();
                    old.Dispose();
                }
                foreach (IotableEditItemInfoStruct item in table.GetIOTableItems())
                {
                    IotableEditItem row = new IotableEditItem()
                    {
                        IOTableP = table,
                        IOCardName = item.IOCardName,
                        IOIndex = item.IOIndex,
                        IOType = item.IOType,
                        IOTableIndex = item.IOTableIndex,
                        IONotesP = item.IONotes,
                        UserSelectIOIndexFlag = true,
                    };
                    // The index choices run from 0 to IOCount-1, for example 64 entries when
                    // IOCount is 64.
                    row.comboBox1.Items.AddRange(Enumerable.Range(0, item.IOCount).Cast<object>().ToArray());
                    row.UpdateControl();
                    row.startTimer();
                    rows.Controls.Add(row);
                }
            };
            importTable.Click += (s, e) =>
            {
                OpenFileDialog f = new OpenFileDialog() { Filter = "TXT文件(*.txt)|*.txt" };
                if (f.ShowDialog() != DialogResult.OK) return;
                // The return code of InputIOTable is shown as is: 0 for success, a negative code
                // for rejected text. The rows are rebuilt either way.
                MessageBox.Show(table.InputIOTable(File.ReadAllText(f.FileName)).ToString(), "导入IO表");
                buildRows();
            };
            ioButtons.Controls.AddRange(new Control[] { importTable, virtualIO, new Label() { Text = "登录", Width = 40, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, login });
            ioPage.Controls.Add(rows);
            ioPage.Controls.Add(ioButtons);
            tabs.TabPages.Add(ioPage);
            buildRows();

            Application.Run(form);
        }
    }
}
