/*
 * Wraps a List<T> so that every member locks on the inner list, which lets a polling thread and
 * the UI thread share it. Enumeration walks a copy taken under the lock. A loop therefore never
 * fails when another thread changes the list, but it also does not see those changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace HelperClass
{
    /// <summary>
    /// 线程安全列表：每个操作都加锁，枚举时遍历副本，
    /// 供轮询线程读取、UI线程写入的IO表使用
    /// </summary>
    public class TList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { lock (items) { return items.Count; } }
        }

        public T this[int index]
        {
            get { lock (items) { return items[index]; } }
            set { lock (items) { items[index] = value; } }
        }

        public void Add(T item)
        {
            lock (items) { items.Add(item); }
        }

        public void Clear()
        {
            lock (items) { items.Clear(); }
        }

        public T Find(Predicate<T> match)
        {
            // Returns default(T) when nothing matches; the predicate runs while the lock is held.
            lock (items) { return items.Find(match); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> copy;
            lock (items) { copy = new List<T>(items); }
            return copy.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// 由List复制出新的TList
        /// </summary>
        public static explicit operator TList<T>(List<T> list)
        {
            // The elements are copied at conversion time, so later changes to the source list are
            // not seen; a null list throws.
            TList<T> res = new TList<T>();
            res.items.AddRange(list);
            return res;
        }
    }
}
