using Lannorel.Domain.MotionCard;
using HelperClass;
using Lannorel.Domain.MotionCard.Common;
using ShareData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lannorel.Tests
{
    public class CIOTableTests
    {
        /// <summary>
        /// 输入卡2个输入、输出卡2个输出，CreateIOTable 后用 InputIOTable 导入名字
        /// </summary>
        internal static CIOTable NewTable(params string[] names)
        {
            CIO cio = new CIO();
            cio.AddCard("输入卡", 2, 0);
            cio.AddCard("输出卡", 0, 2);
            CIOTable table = new CIOTable();
            table.setCIO(cio);
            table.CreateIOTable();
            var rows = table.ExportIOTable().Select((l, i) => string.Join("|", l.Split('|').Select((f, j) => j == 4 ? names[i] : f)));
            Assert.Equal(0, table.InputIOTable(string.Join(Environment.NewLine, rows)));
            return table;
        }

        [Fact]
        public void CreateIOTableBuildsRowsFromTheCard()
        {
            CIOTable table = NewTable("启动", "", "绿灯", "");
            var items = table.GetIOTableItems();
            Assert.Equal(new ushort[] { 0, 1, 2, 3 }, items.Select(i => i.IOTableIndex));
            Assert.Equal(new[] { "输入卡", "输入卡", "输出卡", "输出卡" }, items.Select(i => i.IOCardName));
            Assert.Equal(new ushort[] { 0, 1, 0, 1 }, items.Select(i => i.IOIndex));
            Assert.Equal(IOInOutEnum.Out, items[2].IOType);
            Assert.Equal("启动", items[0].IONotes);
        }

        [Fact]
        public void CreateIOTableWithoutCardPointsGivesAlarm140()
        {
            CIOTable table = new CIOTable();
            table.setCIO(new CIO());
            table.CreateIOTable();
            var alarms = CConfigurationInfo.Instance.GetAlarmStatus();
            Assert.True(alarms.ContainsKey(-140));
            Assert.Empty(table.GetIOTableItems());
            alarms.Remove(-140);
        }

        [Fact]
        public void InputIOTableRejectsBadText()
        {
            CIOTable table = NewTable("a", "b", "c", "d");
            List<string> rows = table.ExportIOTable();
            Assert.Equal("输入卡|0|0|In|a|64|False", rows[0]);
            Assert.Equal(-1, table.InputIOTable(rows[0]));
            Assert.Equal(-2, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|64|", "|")))));
            Assert.Equal(-2, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|b|", "|a|")))));
            Assert.Equal(-3, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|64|", "|x|")))));
            Assert.Equal("a", table.GetIOTableItems()[0].IONotes);
        }

        [Fact]
        public void SetIOWritesTheCardWithTipsAndRunLog()
        {
            CIOTable table = NewTable("启动", "", "绿灯", "红灯");
            List<string> tips = new List<string>();
            Action<DeviceMessageTypeEnum, string> handler = (t, m) => { lock (tips) tips.Add(m); };
            CMessage.Instance.TipsMessageEventHandler += handler;
            try
            {
                table.SetIO("绿灯", true);
                Assert.Equal(1, table.GetIOStatus("绿灯"));
                Assert.Equal(1, table.GetIOStatus((ushort)2));
                Assert.Equal(0, table.GetIOStatus("红灯"));
                Assert.Equal(3, table.GetIOStatus("没有"));
                Assert.Equal(1, table.getIOstatusDic()["绿灯"]);
                table.SetIO("红灯", true, 20);
                Assert.Equal(0, table.GetIOStatus("红灯"));
                Assert.Equal(0, table.GetIODefaultLevel("启动"));
                Assert.Equal(-1, table.GetIODefaultLevel("没有"));
            }
            finally
            {
                CMessage.Instance.TipsMessageEventHandler -= handler;
            }
            string[] mine;
            lock (tips) mine = tips.Where(m => m.StartsWith("绿灯|") || m.StartsWith("红灯|")).ToArray();
            Assert.StartsWith("绿灯|Out|持续输出|", mine[0]);
            Assert.Contains(mine, m => m.StartsWith("红灯|Out|延时关闭|"));
            DateTime now = DateTime.Now;
            string log = Path.Combine(Path.GetDirectoryName(typeof(CIOTable).Assembly.Location), "Log", $"{now.Day:D2}_{now.Hour:D2}run.log");
            Assert.Contains(mine[0], File.ReadAllText(log));
        }

        [Fact]
        public void VirtualIOLeavesTheCardAlone()
        {
            CIOTable table = NewTable("启动", "", "绿灯", "");
            table.IsVirtualIO = true;
            Assert.Equal(3, table.GetIOStatus("绿灯"));
            table.SetIO("绿灯", true);
            table.SetIO("启动", true);
            Assert.Equal(1, table.GetIOStatus("绿灯"));
            Assert.Equal(1, table.GetIOStatus("启动"));
            table.IsVirtualIO = false;
            Assert.Equal(0, table.GetIOStatus("绿灯"));
        }

        [Fact]
        public void NamesAndLists()
        {
            CIOTable table = NewTable("启动", "", "绿灯", "");
            table.SetIOTableNotes(new IotableEditItemInfoStruct() { IOCardName = "输入卡", IOIndex = 1, IOTableIndex = 1, IOType = IOInOutEnum.In, IONotes = "停止" });
            table.SetIOTableNotes(new TList<IotableEditItemInfoStruct>() { new IotableEditItemInfoStruct() { IOCardName = "输出卡", IOIndex = 1, IOType = IOInOutEnum.Out, IONotes = "红灯" } });
            Assert.Equal(new[] { "启动", "停止" }, table.GetInIOExitIONotes().Select(i => i.IONotes));
            Assert.Equal(new[] { "绿灯", "红灯" }, table.GetOutIOExitIONotes().Select(i => i.IONotes));
            Assert.Equal(new[] { "绿灯", "红灯" }, table.GetOutIONameListExitIONotes());
            using (IotableEditItem row = new IotableEditItem() { IOCardName = "输入卡", IOIndex = 0, IOType = IOInOutEnum.In, IONotesP = "急停" })
            {
                table.SetIOTableNotes(new TList<IotableEditItem>() { row });
            }
            Assert.Equal("急停", table.GetIOTableItems()[0].IONotes);
            table.SetIOIndex(1, 5);
            Assert.Equal(5, table.GetIOTableItems()[1].IOIndex);
            List<IotableEditItemInfoStruct> list = table.GetIOTableItems();
            list.RemoveAt(3);
            table.SetIotableItemList(list);
            Assert.Equal(3, table.GetIOTableItems().Count);
            table.SetIOTableItems(new TList<IotableEditItemInfoStruct>());
            Assert.Empty(table.GetIOTableItems());
        }
    }
}
