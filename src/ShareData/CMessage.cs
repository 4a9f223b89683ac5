/*
 * Single shared message hub. Tips go synchronously to TipsMessageEventHandler subscribers on the
 * caller's thread. Software exceptions are stored by code in CConfigurationInfo's alarm
 * dictionary.
 */
using System;

namespace ShareData
{
    /// <summary>
    /// 消息中心：提示消息交给程序订阅的事件，软件异常记为当前报警
    /// </summary>
    public class CMessage
    {
        public static CMessage Instance { get; } = new CMessage();

        private CMessage() { }

        /// <summary>
        /// 提示消息事件委托
        /// </summary>
        public event Action<DeviceMessageTypeEnum, string> TipsMessageEventHandler;

        /// <summary>
        /// 添加提示消息
        /// </summary>
        public void AddTipsMessage(DeviceMessageTypeEnum type, string message)
        {
            TipsMessageEventHandler?.Invoke(type, message);
        }

        /// <summary>
        /// 添加软件异常消息，记为当前报警
        /// </summary>
        public void AddSoftExceptionMessage(int code, string message)
        {
            // Locks the alarm dictionary itself; reusing a code overwrites its message.
            lock (CConfigurationInfo.Instance.GetAlarmStatus())
            {
                CConfigurationInfo.Instance.GetAlarmStatus()[code] = message;
            }
        }
    }
}
