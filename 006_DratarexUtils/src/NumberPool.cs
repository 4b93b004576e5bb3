/*
 * Hands out the smallest positive integer not yet in the pool and records it there. Add and Remove
 * reserve or free numbers by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratarex.Utils
{
    public class NumberPool
    {
        private List<int> pool;
        public NumberPool()
        {
            pool = new List<int>();
        }

        public NumberPool(IList<int> values)
        {
            pool = new List<int>(values);
        }

        public void Add(int number)
        {
            pool.Add(number);
        }

        public void Remove(int number)
        {
            pool.Remove(number);
        }

        public int Next()
        {

            int number = 0;
            do
            {
                // Counting starts at 1, so 0 and negatives are never issued; a pool holding 1,2,4
                // yields 3.
                number++;
            } while (pool.Contains(number));
            pool.Add(number);
            return number;
        }
    }
}
