/*
 * Tests CIOTable on an in-memory card, together with IotableEditItem and F_Edge. The tests share
 * the CMessage and CConfigurationInfo singletons and the table's polling work, so parallel runs
 * are switched off and timed effects are awaited with Until. NewTable builds the usual 8-point
 * table, and each test removes the alarms it adds.
 */
using HelperClass;
using Lannorel.Domain.MotionCard;
using Lannorel.Domain.MotionCard.Common;
using ShareData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lannorel.Tests
{
    public class CIOTableTests
    {
        /// <summary>
        /// 输入卡4个输入（表格索引0-3）、输出卡4个输出（4-7），CreateIOTable 后用 InputIOTable 导入名字
        /// </summary>
        internal static CIOTable NewTable(params string[] names)
        {
            CIO cio = new CIO();
            cio.AddCard("输入卡", 4, 0);
            cio.AddCard("输出卡", 0, 4);
            CIOTable table = new CIOTable();
            table.setCIO(cio);
            table.CreateIOTable();
            // Each exported line reads card|card index|table number|In or Out|name|count|default
            // high. Field 4 is replaced by names[i], or left empty past the end of names, so
            // NewTable("启动") names only row 0.
            var rows = table.ExportIOTable().Select((l, i) => string.Join("|", l.Split('|').Select((f, j) => j == 4 ? names.ElementAtOrDefault(i) ?? "" : f)));
            Assert.Equal(0, table.InputIOTable(string.Join(Environment.NewLine, rows)));
            return table;
        }

        /// <summary>
        /// 等待轮询线程，最多3秒
        /// </summary>
        internal static bool Until(Func<bool> condition)
        {
            // Checks every 10 ms up to 300 times and then once more, so a condition that turns
            // true within about 3 seconds passes.
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(10);
            return condition();
        }

        [Fact]
        public void CreateIOTableBuildsRowsFromTheCard()
        {
            CIOTable table = NewTable("启动");
            var items = table.GetIOTableItems();
            // Table numbers run from 0 to 7 across the cards in the order they were added, while
            // the card index restarts at 0 for each card.
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (ushort)i), items.Select(i => i.IOTableIndex));
            Assert.Equal("输出卡", items[4].IOCardName);
            Assert.Equal(IOInOutEnum.Out, items[4].IOType);
            Assert.Equal(new ushort[] { 0, 1, 2, 3, 0, 1, 2, 3 }, items.Select(i => i.IOIndex));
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
            // The alarm is removed so that later tests, such as the stack light test, do not see
            // it.
            alarms.Remove(-140);
        }

        [Fact]
        public void InputIOTableRejectsBadText()
        {
            CIOTable table = NewTable("a", "b");
            List<string> rows = table.ExportIOTable();
            Assert.Equal("输入卡|0|0|In|a|64|False", rows[0]);
            // A single line for an 8-row table returns -1.
            Assert.Equal(-1, table.InputIOTable(rows[0]));
            // A line missing a field, or two rows with the same non-empty name, gives -2. This
            // table's many empty names are accepted, so empty names do not count as duplicates.
            Assert.Equal(-2, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|64|", "|")))));
            Assert.Equal(-2, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|b|", "|a|")))));
            Assert.Equal(-3, table.InputIOTable(string.Join(Environment.NewLine, rows.Select(r => r.Replace("|64|", "|x|")))));
            Func<Func<string, string>, int> import = change => table.InputIOTable(string.Join(Environment.NewLine, rows.Select(change)));
            // A card index used twice on one card, a table number out of place, or a short line
            // also gives -2; a non-numeric table number gives -3.
            Assert.Equal(-2, import(r => r.Replace("输入卡|1|1|", "输入卡|0|1|")));
            Assert.Equal(-2, import(r => r.Replace("|1|In|", "|9|In|")));
            Assert.Equal(-2, import(r => r.Replace("输入卡|0|0|In|a|64|False", "输入卡|0")));
            Assert.Equal(-3, import(r => r.Replace("|1|In|", "|x|In|")));
            // The rejected imports left the names unchanged.
            Assert.Equal("a", table.GetIOTableItems()[0].IONotes);
            // 两张输入卡的同一卡上索引不算重复
            CIO twoInputCards = new CIO();
            twoInputCards.AddCard("输入卡1", 4, 0);
            twoInputCards.AddCard("输入卡2", 4, 0);
            twoInputCards.AddCard("输出卡", 0, 4);
            CIOTable twoCardTable = new CIOTable();
            twoCardTable.setCIO(twoInputCards);
            twoCardTable.CreateIOTable();
            // Index 0 on the second input card is not a duplicate of index 0 on the first, so card
            // indexes are compared within each card.
            Assert.Equal(0, twoCardTable.InputIOTable(string.Join(Environment.NewLine, twoCardTable.ExportIOTable().Select(r => r.Replace("|0|0|In||", "|0|0|In|启动|")))));
        }

        [Fact]
        public void InputUserIOTableListsEntries()
        {
            string res = new CIOTable().InputUserIOTable(new List<CIOTable.UserIOTableStruct>()
            {
                new CIOTable.UserIOTableStruct() { IOName = "X0", IONotes = "启动", IORemark = "门口" },
                new CIOTable.UserIOTableStruct() { IOName = "Y0", IONotes = "绿灯", IORemark = "" },
            });
            // A header line comes first, then one line per entry, joined by CRLF with no trailing
            // break; an empty remark leaves a trailing comma.
            Assert.Equal("IO名,IO功能注释,备注\r\nX0,启动,门口\r\nY0,绿灯,", res);
        }

        [Fact]
        public void SetIOWritesTheCardWithTipsAndRunLog()
        {
            // Names map to table rows: 启动 to row 0, 绿灯 to row 4 (output 0), 红灯 to row 5 and 黄灯 to
            // row 6.
            CIOTable table = NewTable("启动", "", "", "", "绿灯", "红灯", "黄灯");
            List<string> tips = new List<string>();
            Action<DeviceMessageTypeEnum, string> handler = (t, m) => { lock (tips) tips.Add(m); };
            CMessage.Instance.TipsMessageEventHandler += handler;
            try
            {
                table.SetIO("绿灯", true);
                Assert.Equal(1, table.GetIOStatus("绿灯"));
                Assert.Equal(1, table.GetIOStatus((ushort)4));
                Assert.Equal(0, table.GetIOStatus("红灯"));
                // A name that is not in the table reads 3.
                Assert.Equal(3, table.GetIOStatus("没有"));
                Assert.Equal(1, table.getIOstatusDic()["绿灯"]);
                Assert.Equal(1, table.getIOstatusDic(GetIOStatusWayEnum.FromBuffer)["绿灯"]);
                // With a duration of 20 the tip says 延时关闭, and 红灯 already reads 0 when the call
                // returns.
                table.SetIO("红灯", true, 20);
                Assert.Equal(0, table.GetIOStatus("红灯"));
                table.SetIO(6, 1);
                Assert.Equal(1, table.GetIOStatus("黄灯"));
                // The default level reads 0 for a point that is not default high, and -1 for an
                // unknown name.
                Assert.Equal(0, table.GetIODefaultLevel("启动"));
                Assert.Equal(-1, table.GetIODefaultLevel("没有"));
            }
            finally
            {
                CMessage.Instance.TipsMessageEventHandler -= handler;
            }
            string[] mine;
            // Keeps only the lamp tips, each of which starts with name|Out|mode|.
            lock (tips) mine = tips.Where(m => m.Contains("灯|")).ToArray();
            Assert.StartsWith("绿灯|Out|持续输出|", mine[0]);
            Assert.Contains(mine, m => m.StartsWith("红灯|Out|延时关闭|"));
            Assert.StartsWith("黄灯|Out|持续输出|", mine.Last());
            DateTime now = DateTime.Now;
            // The run log lives in a Log folder beside the CIOTable assembly and is named by
            // two-digit day and hour followed by run.log.
            string log = Path.Combine(Path.GetDirectoryName(typeof(CIOTable).Assembly.Location), "Log", $"{now.Day:D2}_{now.Hour:D2}run.log");
            Assert.Contains(mine[0], File.ReadAllText(log));
        }

        [Fact]
        public void VirtualIOLeavesTheCardAlone()
        {
            CIOTable table = NewTable("启动", "", "", "", "绿灯", "红灯");
            table.IsVirtualIO = true;
            // In virtual mode, a point that has never been written reads 3.
            Assert.Equal(3, table.GetIOStatus("绿灯"));
            table.SetIO("绿灯", true);
            // In virtual mode an input can be set too.
            table.SetIO("启动", true);
            table.SetIO(5, 1);
            Assert.Equal(1, table.GetIOStatus("绿灯"));
            Assert.Equal(1, table.GetIOStatus("启动"));
            Assert.Equal(1, table.GetIOStatus((ushort)5));
            table.IsVirtualIO = false;
            // Reads go back to the card, which was never written, so both lamps read 0.
            Assert.Equal(0, table.GetIOStatus("绿灯"));
            Assert.Equal(0, table.GetIOStatus("红灯"));
        }

        [Fact]
        public void EdgesRaiseTheirEvents()
        {
            CIOTable table = NewTable("启动");
            Assert.Equal(0, table.InputIOTable(string.Join(Environment.NewLine, table.ExportIOTable())));
            // Preset to low, so the first SetIO is a change from low to high.
            table.vitualIOStatusTab["启动"] = IOLevelEnum.低;
            table.IsVirtualIO = true;
            List<string> rising = new List<string>();
            List<bool> falling = new List<bool>();
            table.IORisingEdgeEventHandler += n => { lock (rising) rising.Add(n); };
            // The handler calls GetIOFallingEdge inside the event and expects true.
            table.IOFallingEdgeEventHandler += n => { if (n == "启动") lock (falling) falling.Add(table.GetIOFallingEdge(n)); };
            Assert.False(table.GetIORisingEdge("启动"));
            table.SetIO("启动", true);
            // A rising edge is reported once: true right after the change, false on the next call.
            Assert.True(table.GetIORisingEdge("启动"));
            Assert.False(table.GetIORisingEdge("启动"));
            Assert.True(Until(() => { lock (rising) return rising.Contains("启动"); }));
            Thread.Sleep(50);
            // The event arrives once; the extra 50 ms checks that it is not repeated.
            lock (rising) Assert.Single(rising, "启动");
            table.SetIO("启动", false);
            Assert.True(Until(() => { lock (falling) return falling.Contains(true); }));
            Assert.False(table.GetIORisingEdge("绿灯"));
            // After row 1 is renamed 开始, edges work under the new name.
            table.SetIOTableNotes(new IotableEditItemInfoStruct() { IOCardName = "输入卡", IOIndex = 1, IOTableIndex = 1, IOType = IOInOutEnum.In, IONotes = "开始" });
            table.SetIO("开始", true);
            Assert.True(table.GetIORisingEdge("开始"));
            Assert.True(Until(() => { lock (rising) return rising.Contains("开始"); }));
            // With DefaultIsHighLevel true, a first Plf(1) leaves Q false; Q turns true only after
            // Plf(0) followed by Plf(1).
            F_Edge f = new F_Edge(new IotableEditItemInfoStruct() { DefaultIsHighLevel = true });
            f.Plf(1);
            Assert.False(f.Q);
            f.Plf(0);
            f.Plf(1);
            Assert.True(f.Q);
        }

        [Fact]
        public void EveryControlButtonSetsItsFlag()
        {
            CIOTable table = NewTable("启动", "停止", "急停", "复位");
            table.ControlSignalStartP = "启动";
            table.ControlSignalStopP = "停止";
            table.ControlSignalEStopP = "急停";
            table.ControlSignalResetP = "复位";
            foreach (string n in new[] { "启动", "停止", "急停", "复位" }) table.vitualIOStatusTab[n] = IOLevelEnum.低;
            table.IsVirtualIO = true;
            foreach (string n in new[] { "启动", "停止", "急停", "复位" }) table.SetIO(n, true);
            var flags = new[] { CIOTable.ControlSignalNameEnum.启动, CIOTable.ControlSignalNameEnum.停止, CIOTable.ControlSignalNameEnum.急停, CIOTable.ControlSignalNameEnum.复位 };
            // Each configured control signal sets element 0 of its ObcControl entry, while 单步与自动,
            // which has no input, stays false.
            Assert.True(Until(() => flags.All(f => table.ObcControl[f][0])));
            Assert.False(table.ObcControl[CIOTable.ControlSignalNameEnum.单步与自动][0]);
        }

        [Fact]
        public void StackLightFollowsAlarmRunAndStop()
        {
            CIOTable table = NewTable("启动", "停止", "", "", "绿灯", "黄灯", "红灯", "蜂鸣器");
            table.ControlSignalStartP = "启动";
            table.ControlSignalStopP = "停止";
            table.runLightIOName = "绿灯";
            table.stopLightIOName = "黄灯";
            table.alarmLightIOName = "红灯";
            table.beepIOName = "蜂鸣器";
            table.IsVirtualIO = true;
            table.SetIO("停止", false);
            table.SetIO("蜂鸣器", true);
            CConfigurationInfo.Instance.IOTable = table;
            // early has one entry but no card yet. After setCIO is called later, its stop light
            // reads 1, so a card set after the entries is picked up.
            CIOTable early = new CIOTable() { stopLightIOName = "黄灯" };
            early.SetIOTableItems(new TList<IotableEditItemInfoStruct>() { new IotableEditItemInfoStruct() { IOCardName = "输出卡", IOType = IOInOutEnum.Out, IONotes = "黄灯" } });
            try
            {
                Func<string, ushort> level = n => table.GetIOStatus(n);
                table.SetIO("启动", true);
                Assert.True(Until(() => level("绿灯") == 0 && level("黄灯") == 1 && level("红灯") == 1));
                table.SetIO("启动", false);
                table.SetIO("停止", true);
                Assert.True(Until(() => level("黄灯") == 0 && level("绿灯") == 1 && level("红灯") == 1));
                CMessage.Instance.AddSoftExceptionMessage(-1, "报警");
                HashSet<string> seen = new HashSet<string>();
                // Levels are recorded in the order red, buzzer, yellow, green. Both 0011 and 1111
                // must appear while the alarm is set, so red and the buzzer move between 0 and 1
                // over time.
                Assert.True(Until(() => { seen.Add($"{level("红灯")}{level("蜂鸣器")}{level("黄灯")}{level("绿灯")}"); return seen.Contains("0011") && seen.Contains("1111"); }));
                CIO cio = new CIO();
                cio.AddCard("输出卡", 0, 1);
                early.setCIO(cio);
                Assert.True(Until(() => early.GetIOStatus("黄灯") == 1));
                Assert.True(Until(() => level("蜂鸣器") == 0));
                CConfigurationInfo.Instance.GetAlarmStatus().Remove(-1);
                // Once the alarm is cleared, the buzzer and red return to 1.
                Assert.True(Until(() => level("蜂鸣器") == 1 && level("红灯") == 1));
            }
            finally
            {
                CConfigurationInfo.Instance.GetAlarmStatus().Remove(-1);
                CConfigurationInfo.Instance.IOTable = null;
            }
            // Gives the light logic time to settle after the table is unregistered, before the
            // lights are set directly.
            Thread.Sleep(200);
            table.signalLight(true);
            // signalLight(true) drives all four named outputs to 1; a table without light names
            // leaves output row 4 at 0.
            Assert.Equal(new ushort[] { 1, 1, 1, 1 }, new[] { "绿灯", "黄灯", "红灯", "蜂鸣器" }.Select(n => table.GetIOStatus(n)));
            CIOTable unnamed = NewTable("a", "b", "c", "d");
            unnamed.signalLight(true);
            Assert.Equal(0, unnamed.GetIOStatus((ushort)4));
        }

        [Fact]
        public void NamesAndLists()
        {
            CIOTable table = NewTable("启动", "", "", "", "绿灯");
            table.SetIOTableNotes(new IotableEditItemInfoStruct() { IOCardName = "输入卡", IOIndex = 1, IOTableIndex = 1, IOType = IOInOutEnum.In, IONotes = "停止" });
            // This entry leaves IOTableIndex at 0 but renames output 1 of the output card (row 5)
            // rather than row 0, so entries are matched by card, card index and direction.
            table.SetIOTableNotes(new TList<IotableEditItemInfoStruct>() { new IotableEditItemInfoStruct() { IOCardName = "输出卡", IOIndex = 1, IOType = IOInOutEnum.Out, IONotes = "红灯" } });
            // Only named points are listed, in table order.
            Assert.Equal(new[] { "启动", "停止" }, table.GetInIOExitIONotes().Select(i => i.IONotes));
            Assert.Equal(new[] { "绿灯", "红灯" }, table.GetOutIOExitIONotes().Select(i => i.IONotes));
            Assert.Equal(new[] { "绿灯", "红灯" }, table.GetOutIONameListExitIONotes());
            using (IotableEditItem row = new IotableEditItem() { IOCardName = "输入卡", IOIndex = 0, IOType = IOInOutEnum.In, IONotesP = "急停" })
            {
                table.SetIOTableNotes(new TList<IotableEditItem>() { row });
            }
            Assert.Equal("急停", table.GetIOTableItems()[0].IONotes);
            Assert.All(table.GetIOTableItems(), i => Assert.Equal(64, i.IOCount));
            // SetIOIndex(1, 5) changes the card index stored in row 1.
            table.SetIOIndex(1, 5);
            Assert.Equal(5, table.GetIOTableItems()[1].IOIndex);
            List<IotableEditItemInfoStruct> list = table.GetIOTableItems();
            list.RemoveAt(7);
            table.SetIotableItemList(list);
            Assert.Equal(7, table.GetIOTableItems().Count);
            table.SetIOTableItems(new TList<IotableEditItemInfoStruct>());
            Assert.Empty(table.GetIOTableItems());
        }
    }
}
