using System;
using System.IO;
using Interop.CComm200;

namespace CommDeviceManagement
{
	/// <summary>
	/// A device's address: the network it was found on and its station address there; an empty
	/// address has none.
	/// </summary>
	public struct LogicalAddress
	{
		private bool m_bValid;
		private int m_nNetwork;
		private int m_nStation;

		public LogicalAddress( ref sCOMM200_DEVICE_LIFE_LIST cDevice, int nNetwork )
		{
			m_bValid = true;
			m_nNetwork = nNetwork;
			m_nStation = cDevice.m_nAddress;
		}

		/// <summary>The station address as text; null for an empty address.</summary>
		public string GetAddressString()
		{
			return m_bValid ? m_nStation.ToString() : null;
		}

		public void Persist( ref BinaryWriter bw )
		{
			bw.Write( m_bValid );
			bw.Write( m_nNetwork );
			bw.Write( m_nStation );
		}

		public void Restore( ref BinaryReader br )
		{
			m_bValid = br.ReadBoolean();
			m_nNetwork = br.ReadInt32();
			m_nStation = br.ReadInt32();
		}

		/// <summary>Orders an empty address first, then by network, then by station.</summary>
		private static int Compare( LogicalAddress cLeft, LogicalAddress cRight )
		{
			if( cLeft.m_bValid != cRight.m_bValid )
				return cLeft.m_bValid ? 1 : -1;
			if( cLeft.m_nNetwork != cRight.m_nNetwork )
				return cLeft.m_nNetwork.CompareTo( cRight.m_nNetwork );
			return cLeft.m_nStation.CompareTo( cRight.m_nStation );
		}

		public static bool operator ==( LogicalAddress cLeft, LogicalAddress cRight )
		{
			return Compare( cLeft, cRight ) == 0;
		}

		public static bool operator !=( LogicalAddress cLeft, LogicalAddress cRight )
		{
			return Compare( cLeft, cRight ) != 0;
		}

		public static bool operator <( LogicalAddress cLeft, LogicalAddress cRight )
		{
			return Compare( cLeft, cRight ) < 0;
		}

		public static bool operator >( LogicalAddress cLeft, LogicalAddress cRight )
		{
			return Compare( cLeft, cRight ) > 0;
		}

		public override bool Equals( object obj )
		{
			return obj is LogicalAddress && this == (LogicalAddress) obj;
		}

		public override int GetHashCode()
		{
			return m_bValid ? m_nNetwork * 256 + m_nStation : -1;
		}
	}
}
