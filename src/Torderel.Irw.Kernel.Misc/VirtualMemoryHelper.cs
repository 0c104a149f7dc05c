namespace Torderel.Irw.Kernel.Misc
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A free block of the process's virtual address space.
    /// </summary>
    public sealed class MemBlock
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="startAdress">The first address of the block.</param>
        /// <param name="size">The size of the block in bytes.</param>
        public MemBlock(long startAdress, long size)
        {
            this.StartAdress = startAdress;
            this.Size = size;
        }

        /// <summary>Gets the first address of the block.</summary>
        public long StartAdress { get; private set; }

        /// <summary>Gets the size of the block in bytes.</summary>
        public long Size { get; private set; }
    }

    /// <summary>
    /// Finds the free blocks of the process's virtual address space: on Windows through VirtualQuery, elsewhere
    /// from the gaps between the mappings listed in /proc/self/maps.
    /// </summary>
    public static class VirtualMemoryHelper
    {
        private const uint MemFree = 0x10000;

        /// <summary>
        /// Lists the free blocks of the address space, lowest address first.
        /// </summary>
        /// <returns>The free blocks; empty where the address space cannot be read.</returns>
        public static IList<MemBlock> SeekFreeVirtualMemoryBlocks()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return SeekWithVirtualQuery();
            }

            return File.Exists("/proc/self/maps") ? SeekInProcMaps("/proc/self/maps") : new List<MemBlock>();
        }

        private static IList<MemBlock> SeekWithVirtualQuery()
        {
            var blocks = new List<MemBlock>();
            long address = 0;
            long limit = IntPtr.Size == 4 ? 0x7FFF0000L : 0x7FFFFFFF0000L;
            var info = new MemoryBasicInformation();
            var infoSize = (UIntPtr)Marshal.SizeOf(typeof(MemoryBasicInformation));
            while (address < limit && VirtualQuery(new IntPtr(address), out info, infoSize) != UIntPtr.Zero)
            {
                long size = (long)info.RegionSize.ToUInt64();
                if (size <= 0)
                {
                    break;
                }

                if (info.State == MemFree)
                {
                    blocks.Add(new MemBlock(info.BaseAddress.ToInt64(), size));
                }

                address = info.BaseAddress.ToInt64() + size;
            }

            return blocks;
        }

        private static IList<MemBlock> SeekInProcMaps(string mapsFile)
        {
            var blocks = new List<MemBlock>();
            long previousEnd = 0x10000;
            foreach (string line in File.ReadAllLines(mapsFile))
            {
                int dash = line.IndexOf('-');
                int space = line.IndexOf(' ');
                long start, end;
                if (dash < 0 || space < dash
                    || !long.TryParse(line.Substring(0, dash), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out start)
                    || !long.TryParse(line.Substring(dash + 1, space - dash - 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out end))
                {
                    continue;
                }

                if (start > previousEnd)
                {
                    blocks.Add(new MemBlock(previousEnd, start - previousEnd));
                }

                previousEnd = Math.Max(previousEnd, end);
            }

            return blocks;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern UIntPtr VirtualQuery(IntPtr address, out MemoryBasicInformation buffer, UIntPtr length);

        [StructLayout(LayoutKind.Sequential)]
        private struct MemoryBasicInformation
        {
            public IntPtr BaseAddress;
            public IntPtr AllocationBase;
            public uint AllocationProtect;
            public UIntPtr RegionSize;
            public uint State;
            public uint Protect;
            public uint Type;
        }
    }
}
