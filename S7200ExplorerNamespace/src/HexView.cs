using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace S7200ExplorerNamespace
{
	/// <summary>
	/// A dialog that lists rows of bytes in hex, each after its label.
	/// </summary>
	public class HexView : Form
	{
		/// <summary>The first entry is the title; each further one a row: its label, then its bytes.</summary>
		public HexView( ref ArrayList cRows )
		{
			Text = (string) cRows[0];
			Width = 600;
			ListBox cList = new ListBox();
			cList.Dock = DockStyle.Fill;
			cList.HorizontalScrollbar = true;
			cList.Font = new Font( FontFamily.GenericMonospace, 9 );
			for( int i = 1; i < cRows.Count; ++i )
			{
				StringBuilder sb = new StringBuilder();
				foreach( object cEntry in (ArrayList) cRows[i] )
				{
					sb.Append( cEntry is byte ? " " + ((byte) cEntry).ToString( "X2" ) : cEntry + ":" );
				}
				cList.Items.Add( sb.ToString());
			}
			Controls.Add( cList );
		}
	}
}
