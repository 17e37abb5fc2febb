// Stand-in for the visual programming host's framework (namespace EPControl): the property
// model that performers expose to the host's property grid and page files. Not the host itself.
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>
	/// The value store of one property. Saved with the page, so its value must be serializable.
	/// </summary>
	[Serializable]
	public class clsProperty : ISerializable
	{
		protected object oValue;
		public clsProperty()
		{
		}
		protected clsProperty(SerializationInfo info, StreamingContext context)
		{
			oValue = info.GetValue("v", typeof(object));
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("v", oValue);
		}
		/// <summary>
		/// Returns whether the value was taken.
		/// </summary>
		public virtual bool setProperty(object v)
		{
			oValue = v;
			return true;
		}
		public virtual bool setProperty(object key, object v)
		{
			return setProperty(v);
		}
		public virtual object getCoreValue()
		{
			return oValue;
		}
		public virtual object getCoreValue(object key)
		{
			return getCoreValue();
		}
		public virtual object getValue()
		{
			return oValue;
		}
		public virtual bool IsMultipleValued()
		{
			return false;
		}
		public virtual string ToDispString()
		{
			return ToString(oValue);
		}
		public object Clone2()
		{
			return MemberwiseClone();
		}
		public static string ToString(object v)
		{
			return v == null ? "" : v.ToString();
		}
		public static bool ToBool(object v)
		{
			return v != null && Convert.ToBoolean(v);
		}
		public static int ToInt(object v)
		{
			return v == null ? 0 : Convert.ToInt32(v);
		}
		/// <summary>
		/// Makes the performer the owner of each of its property descriptions.
		/// </summary>
		public static void AssignOwner(IProperties owner)
		{
			for (int i = 0; i < owner.Count; i++)
			{
				owner[i].SetOwner(owner);
			}
		}
	}
	/// <summary>
	/// Describes a property to the host; objProperty holds its value.
	/// </summary>
	public class clsPropertyDesc
	{
		public clsProperty objProperty;
		public int nAttributes;
		public bool bReadOnly;
		public bool bRuntimeReadOnly;
		protected object owner;
		public clsPropertyDesc()
		{
			clsInit();
		}
		public clsPropertyDesc(int idx, bool common, object sample)
		{
			clsInit();
			objProperty.setProperty(sample);
		}
		protected virtual void clsInit()
		{
			objProperty = new clsProperty();
		}
		public void SetOwner(object o)
		{
			owner = o;
		}
		/// <summary>
		/// Index of the current value in GetSelectionList, -1 for none.
		/// </summary>
		public virtual int SelectIndex()
		{
			return -1;
		}
		public virtual stPropertySelection[] GetSelectionList()
		{
			return null;
		}
		public virtual bool allowInPlaceEditing()
		{
			return true;
		}
		public virtual string ToDispString()
		{
			return objProperty.ToDispString();
		}
		public object Clone2()
		{
			clsPropertyDesc d = (clsPropertyDesc)MemberwiseClone();
			d.objProperty = (clsProperty)objProperty.Clone2();
			return d;
		}
	}
	public struct stPropertySelection
	{
		public string sName;
		public object Value;
	}

	public class clsPropBoolDesc : clsPropertyDesc
	{
		public clsPropBoolDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class clsPropCursorDesc : clsPropertyDesc
	{
		public clsPropCursorDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class clsPropFileDesc : clsPropertyDesc
	{
		public bool bForSave;
		public string sFilter;
		public string sTitle;
		public clsPropFileDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class clsPropEventDesc : clsPropertyDesc
	{
		public bool bWritableEvent;
		public clsPropEventDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class clsPropActionsDesc : clsPropertyDesc
	{
		public clsPropActionsDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class PropDataBindDesc : clsPropertyDesc
	{
		public PropDataBindDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	public class PropDockStyleDesc : clsPropertyDesc
	{
		public PropDockStyleDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
	}
	/// <summary>
	/// Chooses a property of a performer (parameter of the "Set property" action).
	/// </summary>
	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		public bool bRestrictToOwner;
		public bool bAllowInPlaceEdit;
		protected override void clsInit()
		{
			objProperty = new clsPropPerformerProp();
		}
	}
	[Serializable]
	public class clsPropPerformerProp : clsProperty
	{
		public clsPropPerformerProp()
		{
		}
		protected clsPropPerformerProp(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// A cursor by name, so that it can be saved with the page.
	/// </summary>
	[Serializable]
	public class EPCursor
	{
		public string Name = "Default";
		public Cursor cur
		{
			get { return (Cursor)typeof(Cursors).GetProperty(Name).GetValue(null, null); }
		}
	}
	public static class clsPropCursor
	{
		public static EPCursor ToEPCursor(object v)
		{
			EPCursor c = v as EPCursor;
			return c == null ? new EPCursor() : c;
		}
	}
	public static class PropDockStyle
	{
		public static DockStyle ToDockStyle(object v)
		{
			return v is DockStyle ? (DockStyle)v : DockStyle.None;
		}
	}
	public static class PropDataBind
	{
		public static DataBind ToDataBind(object v)
		{
			return v as DataBind;
		}
	}
	public static class clsPropFile
	{
		/// <summary>
		/// The full path of a file named relative to the current folder.
		/// </summary>
		public static string GetFilePath(string s)
		{
			return s.Length == 0 ? s : Path.GetFullPath(s);
		}
	}
}
