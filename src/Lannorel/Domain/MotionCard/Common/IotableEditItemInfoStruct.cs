/*
 * Declares the entry that maps a card point to an IO table row, plus the enums for IO direction,
 * level, reading mode and keywords.
 */
namespace Lannorel.Domain.MotionCard.Common
{
    /// <summary>
    /// IO映射条目：卡名、卡上索引、表格索引、输入输出、IO名、IO个数、有效电平是否为高
    /// </summary>
    public struct IotableEditItemInfoStruct
    {
        public string IOCardName;
        public ushort IOIndex;
        public ushort IOTableIndex;
        public IOInOutEnum IOType;
        public string IONotes;
        public int IOCount;
        public bool DefaultIsHighLevel;
    }

    /// <summary>
    /// IO输入输出类型
    /// </summary>
    public enum IOInOutEnum
    {
        In,
        Out
    }

    /// <summary>
    /// IO电平：0低，1高
    /// </summary>
    public enum IOLevelEnum
    {
        /// <summary>
        /// Each level has a Chinese and an English name with the same value, so Enum.GetNames
        /// returns four names and ToString of 1 may give either alias.
        /// </summary>
        低 = 0,
        高 = 1,
        LowLevel = 0,
        HighLevel = 1
    }

    /// <summary>
    /// 读取IO状态的方式
    /// </summary>
    public enum GetIOStatusWayEnum
    {
        电平,
        上升沿,
        下降沿,
        FromBuffer
    }

    /// <summary>
    /// IO关键字
    /// </summary>
    public enum iotableKeywordeEnum
    {
        IONormalKeyWord,
        启动,
        暂停,
        继续,
        停止,
        损坏
    }
}
