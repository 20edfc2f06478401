using System.IO.MemoryMappedFiles;

namespace ObnoRex.RevitCommon.Security
{
    /// <summary>
    /// 命名共享内存（与客户端交换数据）
    /// </summary>
    public class ShareMemory
    {
        private MemoryMappedFile memory;

        /// <summary>
        /// 打开或创建名为 name、大小为 size 字节的共享内存
        /// </summary>
        public void Init(string name, long size)
        {
            memory = MemoryMappedFile.CreateOrOpen(name, size);
        }

        /// <summary>
        /// 从 offset 起读取 length 字节到 data，返回读到的字节数
        /// </summary>
        public int Read(ref byte[] data, int offset, int length)
        {
            using (MemoryMappedViewAccessor accessor = memory.CreateViewAccessor())
            {
                return accessor.ReadArray(offset, data, 0, length);
            }
        }
    }
}
