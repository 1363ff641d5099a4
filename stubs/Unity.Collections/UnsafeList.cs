// Stand-in for Unity.Collections' UnsafeList<T>: a growable list in native memory with no safety checks; a default value is an uncreated list of length 0.
using System;
using System.Runtime.InteropServices;

namespace Unity.Collections.LowLevel.Unsafe
{
    public unsafe struct UnsafeList<T> : IDisposable where T : unmanaged
    {
        public T* Ptr;
        public int m_length;
        public int m_capacity;

        public UnsafeList(int initialCapacity, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.UninitializedMemory)
        {
            m_capacity = Math.Max(1, initialCapacity);
            // Memory is always zeroed and the allocator is ignored, whatever options says; Unity
            // leaves UninitializedMemory contents undefined.
            Ptr = (T*)NativeMemory.AllocZeroed((nuint)(m_capacity * sizeof(T)));
            m_length = 0;
        }

        public int Length => m_length;
        public int Capacity => m_capacity;
        public bool IsCreated => Ptr != null;

        public T this[int index]
        {
            get => Ptr[index];
            set => Ptr[index] = value;
        }

        public void Add(in T value)
        {
            if (m_length == m_capacity)
            {
                m_capacity = Math.Max(1, m_capacity * 2);
                Ptr = (T*)NativeMemory.Realloc(Ptr, (nuint)(m_capacity * sizeof(T)));
            }
            Ptr[m_length++] = value;
        }

        public void Clear() => m_length = 0;

        public void Dispose()
        {
            if (Ptr == null)
                return;
            NativeMemory.Free(Ptr);
            Ptr = null;
            m_length = m_capacity = 0;
        }
    }
}
