// 替身：运动控制卡的IO（设备不在此处）。内存中的IO卡，调用方按卡名加入若干输入与输出，电平初始为低。
using Lannorel.Domain.MotionCard.Common;
using System.Collections.Generic;

namespace Lannorel.Domain.MotionCard
{
    public class CIO
    {
        /// <summary>
        /// IO卡状态表条目
        /// </summary>
        public struct CIOStatusTableStruct
        {
            public string IOCardName;
            public ushort IOIndex;
            public IOInOutEnum IOType;
            public bool DefaultIOLevelIsHigh;
        }

        private readonly List<CIOStatusTableStruct> points = new List<CIOStatusTableStruct>();

        private readonly List<int> levels = new List<int>();

        /// <summary>
        /// 加入一张卡：inCount个输入，outCount个输出
        /// </summary>
        public void AddCard(string cardName, int inCount, int outCount)
        {
            lock (points)
            {
                for (int i = 0; i < inCount + outCount; i++)
                {
                    points.Add(new CIOStatusTableStruct()
                    {
                        IOCardName = cardName,
                        IOIndex = (ushort)(i < inCount ? i : i - inCount),
                        IOType = i < inCount ? IOInOutEnum.In : IOInOutEnum.Out,
                    });
                    levels.Add(0);
                }
            }
        }

        /// <summary>
        /// 所有IO点的副本，按卡的顺序
        /// </summary>
        public List<CIOStatusTableStruct> GetIOStatusTable()
        {
            lock (points)
            {
                return new List<CIOStatusTableStruct>(points);
            }
        }

        /// <summary>
        /// IO点的电平，没有该点返回-1
        /// </summary>
        public int GetIOStatus(string cardName, ushort index, IOInOutEnum type)
        {
            lock (points)
            {
                int i = points.FindIndex(p => p.IOCardName == cardName && p.IOIndex == index && p.IOType == type);
                return i < 0 ? -1 : levels[i];
            }
        }

        /// <summary>
        /// 设置卡的输出
        /// </summary>
        public void SetIO(string cardName, ushort index, bool status)
        {
            lock (points)
            {
                int i = points.FindIndex(p => p.IOCardName == cardName && p.IOIndex == index && p.IOType == IOInOutEnum.Out);
                if (i >= 0)
                {
                    levels[i] = status ? 1 : 0;
                }
            }
        }
    }
}
