namespace ObnoRex.RevitCommon.XmlConfig
{
    /// <summary>
    /// 磁盘类型（Win32_LogicalDisk.DriveType）
    /// </summary>
    public enum DiskType
    {
        UnknownType = 0,
        RemovableDisk = 2,
        HardDisk = 3,
        NetworkDrive = 4,
        CompactDisc = 5,
        RamOrMemoryDisk = 6
    }
}
