// Stand-in for Unity.Collections' NativeSortExtension.SortJob: a sort job over native memory that runs when it is scheduled (after its dependency).
using System.Collections.Generic;
using System.Linq;
using Unity.Jobs;

namespace Unity.Collections
{
    public static class NativeSortExtension
    {
        public static unsafe SortJob<T, U> SortJob<T, U>(T* array, int length, U comp) where T : unmanaged where U : IComparer<T>
            => new SortJob<T, U> { Data = array, Length = length, Comp = comp };
    }

    public unsafe struct SortJob<T, U> where T : unmanaged where U : IComparer<T>
    {
        public T* Data;
        public int Length;
        public U Comp;

        public JobHandle Schedule(JobHandle inputDeps = default)
        {
            inputDeps.Complete();
            var items = new T[Length];
            for (int i = 0; i < Length; i++)
                items[i] = Data[i];
            int k = 0;
            foreach (T item in items.OrderBy(x => x, Comp))
                Data[k++] = item;
            // Returns a default handle because the sort has already finished, unlike Unity, whose
            // handle tracks a job that may still be running.
            return default;
        }
    }
}
