/*
 * Holds one shared instance with the current alarms and the registered IO table. The start and
 * stop readers look up the table's configured signal name and compare that IO's level with 1.
 */
using Lannorel.Domain.MotionCard.Common;
using System.Collections.Generic;

namespace ShareData
{
    /// <summary>
    /// 配置信息：当前报警、程序注册的IO表
    /// </summary>
    public class CConfigurationInfo
    {
        public static CConfigurationInfo Instance { get; } = new CConfigurationInfo();

        private CConfigurationInfo() { }

        /// <summary>
        /// 当前报警：异常码与消息
        /// </summary>
        private readonly Dictionary<int, string> alarms = new Dictionary<int, string>();

        /// <summary>
        /// 程序注册的IO表
        /// </summary>
        public CIOTable IOTable { get; set; }

        /// <summary>
        /// 得到当前报警
        /// </summary>
        public Dictionary<int, string> GetAlarmStatus()
        {
            return alarms;
        }

        /// <summary>
        /// 硬件IO表读启动信号：电平为1时为true
        /// </summary>
        public bool ReadStartSignalByHardwareTable()
        {
            // The property is read once into a local, so the null check and the call use the same
            // table; with no table the name is null and the result is false.
            CIOTable table = IOTable;
            return ReadSignal(table, table?.ControlSignalStartP);
        }

        /// <summary>
        /// 硬件IO表读停止信号：电平为1时为true
        /// </summary>
        public bool ReadStopSignalByHardwareTable()
        {
            CIOTable table = IOTable;
            return ReadSignal(table, table?.ControlSignalStopP);
        }

        private static bool ReadSignal(CIOTable table, string ioName)
        {
            // An empty name returns false without touching the table; a name missing from the
            // table reads 3 in the tests, which also gives false.
            return !string.IsNullOrEmpty(ioName) && table.GetIOStatus(ioName) == 1;
        }
    }
}
