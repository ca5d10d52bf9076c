// Stand-in for the communication driver's interop (Interop.CComm200) and the network behind it. The
// network is a text file named by the environment variable COMM200_NETWORK, one device a line:
// "ADDRESS BASETYPE DEVICE TYPE TEXT" (BASETYPE 0 when the device is no PLC); a line "modem" says the
// link is an open modem connection. The file is read again at each call.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Interop.CComm200
{
	public enum eCOMM200_BASE_PLC_TYPES
	{
		eCOMM200_BASE_PLC_TYPE_UNKNOWN = 0,
		eCOMM200_BASE_PLC_TYPE_212 = 212,
		eCOMM200_BASE_PLC_TYPE_214 = 214,
		eCOMM200_BASE_PLC_TYPE_215 = 215,
		eCOMM200_BASE_PLC_TYPE_216 = 216,
		eCOMM200_BASE_PLC_TYPE_221 = 221,
		eCOMM200_BASE_PLC_TYPE_222 = 222,
		eCOMM200_BASE_PLC_TYPE_224 = 224,
		eCOMM200_BASE_PLC_TYPE_226 = 226
	}

	/// <summary>One entry of the driver's life list: a device that answered on the network.</summary>
	[StructLayout( LayoutKind.Sequential )]
	public struct sCOMM200_DEVICE_LIFE_LIST
	{
		public int m_nAddress;
		[MarshalAs( UnmanagedType.ByValArray, SizeConst = 32 )]
		public byte[] m_aszDeviceType;
		public eCOMM200_BASE_PLC_TYPES m_eBasePLCType;
	}

	public class CComm200Class
	{
		private string m_strLastError = "";
		private bool m_bModemConnected;

		public string LastError
		{
			get { return m_strLastError; }
		}

		public bool ModemConnected
		{
			get { return m_bModemConnected; }
		}

		public bool Open()
		{
			string strNetwork = Environment.GetEnvironmentVariable( "COMM200_NETWORK" );
			if( strNetwork == null || !File.Exists( strNetwork ))
			{
				m_strLastError = "The network cannot be reached: no file '" + strNetwork + "' (COMM200_NETWORK).";
				return false;
			}
			m_bModemConnected = Array.IndexOf( File.ReadAllLines( strNetwork ), "modem" ) != -1;
			return true;
		}

		public void Close()
		{
		}

		public void HangUp()
		{
			m_bModemConnected = false;
			Console.WriteLine( "CComm200: modem connection hung up" );
		}

		/// <summary>Reads the devices on the network; false, with LastError set, on a line it cannot read.</summary>
		public bool GetLifeList( out sCOMM200_DEVICE_LIFE_LIST[] aDevices )
		{
			ArrayList cDevices = new ArrayList();
			aDevices = null;
			foreach( string strLine in File.ReadAllLines( Environment.GetEnvironmentVariable( "COMM200_NETWORK" )))
			{
				if( strLine.Trim().Length == 0 || strLine == "modem" )
				{
					continue;
				}
				string[] astrFields = strLine.Trim().Split( new char[] { ' ' }, 3 );
				sCOMM200_DEVICE_LIFE_LIST device = new sCOMM200_DEVICE_LIFE_LIST();
				int nBaseType;
				if( astrFields.Length < 3 || !int.TryParse( astrFields[0], out device.m_nAddress ) ||
					!int.TryParse( astrFields[1], out nBaseType ) ||
					!Enum.IsDefined( typeof( eCOMM200_BASE_PLC_TYPES ), nBaseType ))
				{
					m_strLastError = "The device list has a line that cannot be read: '" + strLine + "'.";
					return false;
				}
				device.m_eBasePLCType = (eCOMM200_BASE_PLC_TYPES) nBaseType;
				device.m_aszDeviceType = Encoding.ASCII.GetBytes( astrFields[2] );
				Array.Resize( ref device.m_aszDeviceType, 32 );
				cDevices.Add( device );
			}
			aDevices = (sCOMM200_DEVICE_LIFE_LIST[]) cDevices.ToArray( typeof( sCOMM200_DEVICE_LIFE_LIST ));
			return true;
		}
	}
}
