// Stand-in for Unity.Collections' NativeArray<T>, Allocator and the container attributes: a fixed-length array in native memory (NativeMemory), freed by Dispose.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Unity.Collections
{
    public enum Allocator
    {
        Invalid = 0,
        None = 1,
        Temp = 2,
        TempJob = 3,
        Persistent = 4
    }

    public enum NativeArrayOptions
    {
        UninitializedMemory = 0,
        ClearMemory = 1
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NativeDisableParallelForRestrictionAttribute : Attribute { }

    /// <summary>
    /// This stub has no atomic safety handle, so reads and writes are never checked against running
    /// jobs or ReadOnly marks, as Unity's are.
    /// </summary>
    public unsafe struct NativeArray<T> : IDisposable where T : struct
    {
        internal void* m_Buffer;
        internal int m_Length;

        // Unity clears new arrays unless told otherwise.
        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0)
                throw new ArgumentOutOfRangeException(nameof(length));
            nuint bytes = (nuint)Math.Max(1, length * Unsafe.SizeOf<T>());
            m_Buffer = options == NativeArrayOptions.ClearMemory ? NativeMemory.AllocZeroed(bytes) : NativeMemory.Alloc(bytes);
            m_Length = length;
        }

        public int Length => m_Length;
        public bool IsCreated => m_Buffer != null;

        public T this[int index]
        {
            get => Unsafe.Read<T>(ElementPtr(index));
            set => Unsafe.Write(ElementPtr(index), value);
        }

        void* ElementPtr(int index)
        {
            if (m_Buffer == null)
                throw new ObjectDisposedException("NativeArray");
            if ((uint)index >= (uint)m_Length)
                throw new IndexOutOfRangeException($"Index {index} is out of range of '{m_Length}' Length.");
            return (byte*)m_Buffer + (long)index * Unsafe.SizeOf<T>();
        }

        public void Dispose()
        {
            if (m_Buffer == null)
                throw new ObjectDisposedException("NativeArray", "The NativeArray has already been disposed or was never allocated.");
            NativeMemory.Free(m_Buffer);
            m_Buffer = null;
            m_Length = 0;
        }

        public T[] ToArray()
        {
            var array = new T[m_Length];
            for (int i = 0; i < m_Length; i++)
                array[i] = this[i];
            return array;
        }
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NativeDisableUnsafePtrRestrictionAttribute : Attribute { }

    public static unsafe class NativeArrayUnsafeUtility
    {
        public static void* GetUnsafePtr<T>(NativeArray<T> nativeArray) where T : struct => nativeArray.m_Buffer;
    }

    public static unsafe class UnsafeUtility
    {
        public static ref T ArrayElementAsRef<T>(void* ptr, int index) where T : struct
            => ref System.Runtime.CompilerServices.Unsafe.AsRef<T>((byte*)ptr + (long)index * System.Runtime.CompilerServices.Unsafe.SizeOf<T>());

        public static int SizeOf<T>() where T : struct => System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
    }
}
