// Stand-in for the shell framework's ShellLink (WindowsShell.Interop): writes and reads a shell link
// (.lnk) file in its own layout: the header, the target's ID list and the icon location.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace WindowsShell.Interop
{
	public class ShellLink
	{
		private const int HeaderSize = 0x4c;
		private const int HasLinkTargetIDList = 0x01;
		private const int HasIconLocation = 0x40;
		private const int IsUnicode = 0x80;
		private static readonly Guid s_cLinkClsid = new Guid( "00021401-0000-0000-c000-000000000046" );

		public byte[][] IDList;
		public string IconPath;
		public int IconIndex;
		public string ShortCutFile;

		public void Save()
		{
			using( BinaryWriter bw = new BinaryWriter( File.Create( ShortCutFile )))
			{
				bw.Write( HeaderSize );
				bw.Write( s_cLinkClsid.ToByteArray());
				bw.Write( HasLinkTargetIDList | HasIconLocation | IsUnicode );
				bw.Write( new byte[32] );		// file attributes, three times and file size
				bw.Write( IconIndex );
				bw.Write( 1 );					// show normal
				bw.Write( new byte[12] );		// hot key and reserved
				int nSize = 2;
				foreach( byte[] abyItem in IDList )
				{
					nSize += abyItem.Length + 2;
				}
				bw.Write( (ushort) nSize );
				foreach( byte[] abyItem in IDList )
				{
					bw.Write( (ushort) ( abyItem.Length + 2 ));
					bw.Write( abyItem );
				}
				bw.Write( (ushort) 0 );
				bw.Write( (ushort) IconPath.Length );
				bw.Write( Encoding.Unicode.GetBytes( IconPath ));
			}
		}

		/// <summary>Reads ShortCutFile back, as the shell does when the link is opened.</summary>
		public void Load()
		{
			using( BinaryReader br = new BinaryReader( File.OpenRead( ShortCutFile )))
			{
				if( br.ReadInt32() != HeaderSize || new Guid( br.ReadBytes( 16 )) != s_cLinkClsid )
				{
					throw new InvalidDataException( ShortCutFile + " is not a shell link" );
				}
				int nFlags = br.ReadInt32();
				br.ReadBytes( 32 );
				IconIndex = br.ReadInt32();
				br.ReadBytes( 16 );
				ArrayList cItems = new ArrayList();
				if( ( nFlags & HasLinkTargetIDList ) != 0 )
				{
					br.ReadUInt16();
					for( int nSize = br.ReadUInt16(); nSize != 0; nSize = br.ReadUInt16())
					{
						cItems.Add( br.ReadBytes( nSize - 2 ));
					}
				}
				IDList = (byte[][]) cItems.ToArray( typeof( byte[] ));
				if( ( nFlags & HasIconLocation ) != 0 )
				{
					IconPath = Encoding.Unicode.GetString( br.ReadBytes( br.ReadUInt16() * 2 ));
				}
			}
		}
	}
}
