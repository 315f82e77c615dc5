/*
 * Picks an id at random by weight: Add stores each id with its weight and grows ValueTotal, and
 * Choice maps a number drawn from 0 to ValueTotal-1 onto the ids.
 */
using System.Collections.Generic;

namespace BE
{
    public class BEChoice
    {
        List<int> IDs = new List<int>();
        List<int> Values = new List<int>();
        
        public int ValueTotal;

        public BEChoice()
        {
        }

        public void Clear()
        {
            IDs.Clear();
            Values.Clear();
            ValueTotal = 0;
        }

        public void Add(int id,int value)
        {
            // A zero weight is dropped so that it can never be picked.
            if(value == 0) return;
            IDs.Add(id);
            Values.Add(value);
            ValueTotal += value;
        }

        /// <summary>
        /// Walks the weights and subtracts each one until the number falls inside a weight. With
        /// weights 3 and 5, a choice of 4 skips the first (4 &gt;= 3), leaves 1 &lt; 5 and returns
        /// the second id. A number out of range returns -1.
        /// </summary>
        public int Choice(int choice)
        {
            if (choice < 0 || ValueTotal <= choice)
            {
                return -1;
            }
            for (int i = 0; i < Values.Count; i++)
            {
                if (choice < Values[i])
                {
                    return IDs[i];
                }
                else
                {
                    choice -= Values[i];
                }
            }
            return -1;
        }
    }
}
