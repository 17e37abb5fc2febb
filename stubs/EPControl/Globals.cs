// Stand-in for the visual programming host's framework (namespace EPControl): the host's globals,
// UI texts, page serializer, data binding and list. Not the host itself.
using System;
using System.Data;
using System.Runtime.Serialization;

namespace EPControl
{
	/// <summary>
	/// Hands out the task or action that an event is given, by ID.
	/// </summary>
	public delegate clsTask fnLoadEventHandler(bool bAction, int id);

	public static class clsAppGlobals
	{
		public static bool RunMode;
		public static fnLoadEventHandler OnLoadEventHandler;
		public static clsUIText objUIText = new clsUIText();
		/// <summary>
		/// The host tells the user; here on standard error.
		/// </summary>
		public static void NotifyException(object sender, Exception e)
		{
			Console.Error.WriteLine(sender.GetType().Name + ": " + e.Message);
		}
	}

	public interface IUIText
	{
	}
	public interface IUIResource
	{
		IUIText[] GetUITexts();
	}
	/// <summary>
	/// A table of UI texts of one kind; the host translates them, this stand-in keeps the defaults.
	/// </summary>
	public class clsUIMessages : IUIText
	{
		private string[] texts;
		public clsUIMessages(ushort count, ushort catID, string typeName, ushort idBase, string title)
		{
			texts = new string[count];
		}
		public void SetDefault(ushort i, string text)
		{
			texts[i] = text;
		}
		public string GetDefault(ushort i)
		{
			return texts[i];
		}
	}
	public class clsUIText
	{
		public string GetText(clsUIMessages msgs, ushort i)
		{
			return msgs.GetDefault(i);
		}
	}
	/// <summary>
	/// The host's tables.
	/// </summary>
	public static class ep
	{
		public static clsUIMessages objCtrlTypes = new clsUIMessages(10, 0, "ep", 0, "Control types");
		static ep()
		{
			string[] names = { "Basic", "Text", "Buttons", "Lists", "Pictures", "Multimedia", "Data", "Internet", "System", "Office" };
			for (ushort i = 0; i < names.Length; i++)
			{
				objCtrlTypes.SetDefault(i, names[i]);
			}
		}
	}

	/// <summary>
	/// Saves and loads a performer's ID and each of its properties with the page.
	/// </summary>
	public class clsPerformerSerializer
	{
		private object performer;
		public clsPerformerSerializer(object p)
		{
			performer = p;
		}
		public void Save(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)performer;
			info.AddValue("ID", ((Iepid)performer).ID);
			for (int i = 0; i < props.Count; i++)
			{
				info.AddValue("P" + i, props[i].objProperty);
			}
		}
		public void Load(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)performer;
			((Iepid)performer).ID = info.GetInt32("ID");
			for (int i = 0; i < props.Count; i++)
			{
				clsProperty p = (clsProperty)info.GetValue("P" + i, typeof(clsProperty));
				props[i].objProperty.setProperty(p.getCoreValue());
			}
		}
	}

	public class BLOBRow
	{
	}
	public delegate void fnOnRowIndexChange(object sender, DataRow row, BLOBRow blobRow);
	/// <summary>
	/// Binds a performer to a field of a data table; moving Position calls back with the new row.
	/// </summary>
	[Serializable]
	public class DataBind
	{
		public DataTable Table;
		public string BoundField = "";
		private int nPosition = -1;
		[NonSerialized]
		private fnOnRowIndexChange onRowChange;
		public void SetOnRowChange(fnOnRowIndexChange f)
		{
			onRowChange = f;
		}
		public int Position
		{
			get { return nPosition; }
			set
			{
				nPosition = value;
				if (onRowChange != null)
				{
					onRowChange(this, Table.Rows[value], null);
				}
			}
		}
	}

	public class LinkedListItem
	{
		public object Value;
		public LinkedListItem Next;
	}
	public class LinkedList
	{
		private LinkedListItem first;
		private LinkedListItem last;
		public LinkedListItem First
		{
			get { return first; }
		}
		public void Add(object v)
		{
			LinkedListItem li = new LinkedListItem();
			li.Value = v;
			if (last == null)
			{
				first = li;
			}
			else
			{
				last.Next = li;
			}
			last = li;
		}
		public void RemoveFirst()
		{
			first = first.Next;
			if (first == null)
			{
				last = null;
			}
		}
	}
}
