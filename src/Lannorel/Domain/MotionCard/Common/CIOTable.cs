/*
 * Keeps a table that maps named IO points to IO card channels. It reads, writes and watches those
 * points through the attached card object, or through an in-memory virtual level table when
 * IsVirtualIO is set. Import and export move the table as pipe-separated text lines, and every
 * importer and rename method re-registers rising- and falling-edge objects for the input points. A
 * background thread started by the constructor loops without end: it refreshes the stack lights
 * and buzzer from the alarm and start/stop state, samples each registered input to raise the edge
 * events, and, once a card is attached, latches control-button presses into ObcControl. setCIO
 * must be called before CreateIOTable or any card read or write, and the thread and callers share
 * the table, the edge lists and the virtual level table.
 */
using HelperClass;
using ShareData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Lannorel.Domain.MotionCard.Common
{
    [Serializable]
    public class CIOTable
    {
        /// <summary>
        /// Card object behind every real read and write. It stays null until setCIO is called;
        /// until then the loop only scans edges, and drives the lights only in virtual mode.
        /// </summary>
        private CIO cioF;

        /// <summary>
        /// Field initializers run before this body, so the lists and tables the loop reads already
        /// exist when the thread starts. The thread is a background thread, so it does not keep the
        /// process alive, and this class never stops or joins it.
        /// </summary>
        public CIOTable()
        {
            t1 = new Thread(twork);
            t1.IsBackground = true;
            t1.Start();
        }

        /// <summary>
        /// When true, GetIOStatus and SetIO use vitualIOStatusTab, keyed by IONotes, in place of
        /// the card, and the loop drives the stack lights even with no card attached.
        /// </summary>
        public bool IsVirtualIO { get; set; }

        /// <summary>
        /// IO映射列表
        /// </summary>
        private TList<IotableEditItemInfoStruct> IOTableItems { get; set; } = new TList<IotableEditItemInfoStruct>();

        /// <summary>
        /// 上升沿事件对象列表
        /// </summary>
        private TList<R_Edge> r_EdgeEventList = new TList<R_Edge>();

        /// <summary>
        /// 上升沿对象列表
        /// </summary>
        private TList<R_Edge> r_EdgeList = new TList<R_Edge>();

        /// <summary>
        /// 下降沿事件对象列表
        /// </summary>
        private TList<F_Edge> f_EdgeEventList = new TList<F_Edge>();

        /// <summary>
        /// 下降沿对象列表
        /// </summary>
        private List<F_Edge> f_EdgeList = new List<F_Edge>();

        /// <summary>
        /// 是否启用报警音
        /// </summary>
        public bool IsEnableAlarmSound { get; set; } = true;

        /// <summary>
        /// 虚拟IO状态表
        /// </summary>
        public Dictionary<string, IOLevelEnum> vitualIOStatusTab = new Dictionary<string, IOLevelEnum>();

        /// <summary>
        /// 配置表名
        /// </summary>
        public string IOTableName { get; set; }

        /// <summary>
        /// 控制信号：启动
        /// </summary>
        public string ControlSignalStartP { get; set; } = "";

        /// <summary>
        /// 控制信号：暂停
        /// </summary>
        public string ControlSignalStopP { get; set; } = "";

        /// <summary>
        /// 控制信号：急停
        /// </summary>
        public string ControlSignalEStopP { get; set; } = "";

        /// <summary>
        /// 控制信号：单步与自动
        /// </summary>
        public string ControlSignalStepAutoP { get; set; } = "";

        /// <summary>
        /// 控制信号：复位
        /// </summary>
        public string ControlSignalResetP { get; set; } = "";

        /// <summary>
        /// 控制信号状态Dic
        /// </summary>
        public Dictionary<ControlSignalNameEnum, ObservableCollection<bool>> ObcControl = new Dictionary<ControlSignalNameEnum, ObservableCollection<bool>>()
        {
            { ControlSignalNameEnum.启动,    new ObservableCollection<bool>() {false} },
            { ControlSignalNameEnum.停止,    new ObservableCollection<bool>() {false} },
            { ControlSignalNameEnum.急停,    new ObservableCollection<bool>() {false} },
            { ControlSignalNameEnum.单步与自动, new ObservableCollection<bool>() {false} },
            { ControlSignalNameEnum.复位,    new ObservableCollection<bool>() {false} },
        };

        /// <summary>
        /// 控制信号枚举
        /// </summary>
        public enum ControlSignalNameEnum
        {
            /// <summary>
            /// These members key ObcControl; monitorControlSignal sets the flag of the member whose
            /// ControlSignal*P name saw a rising edge.
            /// </summary>
            启动,
            停止,
            急停,
            单步与自动,
            复位
        }

        /// <summary>
        /// 三色灯：绿灯
        /// </summary>
        public string runLightIOName { get; set; } = "";

        /// <summary>
        /// 三色灯：黄灯
        /// </summary>
        public string stopLightIOName { get; set; } = "";

        /// <summary>
        /// 三色灯：红灯
        /// </summary>
        public string alarmLightIOName { get; set; } = "";

        /// <summary>
        /// 蜂鸣器
        /// </summary>
        public string beepIOName { get; set; } = "";

        /// <summary>
        /// Counts loop passes so that signalLight acts on every 50th call only; with the loop's 2
        /// ms sleep, that leaves at least 100 ms between light updates.
        /// </summary>
        private int signalLightJs = 0;

        private int runAndstopJs = 0;

        //循环线程
        private Thread t1 = null;

        /// <summary>
        /// Writes one line per row with seven pipe-separated fields: card name, card index, table
        /// index, type, notes, count and default level. This is the field order and count that
        /// InputIOTable parses, and the bool is written as True or False, which bool.Parse reads
        /// back. A note that contains a pipe gives eight fields and makes the import return -2.
        /// </summary>
        public List<string> ExportIOTable()
        {
            List<string> data = new List<string>();
            foreach (IotableEditItemInfoStruct item in IOTableItems)
            {
                data.Add($"{item.IOCardName}|{item.IOIndex}|{item.IOTableIndex}|{item.IOType}|{item.IONotes}|{item.IOCount}|{item.DefaultIsHighLevel}");
            }

            return data;
        }

        /// <summary>
        /// Builds comma-separated text: a header, then one CRLF-separated row per entry with name,
        /// notes and remark. Fields are joined as they are, without quoting, and an empty list
        /// gives only the header.
        /// </summary>
        public string InputUserIOTable(List<UserIOTableStruct> data)
        {
            string res = "IO名,IO功能注释,备注";
            foreach (UserIOTableStruct item in data)
            {
                res += "\r\n" + item.IOName + "," + item.IONotes + "," + item.IORemark;
            }
            return res;
        }

        /// <summary>
        /// Validates the whole text before changing anything, then replaces the table in one step.
        /// It returns 0 on success and -1 when the line count differs from the table. It returns -2
        /// for a line without exactly seven fields, an empty card name, type or default level,
        /// names that are all empty or repeated, or a failed index check, and -3 when a field does
        /// not parse.
        /// </summary>
        public int InputIOTable(string txt)
        {
            List<string> IONames = new List<string>();
            List<string> IOIndexs = new List<string>();
            List<int> TableIndexsIN = new List<int>();
            List<int> TableIndexsOUT = new List<int>();
            List<string> IONotes = new List<string>();
            bool noNotes = true;

            List<string> sp = txt.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // The import replaces the table row for row, so the text needs as many non-empty lines
            // as the table has rows. Text with lines against an empty table gives -1, while empty
            // text against an empty table passes this check and then fails the name check with -2.
            if (sp.Count != IOTableItems.Count)
            {
                return -1;
            }

            foreach (string col in sp)
            {
                string[] item = col.Split('|');
                // Split keeps empty fields, so a line of six pipes still counts as seven fields;
                // the empty-field checks below reject it, not this one.
                if (col.Split('|').Count() != 7)
                {
                    return -2;
                }

                if (string.IsNullOrEmpty(item[3]))
                {
                    return -2;
                }

                // At least one row must carry a name: noNotes stays true only when every field 4
                // is empty, which leads to -2 below. Only non-empty names are collected, so any
                // number of unnamed rows is allowed.
                if (!string.IsNullOrEmpty(item[4]))
                {
                    noNotes = false;
                }

                if (!string.IsNullOrEmpty(item[4])) { IONotes.Add(item[4]); }

                if (string.IsNullOrEmpty(item[0]))
                {
                    return -2;
                }

                if (string.IsNullOrEmpty(item[6]))
                {
                    return -2;
                }
            }

            if (!(IONames.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return -2;
            }

            if (!(IOIndexs.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return -2;
            }

            for (int i = 0; i < (TableIndexsIN.Count() - 1); i++)
            {
                if (TableIndexsIN[i] - TableIndexsIN[i + 1] != -1)
                {
                    return -2;
                }
            }

            for (int i = 0; i < (TableIndexsOUT.Count() - 1); i++)
            {
                if (TableIndexsOUT[i] - TableIndexsOUT[i + 1] != -1)
                {
                    return -2;
                }
            }

            // Two rows with the same non-empty name give -2; for example names A, empty, A fail,
            // while A, empty, empty pass.
            if (!(IONotes.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return -2;
            }

            if (noNotes)
            {
                return -2;
            }

            // Rows are parsed into a new list first, so a parse failure returns -3 and leaves the
            // current table and edge objects as they were.
            var newItems = new TList<IotableEditItemInfoStruct>();
            try
            {
                foreach (var item in sp)
                {
                    var col = item.Split('|');
                    newItems.Add(new IotableEditItemInfoStruct()
                    {
                        IOCardName = col[0],
                        //设置IO卡索引
                        IOIndex = ushort.Parse(col[1]),
                        IOTableIndex = ushort.Parse(col[2]),
                        IOType = new enumHelper<IOInOutEnum>().stringToEnum(col[3]),
                        IONotes = col[4],
                        IOCount = int.Parse(col[5]),
                        DefaultIsHighLevel = bool.Parse(col[6])
                    });
                }
            }
            catch
            {
                return -3;
            }

            // 卡上索引不重复、表格索引不重复且连续；在字段个数与解析检查之后，短行与非数字不会在此抛出
            if (!CheckIOIndexRepeat(sp) || !CheckTableIndex(sp) || !CheckIOTableIndexContinue(sp))
            {
                return -2;
            }

            // Reached only when every check passes. The parsed list becomes the table, and its
            // input rows are matched to the existing edge objects.
            SetIOTableItems(newItems);

            return 0;
        }

        /// <summary>
        /// 检查同一IO卡上的IOIndex是否重复
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool CheckIOIndexRepeat(List<string> data)
        {
            // Returns false when the same card name and card index pair appears twice among IN
            // rows or twice among OUT rows. For example, card1|5 twice as IN fails, while card1|5
            // once as IN and once as OUT passes.
            List<string> INIndexs = new List<string>();
            List<string> OUTIndexs = new List<string>();
            foreach (string item in data)
            {
                var col = item.Split('|');
                // A point is its card name and card index: the same index may appear on two cards,
                // and once as IN and once as OUT. The type is matched without case, so the In and Out
                // that ExportIOTable writes count too; rows with any other type text are ignored.
                if (col[3].ToUpperInvariant() == "IN")
                {
                    INIndexs.Add(col[0] + "|" + col[1]);
                }
                else if (col[3].ToUpperInvariant() == "OUT")
                {
                    OUTIndexs.Add(col[0] + "|" + col[1]);
                }
            }
            if (!(INIndexs.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return false;
            }

            if (!(OUTIndexs.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查IO TableIndex是否重复/ 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool CheckTableIndex(List<string> data)
        {
            // Table indices are compared as the raw text of field 2 within each type. An IN row
            // and an OUT row may therefore share a table index.
            List<string> INIndexs = new List<string>();
            List<string> OUTIndexs = new List<string>();
            foreach (string item in data)
            {
                var col = item.Split('|');
                if (col[3].ToUpperInvariant() == "IN")
                {
                    INIndexs.Add(col[2]);
                }
                else if (col[3].ToUpperInvariant() == "OUT")
                {
                    OUTIndexs.Add(col[2]);
                }
            }
            if (!(INIndexs.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return false;
            }

            if (!(OUTIndexs.GroupBy(i => i).Where(g => g.Count() > 1).Count() < 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查TableIndex是否连续
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool CheckIOTableIndexContinue(List<string> data)
        {
            // Within each type, table indices must rise by exactly one from row to row in the
            // order the rows appear. For example, IN rows 0,1,2 pass, while 0,2 fails and 1,0
            // fails. IN 0,1 with OUT 2,3 also passes, since each type is checked as its own run,
            // and a type with zero or one row always passes.
            List<int> TableIndexsIN = new List<int>();
            List<int> TableIndexsOUT = new List<int>();
            foreach (string item in data)
            {
                var col = item.Split('|');
                if (col[3].ToUpperInvariant() == "IN")
                {
                    TableIndexsIN.Add(Convert.ToInt32(col[2]));
                }
                else if (col[3].ToUpperInvariant() == "OUT")
                {
                    TableIndexsOUT.Add(Convert.ToInt32(col[2]));
                }
            }

            for (int i = 0; i < (TableIndexsIN.Count() - 1); i++)
            {
                if (TableIndexsIN[i] - TableIndexsIN[i + 1] != -1)
                {
                    return false;
                }
            }

            for (int i = 0; i < (TableIndexsOUT.Count() - 1); i++)
            {
                if (TableIndexsOUT[i] - TableIndexsOUT[i + 1] != -1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 检查IONotes内容是否重复
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool CheckIONotesRepeat(List<string> data)
        {
            return false;
        }

        /// <summary>
        /// 设置导入IO表参数
        /// </summary>
        /// <param name="data"></param>
        public void SetIOTableItems(TList<IotableEditItemInfoStruct> data)
        {
            // The given list becomes the table. registerIoEdgeObjects then gives new input points
            // fresh edge objects and re-points known ones, which keep their state.
            IOTableItems = data;
            registerIoEdgeObjects(data);
        }

        /// <summary>
        /// 取集合中指定索引的元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private T getItemAt<T>(TList<T> list, int i)
        {
            // Indexes a LINQ copy of the list, so an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            return list.ToList()[i];
        }

        /// <summary>
        /// 线程：用于监视上升沿与下降沿变化
        /// </summary>
        private void twork()
        {
            // Each pass first refreshes the stack lights (once a card is attached, or with virtual
            // IO), then rescans edges. Control buttons are polled only once a card is attached and
            // its status table is not empty. The 2 ms sleep sets the base period of every counter
            // and timer below.
            while (true)
            {
                if (IsVirtualIO || !(cioF is null)) signalLight(false);
                //上升沿与下降沿扫描动作
                scannIoEdgeSigals();
                if (cioF is null || cioF.GetIOStatusTable().Count < 1)  //如果cio没实例化则等待
                {
                    Thread.Sleep(2);
                    continue;
                }

                // Runs after this pass's edge scan. The GetIORisingEdge calls inside it sample
                // r_EdgeList, a different object list from the one that fires
                // IORisingEdgeEventHandler.
                monitorControlSignal();

                Thread.Sleep(2);
            }
        }

        private void monitorControlSignal()
        {
            // Control signals are found by name among the per-query rising-edge objects. A name
            // left as "" would match any unnamed input, which is why each has* flag also needs a
            // non-empty name.
            R_Edge r_Start = r_EdgeList.Find(p => p.IoItem.IONotes == ControlSignalStartP);
            R_Edge r_Stop = r_EdgeList.Find(p => p.IoItem.IONotes == ControlSignalStopP);
            R_Edge r_EStop = r_EdgeList.Find(p => p.IoItem.IONotes == ControlSignalEStopP);
            R_Edge r_StepAuto = r_EdgeList.Find(p => p.IoItem.IONotes == ControlSignalStepAutoP);
            R_Edge r_Reset = r_EdgeList.Find(p => p.IoItem.IONotes == ControlSignalResetP);

            bool hasStart = !(r_Start is null) && r_Start.IoItem.IONotes.Length > 0;
            bool hasStop = !(r_Stop is null) && r_Stop.IoItem.IONotes.Length > 0;
            bool hasEStop = !(r_EStop is null) && r_EStop.IoItem.IONotes.Length > 0;
            bool hasStepAuto = !(r_StepAuto is null) && r_StepAuto.IoItem.IONotes.Length > 0;
            bool hasReset = !(r_Reset is null) && r_Reset.IoItem.IONotes.Length > 0;

            // Every configured signal is checked on each cycle. This method sets its flag to true
            // and never clears it.
            if (hasStart)
            {
                // Each collection holds a single element at index 0. Setting it raises the
                // collection's replace notification even when it is already true, so subscribers
                // see every press; clearing it is left to code outside this method.
                if (GetIORisingEdge(ControlSignalStartP)) ObcControl[ControlSignalNameEnum.启动][0] = true;
            }
            if (hasStop)
            {
                if (GetIORisingEdge(ControlSignalStopP)) ObcControl[ControlSignalNameEnum.停止][0] = true;
            }
            if (hasEStop)
            {
                if (GetIORisingEdge(ControlSignalEStopP)) ObcControl[ControlSignalNameEnum.急停][0] = true;
            }
            if (hasStepAuto)
            {
                if (GetIORisingEdge(ControlSignalStepAutoP)) ObcControl[ControlSignalNameEnum.单步与自动][0] = true;
            }
            if (hasReset)
            {
                if (GetIORisingEdge(ControlSignalResetP)) ObcControl[ControlSignalNameEnum.复位][0] = true;
            }
        }

        /// <summary>
        /// 信号灯：绿灯、黄灯、红灯、蜂鸣器
        /// </summary>
        /// <param name="alloff"></param>
        public void signalLight(bool alloff = false)
        {
            // Going by the branch comments below, writing false lights a lamp or sounds the
            // buzzer, and true turns it off, so alloff writes true to all four. This path runs at
            // once, without the 50-call divider, and does not touch the counter.
            if (alloff)
            {
                SetIO(stopLightIOName, true);
                SetIO(runLightIOName, true);
                SetIO(alarmLightIOName, true);
                SetIO(beepIOName, true);
                return;
            }
            // Pre-increment: calls 1 to 49 return at once, and the 50th call resets the counter
            // and updates the lights.
            if (++signalLightJs < 50) return;
            // An alarm takes priority over the running state, which takes priority over the
            // stopped state. When none of them applies, nothing is written and the lamps keep
            // their last levels.
            signalLightJs = 0;
            //有报警
            if (CConfigurationInfo.Instance.GetAlarmStatus().Count > 0)
            {
                //停止黄灯、运行绿灯，报警红灯闪烁，蜂鸣器响;
                SetIO(stopLightIOName, true);
                SetIO(runLightIOName, true);
                // With the sound disabled only the red lamp flashes; the buzzer is not written in
                // this branch and keeps its last level.
                if (!IsEnableAlarmSound)
                {
                    SetIOAlternate(new List<string>() { alarmLightIOName }, aleternateTime);
                }
                else
                {
                    SetIOAlternate(new List<string>() { alarmLightIOName, beepIOName }, aleternateTime);
                }
            }
            else if (CConfigurationInfo.Instance.ReadStartSignalByHardwareTable())//运行中
            {
                //绿灯亮、蜂鸣器不响、黄灯、红灯不亮；
                SetIO(stopLightIOName, true);
                SetIO(runLightIOName, false);
                SetIO(alarmLightIOName, true);
                SetIO(beepIOName, true);
            }
            else if (CConfigurationInfo.Instance.ReadStopSignalByHardwareTable())
            {
                //停止中
                //黄灯亮，绿灯、红灯不亮，蜂鸣器不响；
                SetIO(stopLightIOName, false);
                SetIO(runLightIOName, true);
                SetIO(alarmLightIOName, true);
                SetIO(beepIOName, true);
            }
        }
        //arm|64|1|IN|80080|0|True
        //SetAxisIO|64|0|OUT|80079|16|True
        /// <summary>
        /// 按照表设置卡号和插口那么可能变动，根据这两个值导入到表中的删除IO插口号
        /// </summary>
        /// <param name="IOinTableIndex"></param>
        /// <param name="ioindex"></param>
        public void SetIOIndex(ushort IOinTableIndex, ushort ioindex)
        {
            // First throws InvalidOperationException when no row has this table index. Every row
            // with that table index is then replaced by the first such row with its card index
            // changed. Edge objects are not re-registered here.
            IotableEditItemInfoStruct tempIotableEditItemInfoStruct = IOTableItems.First(s => s.IOTableIndex == IOinTableIndex);
            tempIotableEditItemInfoStruct.IOIndex = ioindex;
            for (int i = 0; i < IOTableItems.Count; i++)
            {
                if (IOTableItems[i].IOTableIndex == IOinTableIndex)
                {
                    IOTableItems[i] = tempIotableEditItemInfoStruct;
                }
            }
        }

        /// <summary>
        /// 得到所有IO映射
        /// </summary>
        /// <returns></returns>
        public List<IotableEditItemInfoStruct> GetIOTableItems()
        {
            // Returns a new List, so adding to or removing from the result does not change the
            // table.
            return IOTableItems.ToList();
        }

        /// <summary>
        /// 得到判有效电平为高还是低
        /// 0：低
        /// 1：高
        /// </summary>
        /// <param name="ioName"></param>
        /// <returns></returns>
        public int GetIODefaultLevel(string ioName)
        {
            try
            {
                // The first row whose name matches decides the result; -1 means no row has that
                // name.
                foreach (IotableEditItemInfoStruct item in IOTableItems)
                {
                    if (item.IONotes.Equals(ioName))
                    {
                        return item.DefaultIsHighLevel ? 1 : 0;
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 上升沿事件委托
        /// </summary>
        public event Action<string> IORisingEdgeEventHandler;

        /// <summary>
        /// 下降沿事件委托
        /// </summary>
        public event Action<string> IOFallingEdgeEventHandler;

        /// <summary>
        /// 上升沿事件
        /// </summary>
        /// <param name="ioName"></param>
        public bool GetIORisingEdge(string ioName)
        {
            // Feeds one level sample per call into this name's object from r_EdgeList and returns
            // its Q, so an edge is measured between successive calls for the name.
            // monitorControlSignal and getIOstatusDic in rising mode sample the same objects, so
            // their calls share one sample history with other callers. A true result also logs and
            // posts an In message, while a missing object or any exception gives false.
            try
            {
                //用上升沿对象
                R_Edge obj = r_EdgeList.Find(p => p.IoItem.IONotes == ioName);
                if (obj is null)
                {
                    return false;
                }

                // GetIOStatus gives 3 for an unknown or unreadable point, and that value is passed
                // to Pls unchanged.
                obj.Pls(GetIOStatus(ioName));
                bool flag = obj.Q;

                if (flag)
                {
                    //触发事件
                    IOMsgStruct msg = new IOMsgStruct()
                    {
                        ioName = ioName,
                        ioInOut = IOInOutEnum.In,
                        ioOutMethod = IOOutMethodEnum.延时关闭,
                        ioInMethod = IOLogicMethodEnum.上升沿,
                        TriTimer = DateTime.Now,
                    };
                    CMessage.Instance.AddTipsMessage(DeviceMessageTypeEnum.IO表, genIOMsg(msg));
                }
                return flag;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 下降沿事件
        /// </summary>
        /// <param name="ioName"></param>
        public bool GetIOFallingEdge(string ioName)
        {
            // Takes no sample itself: it reads the Q that the loop's last scannIoEdgeSigals pass
            // left in f_EdgeEventList. Two calls between passes therefore return the same answer,
            // and each true call posts a message.
            try
            {
                F_Edge obj = f_EdgeEventList.Find(p => p.IoItem.IONotes == ioName);
                if (obj is null)
                {
                    return false;
                }

                bool flag = obj.Q;
                if (flag)
                {
                    //触发事件
                    IOMsgStruct msg = new IOMsgStruct()
                    {
                        ioName = ioName,
                        ioInOut = IOInOutEnum.In,
                        ioOutMethod = IOOutMethodEnum.延时关闭,
                        ioInMethod = IOLogicMethodEnum.下降沿,
                        TriTimer = DateTime.Now,
                    };
                    CMessage.Instance.AddTipsMessage(DeviceMessageTypeEnum.IO表, genIOMsg(msg));
                }
                return flag;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 注册IO边沿变化对象
        /// </summary>
        /// <param name="data"></param>
        private void registerIoEdgeObjects(TList<IotableEditItemInfoStruct> data)
        {
            // Only In rows get edge objects, four at a time: an event object and a per-query
            // object for rising edges and the same pair for falling edges. All four are appended
            // together here, so a match in r_EdgeEventList means the other three lists hold an
            // object for the same point, and the re-pointing below depends on that.
            foreach (var item in data)
            {
                if (item.IOType == IOInOutEnum.In)
                {
                    // 同一IO（卡名、卡上索引、类型）已有边沿对象时（重新导入、改名），只换上新的条目，
                    // 保留其上次电平，不重复注册
                    Func<IotableEditItemInfoStruct, bool> sameIO = p => p.IOCardName == item.IOCardName && p.IOIndex == item.IOIndex && p.IOType == item.IOType;
                    R_Edge r = r_EdgeEventList.Find(p => sameIO(p.IoItem));
                    if (!(r is null))
                    {
                        r.IoItem = item;
                        r_EdgeList.Find(p => sameIO(p.IoItem)).IoItem = item;
                        f_EdgeEventList.Find(p => sameIO(p.IoItem)).IoItem = item;
                        f_EdgeList.Find(p => sameIO(p.IoItem)).IoItem = item;
                        continue;
                    }

                    // The four lists grow in step, so an index in one list refers to the same
                    // point in the others.
                    r_EdgeEventList.Add(new R_Edge(item));
                    r_EdgeList.Add(new R_Edge(item));

                    f_EdgeEventList.Add(new F_Edge(item));
                    f_EdgeList.Add(new F_Edge(item));
                }
            }
        }
        /// <summary>
        /// 扫描IO列表，触发IO变化情况
        /// </summary>
        private void scannIoEdgeSigals()
        {
            // Runs on the background thread on every pass, so both events are raised on that
            // thread, not the UI thread. Each input is read by name through GetIOStatus, so the
            // table row currently holding that name decides which card channel or virtual entry is
            // read.
            ushort ioStatus = 0x0000;
            for (int i = 0; i < r_EdgeEventList.Count; i++)
            {
                IotableEditItemInfoStruct ioItem = r_EdgeEventList[i].IoItem;
                // Unnamed inputs are skipped, since GetIOStatus can find points only by name.
                if (ioItem.IONotes.Length < 1)
                {
                    continue;
                }
                ioStatus = GetIOStatus(ioItem.IONotes);
                r_EdgeEventList[i].Pls(ioStatus);
                // Q is read right after Pls on the same object, and handlers receive the point's
                // name, not its level.
                if (r_EdgeEventList[i].Q) IORisingEdgeEventHandler?.Invoke(ioItem.IONotes);
            }

            for (int i = 0; i < f_EdgeEventList.Count; i++)
            {
                IotableEditItemInfoStruct ioItem = f_EdgeEventList[i].IoItem;
                ioStatus = GetIOStatus(ioItem.IONotes);
                f_EdgeEventList[i].Plf(ioStatus);
                if (f_EdgeEventList[i].Q) IOFallingEdgeEventHandler?.Invoke(ioItem.IONotes);
            }
        }
        /// <summary>
        /// IOMsgStruct结构体，
        /// IO的名称，
        /// IO输入输出方式，0：in，1：out，
        /// IO输出时的输出方式，0：持续输出，1：延时关闭，
        /// IO输入时的输入方式，0：上升沿，1：下降沿
        /// </summary>
        public struct IOMsgStruct
        {
            public string ioName;
            /// <summary>
            /// genIOMsg reads ioInMethod only for In and ioOutMethod only for Out, so the other one
            /// does not appear in the text.
            /// </summary>
            public IOInOutEnum ioInOut;
            public IOOutMethodEnum ioOutMethod;
            public IOLogicMethodEnum ioInMethod;
            public DateTime TriTimer;
        }

        //arm-pd15-MES计数b|0|44|IN|80044|0|UP|20220627 14:52:59.684 
        private string genIOMsg(IOMsgStruct msg)
        {
            // Builds name, direction, method and time separated by pipes, and prints the result to
            // the run log before returning it, so each message posted to CMessage is logged once
            // here. For example, a rising edge on an input named Door gives Door|In|上升沿| followed
            // by the time.
            string str = msg.ioName + "|";
            if (msg.ioInOut == IOInOutEnum.In)
            {
                str = str + Enum.GetName(typeof(IOInOutEnum), msg.ioInOut) + "|" +
                Enum.GetName(typeof(IOLogicMethodEnum), msg.ioInMethod) + "|";
            }
            else
            {
                str = str + Enum.GetName(typeof(IOInOutEnum), msg.ioInOut) + "|" +
                Enum.GetName(typeof(IOOutMethodEnum), msg.ioOutMethod) + "|";
            }

            // Fields are zero-padded: the year to four digits, month through second to two, and
            // milliseconds to three, with a colon before the milliseconds.
            string timer = String.Format("{0:D4}", msg.TriTimer.Year) + "-" + String.Format("{0:D2}", msg.TriTimer.Month) + "-" + String.Format("{0:D2}", msg.TriTimer.Day) + " " + String.Format("{0:D2}", msg.TriTimer.Hour) + ":" + String.Format("{0:D2}", msg.TriTimer.Minute) + ":" + String.Format("{0:D2}", msg.TriTimer.Second) + ":" + String.Format("{0:D3}", msg.TriTimer.Millisecond);

            str = str + timer;

            LogRelateTemp.LogPrint print = new LogRelateTemp.LogPrint();
            print.PrintRunLog(str);

            return str;
        }

        /// <summary>
        /// 设置IO，延时后IO电平自动反转
        /// </summary>
        /// <param name="ioName"></param>
        /// <param name="status"></param>
        /// <param name="delayTime"></param>
        public void SetIO(string ioName, bool status, int delayTime)
        {
            // Writes status, runs Utility.Delay(delayTime), then writes the opposite level, so the
            // point ends at the opposite of status. Each inner SetIO posts a 持续输出 message for an
            // Out row, so one pulse gives three messages, counting the 延时关闭 one below.
            SetIO(ioName, status);
            Utility.Delay(delayTime);
            SetIO(ioName, !status);
            IotableEditItemInfoStruct i = IOTableItems.Find(p => p.IONotes == ioName);
            if (i.IOType == IOInOutEnum.Out)
            {
                IOMsgStruct msg = new IOMsgStruct()
                {
                    ioName = ioName,
                    ioInOut = IOInOutEnum.Out,
                    ioOutMethod = IOOutMethodEnum.延时关闭,
                    ioInMethod = IOLogicMethodEnum.上升沿,
                    TriTimer = DateTime.Now,
                };
                CMessage.Instance.AddTipsMessage(DeviceMessageTypeEnum.IO表, genIOMsg(msg));
            }
        }

        public Dictionary<string, ushort> getIOstatusDic(GetIOStatusWayEnum way = GetIOStatusWayEnum.电平)
        {
            // Holds one entry per distinct non-empty name, taken from the first row with that
            // name. Level and FromBuffer modes both read GetIOStatus, so 3 marks an unknown or
            // unreadable point.
            Dictionary<string, ushort> ioTable = new Dictionary<string, ushort>();
            foreach (IotableEditItemInfoStruct item in IOTableItems)
            {
                if (item.IONotes.Length > 0)
                {
                    if (!ioTable.ContainsKey(item.IONotes))
                    {

                        switch (way)
                        {
                            case GetIOStatusWayEnum.电平:
                            case GetIOStatusWayEnum.FromBuffer:
                                ioTable.Add(item.IONotes, GetIOStatus(item.IONotes));
                                break;
                            case GetIOStatusWayEnum.上升沿:
                                // Edge modes report the default level when no edge is seen and its
                                // inverse when one is. A high-default point gives 1 without a
                                // rising edge and 0 with one, and a low-default point gives 0 and
                                // 1. Out rows have no edge objects, so they always report their
                                // default level.
                                if (item.DefaultIsHighLevel)
                                {
                                    ioTable.Add(item.IONotes, (ushort)(GetIORisingEdge(item.IONotes) ? 0 : 1));
                                }
                                else
                                {
                                    ioTable.Add(item.IONotes, (ushort)(GetIORisingEdge(item.IONotes) ? 1 : 0));
                                }
                                break;
                            case GetIOStatusWayEnum.下降沿:
                                if (item.DefaultIsHighLevel)
                                {
                                    ioTable.Add(item.IONotes, (ushort)(GetIOFallingEdge(item.IONotes) ? 0 : 1));
                                }
                                else
                                {
                                    ioTable.Add(item.IONotes, (ushort)(GetIOFallingEdge(item.IONotes) ? 1 : 0));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            return ioTable;
        }

        public void SetIotableItemList(List<IotableEditItemInfoStruct> data)
        {
            // The given list becomes the table, and its In rows are matched to edge objects as in
            // SetIOTableItems.
            IOTableItems = (TList<IotableEditItemInfoStruct>)data;
            registerIoEdgeObjects(IOTableItems);
        }

        /// <summary>
        /// 根据IO卡状态表创建IO映射列表
        /// </summary>
        public void CreateIOTable()
        {
            // Reads the card's status table every 50 ms until it has rows. After more than a
            // second of empty reads, it posts soft exception -140 and returns with the table
            // unchanged. setCIO must have been called first.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            List<CIO.CIOStatusTableStruct> data = new List<CIO.CIOStatusTableStruct>();
            while (true)
            {
                while (true)
                {
                    data = cioF.GetIOStatusTable();
                    if (data.Count < 1)
                    {
                        if (stopwatch.ElapsedMilliseconds > 1000)
                        {
                            stopwatch.Stop();
                            CMessage.Instance.AddSoftExceptionMessage(-140, "");
                            return;
                        }
                    }
                    else
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }

                // Rows are built only when the table is empty, so a loaded or imported table is
                // kept. Each card entry becomes an unnamed row with table indices 0, 1, 2 in card
                // order, count 64 and the card's default level. No edge objects are registered
                // here; the SetIOTableNotes overloads do that.
                if (IOTableItems.Count < 1)
                {
                    ushort tableIndex = 0;
                    IOTableItems.Clear();
                    for (int i = 0; i < data.Count; i++)
                    {
                        IOTableItems.Add(new IotableEditItemInfoStruct()
                        {
                            IOCardName = data[i].IOCardName,
                            IONotes = "",
                            IOIndex = data[i].IOIndex,
                            IOTableIndex = tableIndex++,
                            IOType = data[i].IOType,
                            IOCount = 64,
                            DefaultIsHighLevel = data[i].DefaultIOLevelIsHigh,
                        });
                    }
                }
                break;
            }
        }

        public void setCIO(CIO cio)
        {
            // From the next loop pass on, the loop drives the lights and polls the control buttons
            // once the card's status table has rows.
            this.cioF = cio;
        }

        public void SetIOTableNotes(IotableEditItemInfoStruct items)
        {
            // Finds the row by card name, card index and type, and replaces it with the given
            // table index and name. Only the first match changes; with no match the table stays as
            // it was, but edge objects are still re-registered.
            for (int j = 0; j < IOTableItems.Count; j++)
            {
                // Rows are matched on card name, card index and type together. IOCount and the
                // default level are carried over from the old row.
                if (IOTableItems[j].IOCardName.Equals(items.IOCardName)
                  && IOTableItems[j].IOIndex == items.IOIndex
                  && IOTableItems[j].IOType == items.IOType)
                {
                    string ioNotes = IOTableItems[j].IONotes;
                    IOTableItems[j] = new IotableEditItemInfoStruct()
                    {
                        IOCardName = items.IOCardName,
                        IOIndex = items.IOIndex,
                        IOTableIndex = items.IOTableIndex,
                        IONotes = items.IONotes,
                        IOType = items.IOType,
                        DefaultIsHighLevel = IOTableItems[j].DefaultIsHighLevel,
                        IOCount = IOTableItems[j].IOCount,
                    };

                    if (items.IONotes.Length > 0)
                    {
                        // A rename carries the virtual level to the new name when the new name has
                        // no entry and the old name has one. For example, renaming A to B while A
                        // is high leaves B high and removes A.
                        if (!vitualIOStatusTab.ContainsKey(items.IONotes) && vitualIOStatusTab.ContainsKey(ioNotes))
                        {
                            var oldValue = vitualIOStatusTab[ioNotes];
                            vitualIOStatusTab.Remove(ioNotes);
                            vitualIOStatusTab.Add(items.IONotes, oldValue);
                        }
                    }
                    if (items.IONotes.Length > 0)
                    {
                        // A name that still has no virtual entry gets one from a read: level 1
                        // gives 高 and anything else gives 低. In virtual mode that read looks up
                        // the missing entry, which GetIOStatus turns into 3, so a brand-new name
                        // starts at 低.
                        if (!vitualIOStatusTab.ContainsKey(items.IONotes))
                            vitualIOStatusTab.Add(items.IONotes, (GetIOStatus(items.IONotes) == 1) ? IOLevelEnum.高 : IOLevelEnum.低);
                    }

                    break;
                }
            }
            // 改名后边沿对象换上新名字
            registerIoEdgeObjects(IOTableItems);
        }

        /// <summary>
        /// Renumbers as it goes: only argument rows that match a table row take the next table
        /// index. For arguments X, Y and Z, where Y matches nothing, X gets 0 and Z gets 1, and
        /// table rows missing from the argument keep their old index. Unlike the single-row
        /// overload, a name with no virtual entry gets none here.
        /// </summary>
        public void SetIOTableNotes(TList<IotableEditItemInfoStruct> items)
        {
            ushort index = 0;
            foreach (IotableEditItemInfoStruct info in items)
            {
                for (int j = 0; j < IOTableItems.Count; j++)
                {
                    if (IOTableItems[j].IOCardName.Equals(info.IOCardName)
                       && IOTableItems[j].IOIndex == info.IOIndex
                       && IOTableItems[j].IOType == info.IOType)
                    {
                        string ioNotes = IOTableItems[j].IONotes;
                        IOTableItems[j] = new IotableEditItemInfoStruct()
                        {
                            IOCardName = info.IOCardName,
                            IOIndex = info.IOIndex,
                            IOTableIndex = index++,
                            IONotes = info.IONotes,
                            IOType = info.IOType,
                            DefaultIsHighLevel = IOTableItems[j].DefaultIsHighLevel,
                            IOCount = IOTableItems[j].IOCount,
                        };

                        if (info.IONotes.Length > 0)
                        {
                            if (!vitualIOStatusTab.ContainsKey(info.IONotes) && vitualIOStatusTab.ContainsKey(ioNotes))
                            {
                                var oldValue = vitualIOStatusTab[ioNotes];
                                vitualIOStatusTab.Remove(ioNotes);
                                vitualIOStatusTab.Add(info.IONotes, oldValue);
                            }
                        }
                        break;
                    }
                }
            }
            registerIoEdgeObjects(IOTableItems);
        }

        /// <summary>
        /// Works like the overload above, but reads the name from IONotesP.
        /// </summary>
        public void SetIOTableNotes(TList<IotableEditItem> items)
        {
            ushort index = 0;
            foreach (IotableEditItem info in items)
            {
                for (int j = 0; j < IOTableItems.Count; j++)
                {
                    if (IOTableItems[j].IOCardName.Equals(info.IOCardName)
                       && IOTableItems[j].IOIndex == info.IOIndex
                       && IOTableItems[j].IOType == info.IOType)
                    {
                        string ioNotes = IOTableItems[j].IONotes;
                        IOTableItems[j] = new IotableEditItemInfoStruct()
                        {
                            IOCardName = info.IOCardName,
                            IOIndex = info.IOIndex,
                            IOTableIndex = index++,
                            IONotes = info.IONotesP,
                            IOType = info.IOType,
                            DefaultIsHighLevel = IOTableItems[j].DefaultIsHighLevel,
                            IOCount = IOTableItems[j].IOCount,
                        };

                        if (info.IONotesP.Length > 0)
                        {
                            if (!vitualIOStatusTab.ContainsKey(info.IONotesP) && vitualIOStatusTab.ContainsKey(ioNotes))
                            {
                                var oldValue = vitualIOStatusTab[ioNotes];
                                vitualIOStatusTab.Remove(ioNotes);
                                // IOTableItems[j].IONotes was just set to IONotesP, so the level
                                // moves to the new name as in the other overloads.
                                vitualIOStatusTab.Add(IOTableItems[j].IONotes, oldValue);
                            }
                        }
                        break;
                    }
                }
            }
            registerIoEdgeObjects(IOTableItems);
        }

        /// <summary>
        /// Returns named In rows in table order; a null or empty name excludes a row.
        /// </summary>
        public List<IotableEditItemInfoStruct> GetInIOExitIONotes()
        {
            List<IotableEditItemInfoStruct> inIOTableItems = new List<IotableEditItemInfoStruct>();

            foreach (IotableEditItemInfoStruct info in IOTableItems)
            {
                if ((info.IONotes != null ? info.IONotes.Length > 0 : false) && info.IOType == IOInOutEnum.In)
                {
                    inIOTableItems.Add(info);
                }
            }
            return inIOTableItems;
        }

        public List<IotableEditItemInfoStruct> GetOutIOExitIONotes()
        {
            List<IotableEditItemInfoStruct> outIOTableItems = new List<IotableEditItemInfoStruct>();

            foreach (IotableEditItemInfoStruct info in IOTableItems)
            {
                if ((info.IONotes != null ? info.IONotes.Length > 0 : false) && info.IOType == IOInOutEnum.Out)
                {
                    outIOTableItems.Add(info);
                }
            }
            return outIOTableItems;
        }

        /// <summary>
        /// 获取所有IONotes不为0的IONotes
        /// </summary>
        /// <returns></returns>
        public List<string> GetOutIONameListExitIONotes()
        {
            // Returns names only, in table order; a name used by two Out rows appears twice.
            List<string> outIOTableItems = new List<string>();

            foreach (IotableEditItemInfoStruct info in IOTableItems)
            {
                if ((info.IONotes != null ? info.IONotes.Length > 0 : false) && info.IOType == IOInOutEnum.Out)
                {
                    outIOTableItems.Add(info.IONotes);
                }
            }
            return outIOTableItems;
        }

        /// <summary>
        /// 得到IO状态值
        /// 如果没有指定ion，返回3
        /// </summary>
        /// <param name="ioName"></param>
        /// <returns></returns>
        public ushort GetIOStatus(string ioName)
        {
            // 3 stands for a point that was not found or could not be read. It is returned when no
            // row has the name, when the card reports -1, and when anything throws, such as a
            // missing virtual entry or no attached card. Otherwise the card or virtual level is
            // cast to ushort.
            try
            {
                foreach (IotableEditItemInfoStruct item in IOTableItems)
                {
                    if (item.IONotes.Equals(ioName))
                    {
                        if (IsVirtualIO)
                        {
                            return (ushort)vitualIOStatusTab[ioName];
                        }

                        int status = cioF.GetIOStatus(item.IOCardName, item.IOIndex, item.IOType);
                        return status == -1 ? (ushort)3 : (ushort)status;
                    }
                }
                return 3;
            }
            catch
            {
                return 3;
            }
        }

        /// <summary>
        /// 得到IO状态值
        /// 如果没有指定ion，返回3
        /// iotableIndex 表格索引
        /// </summary>
        /// <param name="iotableIndex"></param>
        /// <returns></returns>
        public ushort GetIOStatus(ushort iotableIndex)
        {
            // Does the same lookup by table index, but nothing is caught here. In virtual mode, a
            // row whose name has no entry throws KeyNotFoundException, and with no card attached
            // the card call throws.
            foreach (IotableEditItemInfoStruct item in IOTableItems)
            {
                if (item.IOTableIndex == iotableIndex)
                {
                    if (IsVirtualIO)
                    {
                        return (ushort)vitualIOStatusTab[item.IONotes];
                    }
                    int status = cioF.GetIOStatus(item.IOCardName, item.IOIndex, item.IOType);
                    return status == -1 ? (ushort)3 : (ushort)status;
                }
            }
            return 3;
        }

        /// <summary>
        /// 设置IO交替
        /// </summary>
        /// <param name="ioName"></param>
        public void SetIOAlternate(List<string> ioName, int aleternateTime = 1000)
        {
            // The stopwatch restarts on the first call after each flip, and the flag flips on the
            // first call that finds more than aleternateTime elapsed, so phase length depends on
            // how often this method is called. With calls every 100 ms and 1000 ms set, the first
            // phase lasts about 1100 ms and later phases about 1200 ms, because one call is spent
            // restarting the watch.
            if (!aleterSW.IsRunning)
                aleterSW.Restart();

            if (aleterSW.ElapsedMilliseconds > aleternateTime)
            {
                aleterFlag = !aleterFlag;
                aleterSW.Stop();
            }

            for (int i = 0; i < ioName.Count; i++)
            {
                // All names get the same level on each call, so the red lamp and buzzer flash
                // together.
                SetIO(ioName[i], aleterFlag);
            }
        }

        /// <summary>
        /// 设置控制信号闪烁下红绿灯关掉，报警和举报器
        /// </summary>
        private Stopwatch aleterSW = new Stopwatch();
        /// <summary>
        /// Phase length that signalLight passes in; inside SetIOAlternate, the parameter of the
        /// same name hides this field.
        /// </summary>
        private int aleternateTime = 1000;
        /// <summary>
        /// Current flash phase, shared by all callers of SetIOAlternate. It starts as false, which
        /// by signalLight's branch comments is the lit level.
        /// </summary>
        private bool aleterFlag = false;

        /// <summary>
        /// 设置IO
        /// </summary>
        /// <param name="ioName"></param>
        public void SetIO(string ioName, bool status)
        {
            // Only the first row with this name is written. An unknown or empty name does nothing
            // and logs nothing, so an unconfigured lamp never drives an unnamed IO.
            foreach (IotableEditItemInfoStruct item in IOTableItems)
            {
                if (!string.IsNullOrEmpty(ioName) && item.IONotes.Equals(ioName))
                {
                    if (IsVirtualIO)
                    {
                        IOLevelEnum value = status ? IOLevelEnum.高 : IOLevelEnum.低;
                        // The indexer adds the name when it has no entry yet, so a write creates
                        // the virtual level.
                        vitualIOStatusTab[ioName] = value;
                    }
                    else
                    {
                        cioF.SetIO(item.IOCardName, item.IOIndex, status);
                    }

                    // Logs through the first row with this name, which is the row just written;
                    // only Out rows produce a message.
                    exportSetIOMessage(IOTableItems.Find(p => p.IONotes == ioName));
                    break;
                }
            }
        }

        private void exportSetIOMessage(IotableEditItemInfoStruct tempIotableEditItemInfoStruct)
        {
            // Writes to In rows post no message. Out writes are tagged 持续输出, and the pulse
            // overload of SetIO adds its own 延时关闭 message.
            if (tempIotableEditItemInfoStruct.IOType == IOInOutEnum.Out)
            {
                IOMsgStruct msg = new IOMsgStruct()
                {
                    ioName = tempIotableEditItemInfoStruct.IONotes,
                    ioInOut = IOInOutEnum.Out,
                    ioOutMethod = IOOutMethodEnum.持续输出,
                    ioInMethod = IOLogicMethodEnum.上升沿,
                    TriTimer = DateTime.Now,
                };
                CMessage.Instance.AddTipsMessage(DeviceMessageTypeEnum.IO表, genIOMsg(msg));
            }
        }

        /// <summary>
        /// 设置IO
        /// </summary>
        /// <param name="ioName"></param>
        public void SetIO(int iotableIndex, ushort status)
        {
            // Only status 1 means high; 0, 2 or any other value writes low. The first row with the
            // table index is written, and in virtual mode its level is stored under that row's
            // name, even an empty one.
            foreach (IotableEditItemInfoStruct item in IOTableItems)
            {
                if (item.IOTableIndex == iotableIndex)
                {
                    if (IsVirtualIO)
                    {
                        vitualIOStatusTab[item.IONotes] = status == 1 ? IOLevelEnum.高 : IOLevelEnum.低;
                    }
                    else
                    {
                        cioF.SetIO(item.IOCardName, item.IOIndex, status == 1);
                    }

                    exportSetIOMessage(item);
                    break;
                }
            }
        }

        /// <summary>
        ///  IO输入方式：上升沿，下降沿
        /// </summary>
        public enum IOLogicMethodEnum
        {
            /// <summary>
            /// genIOMsg writes these member names into the message text, so renaming a member
            /// changes the logged text.
            /// </summary>
            上升沿,
            下降沿
        }

        /// <summary>
        /// IO输出方式：持续输出，延时后直接关闭
        /// </summary>
        public enum IOOutMethodEnum
        {
            /// <summary>
            /// The same holds for these names in Out messages.
            /// </summary>
            持续输出,
            延时关闭
        }

        /// <summary>
        /// One row of the user-facing sheet that InputUserIOTable writes, in field order name,
        /// notes, remark.
        /// </summary>
        public struct UserIOTableStruct
        {
            /// <summary>
            /// io的软件名
            /// </summary>
            public string IOName;

            /// <summary>
            /// io功能注释
            /// </summary>
            public string IONotes;

            /// <summary>
            /// 备注
            /// </summary>
            public string IORemark;
        }
    }
}
