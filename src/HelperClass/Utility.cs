/*
 * Blocks the calling thread for the given milliseconds through Thread.Sleep.
 */
using System.Threading;

namespace HelperClass
{
    public static class Utility
    {
        /// <summary>
        /// 阻塞调用线程指定的毫秒数
        /// </summary>
        public static void Delay(int ms)
        {
            Thread.Sleep(ms);
        }
    }
}
