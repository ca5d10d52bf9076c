/*
 * Builds the item for a PLC found on the network and marks its ID list type as a PLC.
 */
using CommDeviceManagement;
using Interop.CComm200;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// A PLC on the network.
	/// </summary>
	public class PlcDeviceFolder : DeviceFolderBase
	{
		public PlcDeviceFolder( byte[][] byaParentPathData, string strDisplayName, LogicalAddress cAddress, eCOMM200_BASE_PLC_TYPES eBasePlcType ) : base( cAddress, strDisplayName )
		{
			// These parent segments head PathData, before this item's own segment.
			m_byaParentPathData = byaParentPathData;
			SetPidlType( ePidlTypes.Plc );
		}
	}
}
