/*
 * Pool of byte arrays shared across threads and guarded by one mutex. Alloc hands out the first
 * free buffer at least as large as requested, or else a new array of exactly the requested size,
 * and Free moves a buffer it handed out back to the free set. Arrays are only ever moved between
 * the two sets, so every array the pool creates stays referenced by one of them.
 */
using System.Collections.Generic;

namespace HappyEngine.DOTSAnimation
{
    internal class MemoryBufferPool
    {
        /// <summary>
        /// 内存池大小512k  尽量不要超过LOH边界 大于85k进LOH  压缩池还是这个大小
        /// </summary>
        private static int POOL_BUFFER_SIZE = 1024 * 512;

        /// <summary>
        /// Counts only the fresh arrays Alloc creates, not reuse of pooled or preloaded buffers.
        /// </summary>
        public int allocCount;
        public int defaultCacheCount = 2;
        private System.Threading.Mutex mutex = new System.Threading.Mutex();

        /// <summary>
        /// Static initializers run in textual order, so POOL_BUFFER_SIZE (1024 * 512 = 524288
        /// bytes) is already set when this instance's constructor preloads its buffers; placed
        /// above it, the preload would create zero-length arrays.
        /// </summary>
        public static MemoryBufferPool factor = new MemoryBufferPool();

        /// <summary>
        /// Arrays are compared by reference, so two buffers with equal contents are still distinct
        /// entries.
        /// </summary>
        protected HashSet<byte[]> freeMemoryPool;

        protected HashSet<byte[]> allocateMemoryPool;

        public MemoryBufferPool()
        {
            freeMemoryPool = new HashSet<byte[]>();
            allocateMemoryPool = new HashSet<byte[]>();

            // defaultCacheCount's field initializer runs before this body, so two 524288-byte
            // buffers are preloaded.
            for (var i = 0; i < defaultCacheCount; ++i)
            {
                var newBuffer = new byte[POOL_BUFFER_SIZE];
                freeMemoryPool.Add(newBuffer);
            }
        }

        public byte[] Alloc(int size)
        {
            mutex.WaitOne();
            byte[] bytes = null;
            if (freeMemoryPool.Count == 0)
            {
                // 空闲池里面没有，直接分配
                var array = new byte[size];
                allocateMemoryPool.Add(array);
                ++allocCount;
                bytes = array;
            }
            else
            {
                foreach (var v in freeMemoryPool)
                {
                    // First fit in set order, not best fit: with the two preloaded buffers free,
                    // Alloc(1000) gets a 524288-byte array, while Alloc(600000) finds none large
                    // enough and creates a new 600000-byte array, raising allocCount to 1.
                    if (v.Length >= size)
                    {
                        // 找到可用内存
                        freeMemoryPool.Remove(v);
                        allocateMemoryPool.Add(v);
                        bytes = v;
                        // Breaking right after Remove stops enumerating the set that was just
                        // modified, which would otherwise throw.
                        break;
                    }
                }

                // 空闲池内没有符合条件的内存，直接分配
                if (bytes == null)
                {
                    var array = new byte[size];
                    allocateMemoryPool.Add(array);
                    ++allocCount;
                    bytes = array;
                }
            }

            mutex.ReleaseMutex();
            return bytes;
        }

        public void Free(byte[] buffer)
        {
            mutex.WaitOne();
            // Arrays not obtained from Alloc, or already freed, are ignored.
            if (allocateMemoryPool.Contains(buffer))
            {
                allocateMemoryPool.Remove(buffer);
                freeMemoryPool.Add(buffer);
            }

            mutex.ReleaseMutex();
        }
    }
}
