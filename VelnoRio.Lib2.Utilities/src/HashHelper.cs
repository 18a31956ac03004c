/*
 * Combines the hash codes of several values, or of a sequence, into one int. Each step multiplies
 * the running hash by 31 before adding the next code, so the result depends on order. The last
 * method sums the codes instead, so that order does not matter. Arithmetic is unchecked, so
 * overflow wraps around instead of throwing.
 */
using System.Collections.Generic;

namespace VelnoRio.Lib2.Utilities
{
    public static class HashHelper
    {
        public static int GetHashCode<T1, T2>(T1 arg1, T2 arg2)
        {
            unchecked
            {
                // For codes 2 and 3 this gives 31*2+3 = 65, while the swapped arguments give
                // 31*3+2 = 96.
                return 31 * arg1.GetHashCode() + arg2.GetHashCode();
            }
        }

        public static int GetHashCode<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3)
        {
            unchecked
            {
                int hash = arg1.GetHashCode();
                hash = 31 * hash + arg2.GetHashCode();
                return 31 * hash + arg3.GetHashCode();
            }
        }

        public static int GetHashCode<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            unchecked
            {
                int hash = arg1.GetHashCode();
                hash = 31 * hash + arg2.GetHashCode();
                hash = 31 * hash + arg3.GetHashCode();
                return 31 * hash + arg4.GetHashCode();
            }
        }

        public static int GetHashCode<T>(T[] list)
        {
            unchecked
            {
                // An empty array gives 0, and so does an empty sequence in the overload below; the
                // same elements give the same value in either overload.
                int hash = 0;
                foreach (var item in list)
                {
                    hash = 31 * hash + item.GetHashCode();
                }
                return hash;
            }
        }

        public static int GetHashCode<T>(IEnumerable<T> list)
        {
            unchecked
            {
                int hash = 0;
                foreach (var item in list)
                {
                    hash = 31 * hash + item.GetHashCode();
                }
                return hash;
            }
        }

        /// <summary>
        /// Hash for collections that can have the same elements but in a different
        /// order resulting equal.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int GetHashCodeForOrderNoMatterCollection<T>(IEnumerable<T> list)
        {
            unchecked
            {
                int hash = 0;
                int listCount = 0;
                foreach (var item in list)
                {
                    // Addition ignores order, so codes 2 and 3 sum to 5 whatever their order.
                    hash += item.GetHashCode();
                    listCount++;
                }
                // Mixing in the count keeps collections with equal sums but different sizes apart:
                // {0} gives 31*0+1 = 1, while an empty collection gives 0.
                return 31 * hash + listCount.GetHashCode();
            }
        }
    }
}
