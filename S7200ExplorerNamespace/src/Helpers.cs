/*
 * Declares DB type codes, plus enums and structures describing data log, recipe and block info
 * records; the Pack = 1 structures have no padding, so their byte layout follows field order.
 */
namespace S7200ExplorerNamespace
{
    public enum eDB_TYPES
    {
        eGpb = 0xffff,

        /// <summary>
        /// Recipe codes count up from 0xff00 and data log codes from 0xff80, with the low byte
        /// numbering four entries from 0 to 3.
        /// </summary>
        eRecipe0 = 0xff00,
        eRecipe1 = 0xff01,
        eRecipe2 = 0xff02,
        eRecipe3 = 0xff03,
        eDataLog0 = 0xff80,
        eDataLog1 = 0xff81,
        eDataLog2 = 0xff82,
        eDataLog3 = 0xff83
        
    }
}

namespace S7200ExplorerNamespace.Helpers
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each value is a single bit, so attributes combine; for example TIME_STAMP_DATA |
    /// CLEAR_ON_READ gives 0x5.
    /// </summary>
    public enum eIWIZ200DATA_ATTRS
    {
        TIME_STAMP_DATA = 0x1,
        DATE_STAMP_DATA = 0x2,
        CLEAR_ON_READ = 0x4
    }

    public enum eIWIZ200DATA_STRUCT_VER
    {
        eIWIZ200DATA_STRUCT_VER_0
    }

    public struct _SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    /// <summary>
    /// With Pack = 1 this header is 9 bytes (1 + 2 + 2 + 2 + 1 + 1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sIWIZ200DATA_DATA_LOG_HEADER
    {
        public byte byLength;
        public ushort wDescLength;
        public ushort wMaxRecords;
        public ushort wRecordLength;
        public byte byOptionControlMsb;
        public byte byOptionControlLsb;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sIWIZ200DATA_INFO
    {
        public int nBlockVersion;
        public int nStructVersion;
        public DateTime dtModified;
        public DateTime dtCreated;
        public int nCount;
        public int nSize;
        public int nAttrs;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string strName;
    }

    /// <summary>
    /// With Pack = 1 this header is 7 bytes (1 + 2 + 2 + 2).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sIWIZ200DATA_RECIPE_HEADER
    {
        public byte byLength;
        public ushort wDescLength;
        public ushort wRecordCount;
        public ushort wRecordLength;
    }
}
