/*
 * Exercises the IO-table row editor, the output event raiser and the hourly log writer. Show
 * copies one CIOTable entry into an IotableEditItem, fills its index combo, calls UpdateControl
 * and hosts the row on a visible Form. The tests then type names, pick combo items, click the IO
 * button and start the timer, expecting each change in the table. They poll with
 * CIOTableTests.Until while pumping Application.DoEvents so timer ticks run.
 * UserController.Instance is shared state; the output test signs in as OPERATOR and ENGINEER, then
 * leaves ENGINEER active.
 */
using Lannorel.Domain;
using Lannorel.Domain.MotionCard.Common;
using LogRelateTemp;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace Lannorel.Tests
{
    public class IotableEditItemTests
    {
        /// <summary>
        /// 在窗口中显示一行：IO表的第tableIndex行
        /// </summary>
        static IotableEditItem Show(CIOTable table, ushort tableIndex, Action<IotableEditItem> set = null)
        {
            IotableEditItemInfoStruct item = table.GetIOTableItems()[tableIndex];
            IotableEditItem row = new IotableEditItem() { IOTableP = table, IOCardName = item.IOCardName, IOIndex = item.IOIndex, IOType = item.IOType, IOTableIndex = tableIndex, IONotesP = item.IONotes };
            // The callback runs before UpdateControl, so flags such as UserSelectIOIndexFlag are
            // already set when the controls' enabled states are worked out.
            set?.Invoke(row);
            // Indexes 0 to 7 are added here, so SelectedIndex 6 in the input test names an
            // existing item.
            row.comboBox1.Items.AddRange(Enumerable.Range(0, 8).Cast<object>().ToArray());
            row.UpdateControl();
            Form form = new Form();
            form.Controls.Add(row);
            form.Show();
            return row;
        }

        /// <summary>
        /// Searches child controls recursively and takes the first match; a missing name throws
        /// because the result array is empty.
        /// </summary>
        static Control Find(IotableEditItem row, string name) => row.Controls.Find(name, true)[0];

        [Fact]
        public void OutputRowShowsRenamesAndToggles()
        {
            // Index 4 holds "绿灯"; indexes 1 to 3 are empty names.
            CIOTable table = CIOTableTests.NewTable("启动", "", "", "", "绿灯");
            IotableEditItem row = Show(table, 4, r => r.UserSelectIOIndexFlag = true);
            Control button = Find(row, "ButIODispAndAciton");
            // The label reads index, card name and IO type joined by commas.
            Assert.Equal("4,输出卡,Out", Find(row, "LabIOCardInfo").Text);
            Assert.Equal("绿灯", row.TbxIOName.Text);
            Assert.True(row.comboBox1.Enabled);
            Assert.False(row.CboIOType.Enabled);
            Assert.Empty(row.CboIOType.Items);

            // A rename is expected to reach the table entry and the row's own item info at once.
            row.TbxIOName.Text = "运行灯";
            Assert.Equal("运行灯", table.GetIOTableItems()[4].IONotes);
            Assert.Equal("运行灯", row.GetIOTableItemInfo().IONotes);

            row.startTimer();
            // While the output is 0 the timer should paint the button green and show LowLevel; a
            // click sets the output to 1, and the next tick shows red and HighLevel.
            Assert.True(CIOTableTests.Until(() => { Application.DoEvents(); return button.BackColor == Color.Green; }));
            Assert.Equal(IOLevelEnum.LowLevel.ToString(), button.Text);
            ((Button)button).PerformClick();
            Assert.Equal(1, table.GetIOStatus("运行灯"));
            Assert.True(CIOTableTests.Until(() => { Application.DoEvents(); return button.BackColor == Color.Red; }));
            Assert.Equal(IOLevelEnum.HighLevel.ToString(), button.Text);
            ((Button)button).PerformClick();
            Assert.Equal(0, table.GetIOStatus("运行灯"));
            row.stopTimer();

            // Signing in as OPERATOR is expected to disable both the button and the name box on
            // the live row.
            UserController.Instance.SignIn(AuthorityEnum.OPERATOR);
            Assert.False(button.Enabled);
            Assert.False(row.TbxIOName.Enabled);
            UserController.Instance.SignIn(AuthorityEnum.ENGINEER);
            Assert.True(button.Enabled);
            Assert.True(row.TbxIOName.Enabled);

            row.startTimer();
            Assert.True(CIOTableTests.Until(() => { Application.DoEvents(); return button.BackColor == Color.Green; }));
            // Once the form is disposed the timer should no longer repaint, so Until gives up and
            // returns false, and later sign-ins leave the old row's name box untouched.
            row.FindForm().Dispose();
            table.SetIO("运行灯", true);
            Assert.False(CIOTableTests.Until(() => { Application.DoEvents(); return button.BackColor == Color.Red; }));
            UserController.Instance.SignIn(AuthorityEnum.OPERATOR);
            Assert.True(row.TbxIOName.Enabled);
            // A row created while OPERATOR is signed in starts with its name box disabled.
            IotableEditItem later = Show(table, 5);
            Assert.False(later.TbxIOName.Enabled);
            UserController.Instance.SignIn(AuthorityEnum.ENGINEER);
            later.IOCardName = "别的卡";
            later.TbxIOName.Text = "新名";
            ((Button)Find(later, "ButIODispAndAciton")).PerformClick();
            // After the card name is changed to one the table lacks, the click is expected to
            // leave GetIOStatus returning 3 for the new name.
            Assert.Equal(3, table.GetIOStatus("新名"));
            later.FindForm().Dispose();
        }

        [Fact]
        public void InputRowGetsTheKeywordsAndSetsTheIndex()
        {
            CIOTable table = CIOTableTests.NewTable("启动");
            IotableEditItem row = Show(table, 1, r => r.UserSelectIOKeyCboItemFlag = true);
            Assert.True(row.CboIOType.Enabled);
            Assert.False(row.comboBox1.Enabled);
            // The keyword combo lists the enum names in declaration order.
            Assert.Equal(Enum.GetNames(typeof(iotableKeywordeEnum)), row.CboIOType.Items.Cast<string>());
            // Typing a keyword name is expected to set IOKeyWord and select the same combo item.
            row.TbxIOName.Text = "暂停";
            Assert.Equal(iotableKeywordeEnum.暂停, row.IOKeyWord);
            Assert.Equal("暂停", row.CboIOType.SelectedItem);
            row.comboBox1.SelectedIndex = 6;
            // Choosing index 6 in the combo writes 6 into table entry 1.
            Assert.Equal(6, table.GetIOTableItems()[1].IOIndex);
            row.FindForm().Dispose();
        }

        [Fact]
        public void EventioOutStartRaisesIoOutEvent()
        {
            EventioOut eventioOut = new EventioOut();
            object args = null;
            eventioOut.ioOutEvent += (s, e) => args = e;
            // The event is expected to fire during start itself, carrying an IoOutdata.
            eventioOut.start();
            Assert.IsType<IoOutdata>(args);
        }

        [Fact]
        public void LogPrintWritesEachKindIntoItsHourFile()
        {
            LogPrint print = new LogPrint();
            // A fresh GUID lets each assertion match only lines written by this run.
            string message = Guid.NewGuid().ToString();
            print.PrintRunLog(message);
            print.Print_getIOstatusDicLog(message);
            print.Print_GetIOStatusLog(message);
            print.Print_SetIOLog(message);
            print.Print_SetIOReverse(message);
            DateTime now = DateTime.Now;
            foreach (string kind in new[] { "run", "getIOstatusDic", "GetIOStatus", "SetIO", "SetIOReverse" })
            {
                // Files sit in a Log folder beside the assembly, named by day, hour and kind; day
                // 7, hour 9 and kind run give "07_09run.log".
                string log = Path.Combine(Path.GetDirectoryName(typeof(LogPrint).Assembly.Location), "Log", $"{now.Day:D2}_{now.Hour:D2}{kind}.log");
                // Each line is expected as an hh:mm:ss:fff time, eight spaces, the message, then a
                // line break.
                Assert.Matches(@"(^|\n)\d\d:\d\d:\d\d:\d\d\d {8}" + message + @"\r?\n", File.ReadAllText(log));
            }
        }
    }
}
