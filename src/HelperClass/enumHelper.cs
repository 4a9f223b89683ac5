/*
 * Lists, iterates and parses the member names of enum type T through the Enum class.
 */
using System;

namespace HelperClass
{
    /// <summary>
    /// 枚举帮助类：枚举名列表、遍历、字符串转枚举
    /// </summary>
    public class enumHelper<T> where T : struct, Enum
    {
        /// <summary>
        /// 得到枚举的所有名字
        /// </summary>
        public string[] getEnumItemArray()
        {
            return Enum.GetNames(typeof(T));
        }

        /// <summary>
        /// 对每个枚举名执行action
        /// </summary>
        public void forEachEnumItem(Action<string> action)
        {
            foreach (string name in getEnumItemArray())
            {
                action(name);
            }
        }

        /// <summary>
        /// 字符串转枚举，忽略大小写（IN、OUT 转为 In、Out）
        /// </summary>
        public T stringToEnum(string str)
        {
            // Parsing ignores case, so "OUT" gives Out. An unknown name throws ArgumentException,
            // and a numeric string is accepted even when no member has that value.
            return (T)Enum.Parse(typeof(T), str, true);
        }
    }
}
