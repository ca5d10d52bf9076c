// Stand-in for the third-party .NET shell namespace framework (WindowsShell.Nspace): the members that
// the namespace extension uses, and what the shell example needs to play the shell's part.
using System;
using System.Drawing;

namespace WindowsShell.Nspace
{
	public enum NameOptions
	{
		Normal = 0,
		InFolder = 1
	}

	[Flags]
	public enum FolderAttributes
	{
		CanDelete = 0x20,
		Removable = 0x02000000,
		Folder = 0x20000000
	}

	public enum ShellChangeEvents
	{
		RmDir = 0x10,
		UpdateDir = 0x1000
	}

	/// <summary>A column of the shell's details view.</summary>
	public abstract class Column
	{
	}

	/// <summary>An item of the namespace, as the shell sees it.</summary>
	public interface IFolderObject
	{
		string GetDisplayName( NameOptions opts );
		ShellMenuItem[] MenuItems { get; }
		object GetColumnValue( Column column );
		int CompareTo( Column column, IFolderObject obj );
		ShellIcon GetIcon( bool open );
	}

	public class ShellIcon
	{
		public Icon Icon;

		public static ShellIcon CreateFromIcon( Icon icon, bool bOpen, bool bShared )
		{
			ShellIcon shellIcon = new ShellIcon();
			shellIcon.Icon = icon;
			return shellIcon;
		}
	}

	/// <summary>A context menu entry; a separator has no text.</summary>
	public class ShellMenuItem
	{
		public readonly string Text;
		private EventHandler m_cHandler;

		public ShellMenuItem( string strText, string strHelpText, EventHandler cHandler )
		{
			Text = strText;
			m_cHandler = cHandler;
		}

		public static ShellMenuItem CreateSeparator()
		{
			return new ShellMenuItem( null, null, null );
		}

		/// <summary>What the shell does when the user picks the entry.</summary>
		public virtual void Invoke()
		{
			if( m_cHandler != null )
			{
				m_cHandler( this, EventArgs.Empty );
			}
		}
	}

	/// <summary>A menu entry that makes the shell navigate to the item with a verb.</summary>
	public class ExploreMenuItem : ShellMenuItem
	{
		public const string ExploreVerb = "explore";
		public const string OpenVerb = "open";
		private string m_strVerb;
		private IFolderObject m_cFolder;

		public ExploreMenuItem( string strText, string strHelpText, string strVerb, IFolderObject cFolder ) : base( strText, strHelpText, null )
		{
			m_strVerb = strVerb;
			m_cFolder = cFolder;
		}

		public override void Invoke()
		{
			Console.WriteLine( "shell: " + m_strVerb + " " + m_cFolder.GetDisplayName( NameOptions.Normal ));
		}
	}

	/// <summary>The framework's base for a namespace item: its ID list, persisted state and shell notices.</summary>
	public abstract class DefaultFolderObject : IFolderObject
	{
		protected bool m_bFromShortcut;
		protected byte[][] m_byaPathData;
		protected byte[][] m_byaParentPathData;
		protected int m_nIconIndex;
		protected string m_strIconFile;
		protected string m_strParentName = "";

		/// <summary>The parent's ID list segments, then this item's: the from-shortcut flag, then Persist().</summary>
		public byte[][] PathData
		{
			get
			{
				if( m_byaPathData == null )
				{
					int nParents = m_byaParentPathData == null ? 0 : m_byaParentPathData.Length;
					byte[] abyItem = Persist();
					byte[] abySegment = new byte[abyItem.Length + 1];
					abySegment[0] = (byte) ( m_bFromShortcut ? 1 : 0 );
					abyItem.CopyTo( abySegment, 1 );
					m_byaPathData = new byte[nParents + 1][];
					if( nParents > 0 )
					{
						Array.Copy( m_byaParentPathData, m_byaPathData, nParents );
					}
					m_byaPathData[nParents] = abySegment;
				}
				return m_byaPathData;
			}
		}

		/// <summary>How the shell re-creates an item from the last segment of its ID list.</summary>
		public IFolderObject RestoreFromSegment( byte[] abySegment )
		{
			m_byaPathData = null;
			m_bFromShortcut = abySegment[0] != 0;
			byte[] abyItem = new byte[abySegment.Length - 1];
			Array.Copy( abySegment, 1, abyItem, 0, abyItem.Length );
			return Restore( abyItem );
		}

		/// <summary>The shell's change notice for this item.</summary>
		protected void NotifyChange( ShellChangeEvents eEvent )
		{
			Console.WriteLine( "shell: " + eEvent + " " + GetFullName());
		}

		protected ExploreMenuItem CreateExploreMenuItem( string strText, string strHelpText, string strVerb )
		{
			return new ExploreMenuItem( strText, strHelpText, strVerb, this );
		}

		public abstract ShellMenuItem[] MenuItems { get; }
		public abstract FolderAttributes Attributes { get; }
		public abstract void NotifyUpdate();
		public abstract void NotifyRemove();
		public abstract bool IsValid();
		protected abstract ExploreMenuItem CreateExploreMenuItem();
		protected abstract ExploreMenuItem CreateOpenMenuItem();
		public abstract object GetColumnValue( Column column );
		public abstract string GetDisplayName( NameOptions opts );
		public abstract ShellChangeEvents CheckChangeEvent();
		public abstract ShellIcon GetIcon( bool open );
		public abstract byte[] Persist();
		public abstract string GetFullName();
		public abstract IFolderObject Restore( byte[] data );
		public abstract int CompareTo( Column column, IFolderObject obj );
		public abstract string GetHelpTopic();
		public abstract string GetHelpFile();
	}
}
