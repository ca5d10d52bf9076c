/*
 * ePidlTypes gives each member its own consecutive code from 0x3e8 to 0x3f4, while ePlcSubTypes
 * takes its default values in declaration order.
 */
namespace S7200ExplorerNamespace
{
    public enum ePidlTypes
    {
        Unknown = 0x3e8,
        Ob = 0x3e9,
        Db = 0x3ea,
        Sdb = 0x3eb,
        Recipe = 0x3ec,
        DataLog = 0x3ed,
        Plc = 0x3ee,
        Td = 0x3ef,
        MemCart = 0x3f0,
        NormalFile = 0x3f1,
        Missing = 0x3f2,
        NoDevices = 0x3f3,
        Network = 0x3f4
    }

    public enum ePlcSubTypes
    {
        /// <summary>
        /// Plc212 is 0 and Plc226 is 7, so reordering the members changes their numbers.
        /// </summary>
        Plc212,
        Plc214,
        Plc215,
        Plc216,
        Plc221,
        Plc222,
        Plc224,
        Plc226
    }
}
