/*
 * An ordered list that calls a caller-supplied Handle after every insertion or removal. The
 * handler gets the changed item and its neighbours, with default(T) for a missing neighbour.
 * Result exposes the live list, so changes made through it call no handler.
 */
using System;
using System.Collections.Generic;

namespace Dratarex.Utils.Collections
{
    public class SeqList<T>
    {
        private List<T> values;
        public List<T> Result { get { return values; } }

        public SeqList()
        {
            values = new List<T>();
        }

        public delegate void Handle(T current,T prev, T next);


        public void Add(T current, Handle handle)
        {
            T prev=values.Count!=0? values[values.Count-1] :default(T);
            values.Add(current);
            handle(current, prev, default(T));
        }

        public void Add(T current, int index, Handle handle)
        {
            // A negative index, or one at or past Count, appends instead, so the handler receives
            // default(T) as next.
            if (index >= values.Count || index < 0)
            {
                Add(current, handle);
                return;
            }

            T prev = index > 0 ? values[index-1] : default(T);
            T next = values[index];
            values.Insert(index, current);
            handle(current, prev, next);
        }

        public void Remove(T current, Handle handle)
        {
            // Removes only the first equal item, and captures its neighbours before removing it.
            // An absent item changes nothing and calls no handler.
            int index = values.IndexOf(current);
            if (index >= 0)
            {
                T prev=index>0?values[index-1]:default(T);
                T next = index < values.Count - 1 ? values[index+1] : default(T);
                values.RemoveAt(index);
                handle(current, prev, next);
            }
        }
    }
}
