// Stand-in for the visual programming host's framework (namespace EPControl): the performer
// interfaces, events, actions, tasks and methods that the plug-in uses. Not the host itself.
using System;
using System.Collections;
using System.Windows.Forms;

namespace EPControl
{
	public interface IEPUIDesigner
	{
	}
	public interface Iepid
	{
		int ID { get; set; }
	}
	public interface IPerformer
	{
		IEPUIDesigner GroupOwner { get; set; }
		int ParentID { get; set; }
		IEvent getEventByID(int eventID);
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
	}
	public interface IProperties
	{
		clsPropertyDesc this[int index] { get; }
		int Count { get; }
		bool Changed { get; set; }
		void OnPropertyChange(int index, object rawData, ref bool bReload);
	}
	public interface IDeserialize2
	{
		void OnDeserializeFirst0();
		void OnDeserialize2();
		void ResetDeserialize();
	}
	public interface IEvent
	{
		clsEPEvent getBaseEvent();
	}
	public interface IEvent2
	{
		object Owner { get; set; }
	}

	public class EPSTDEventArgs : EventArgs
	{
		public int EventID;
		public EPSTDEventArgs(int id)
		{
			EventID = id;
		}
	}
	/// <summary>
	/// An event of a performer: runs the task the host assigned to it.
	/// </summary>
	public class clsEPEvent : IEvent, IEvent2
	{
		private int nEventID;
		private clsTask task;
		private object owner;
		public clsEPEvent(int id)
		{
			nEventID = id;
		}
		public object Owner
		{
			get { return owner; }
			set { owner = value; }
		}
		public clsEPEvent getBaseEvent()
		{
			return this;
		}
		public void setTask(clsTask tsk)
		{
			task = tsk;
		}
		public void epHandler(object sender, EventArgs e)
		{
			if (task != null)
			{
				clsTask.OnExecuteTask(task, sender, new EPSTDEventArgs(nEventID), nEventID, null);
			}
		}
	}
	public class clsEPMouseEvent : clsEPEvent
	{
		public clsEPMouseEvent(int id) : base(id)
		{
		}
		public void epMouseHandler(object sender, MouseEventArgs e)
		{
			epHandler(sender, e);
		}
	}
	public class clsEPKeyEvent : clsEPEvent
	{
		public clsEPKeyEvent(int id) : base(id)
		{
		}
		public void epKeyHandler(object sender, KeyEventArgs e)
		{
			epHandler(sender, e);
		}
	}

	/// <summary>
	/// One action: a method of a performer with its parameters.
	/// </summary>
	public class clsAction
	{
		public IPerformer Performer;
		public int nMethodID;
		public clsProperty[] methodParams;
	}
	/// <summary>
	/// A list of actions, run in order when an event fires.
	/// </summary>
	public class clsTask
	{
		public ArrayList Actions = new ArrayList();
		public static void OnExecuteTask(clsTask tsk, object sender, EPSTDEventArgs e, int eventID, object data)
		{
			foreach (clsAction act in tsk.Actions)
			{
				act.Performer.DO(act, sender, e);
			}
		}
	}
	/// <summary>
	/// What an event is given to run: one action, or a task, by ID.
	/// </summary>
	public class clsPerformerActions
	{
		public bool bIsTask;
		public int ActionID;
	}
	public class clsPerformer
	{
		public int ControlID;
		public int PageID;
	}
	public class clsEventID
	{
		public int EventID;
		public clsPerformer EventOwner;
	}
	public class clsPerformerProp
	{
		public int PropertyID;
		public object AdditionalID;
	}

	/// <summary>
	/// A method (action kind) that a performer offers, with its parameter types.
	/// </summary>
	public class clsMethod
	{
		public IPerformer owner;
		private string sName;
		private string sDesc;
		private string[] paramNames;
		private string[] paramDescs;
		private clsPropertyDesc[] paramTypes;
		public clsMethod(string name, string desc, int id, int paramCount)
		{
			sName = name;
			sDesc = desc;
			paramNames = new string[paramCount];
			paramDescs = new string[paramCount];
			paramTypes = new clsPropertyDesc[paramCount];
		}
		public int ParamCount
		{
			get { return paramTypes.Length; }
		}
		public string MethodName
		{
			get { return sName; }
		}
		public string MethodDesc
		{
			get { return sDesc; }
		}
		public void SetDescription(string name, string desc)
		{
			sName = name;
			sDesc = desc;
		}
		public void setParamDesc(int i, string name, string desc)
		{
			paramNames[i] = name;
			paramDescs[i] = desc;
		}
		public void setParameterType(int i, clsPropertyDesc type)
		{
			paramTypes[i] = type;
		}
		public clsPropertyDesc getParameterType(int i)
		{
			return paramTypes[i];
		}
	}
	public class clsMethodSetProp : clsMethod
	{
		public clsMethodSetProp(string name, string desc, int id, int paramCount) : base(name, desc, id, paramCount)
		{
		}
	}
}
