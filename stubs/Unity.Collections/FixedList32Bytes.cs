// Stand-in for Unity.Collections.FixedList32Bytes<T>: a list kept inside a 32-byte value (2 bytes of length, 30 of elements); adding past capacity throws, as in Unity.
using System;

namespace Unity.Collections
{
    public unsafe struct FixedList32Bytes<T> where T : unmanaged, IEquatable<T>
    {
        ushort length;
        fixed byte buffer[30];

        public int Length => length;
        public int Capacity => 30 / sizeof(T);

        public T this[int index]
        {
            get
            {
                // Every access is checked here; Unity makes this check only when collection safety
                // checks are compiled in.
                if ((uint)index >= length)
                    throw new IndexOutOfRangeException($"Index {index} is out of range of '{length}' Length.");
                fixed (byte* b = buffer)
                    return ((T*)b)[index];
            }
            set
            {
                if ((uint)index >= length)
                    throw new IndexOutOfRangeException($"Index {index} is out of range of '{length}' Length.");
                fixed (byte* b = buffer)
                    ((T*)b)[index] = value;
            }
        }

        public void Add(in T item)
        {
            if (length >= Capacity)
                throw new IndexOutOfRangeException($"Index {length} is out of range of '{Capacity}' Capacity.");
            fixed (byte* b = buffer)
                ((T*)b)[length++] = item;
        }

        // Removes the first element equal to item; false when there is none.
        public bool Remove(T item)
        {
            fixed (byte* b = buffer)
            {
                T* items = (T*)b;
                for (int i = 0; i < length; i++)
                {
                    if (!items[i].Equals(item))
                        continue;
                    for (int j = i; j < length - 1; j++)
                        items[j] = items[j + 1];
                    length--;
                    return true;
                }
            }
            return false;
        }
    }
}
