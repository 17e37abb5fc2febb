using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using EPControl;
using Microsoft.Office.Interop.Excel;
using SyraVik;

/// <summary>
/// The host's part in the tests: a loaded, shown page with one Excel11, each of whose events runs
/// a task (assigned through AssignActions) that records the event's name and Workbook.
/// </summary>
class Page : IPerformer, IDisposable
{
	[DllImport("libuser32.so")]
	public static extern IntPtr GetParent(IntPtr hWnd);
	public static readonly int[] EventIDs = { 0, 1, 2, 3, 4, 100, 101, 102, 103, 104, 105, 106, 107 };
	public readonly Form Form = new Form();
	public readonly Excel11 X;
	public readonly List<string> Events = new List<string>();
	public readonly Dictionary<int, clsTask> Tasks = new Dictionary<int, clsTask>();

	public Page() : this(new Excel11())
	{
	}
	public Page(Excel11 x)
	{
		clsAppGlobals.RunMode = true;
		X = x;
		Form.Controls.Add(X);
		Form.Show();
		X.OnDeserialize();
		X.OnDeserialize2();
		clsAppGlobals.OnLoadEventHandler = delegate(bool bAction, int id) { return Tasks[id]; };
		foreach (int id in EventIDs)
		{
			Tasks[id] = new clsTask();
			Tasks[id].Actions.Add(Program.Action(this, id));
			clsPerformerActions acts = new clsPerformerActions();
			acts.bIsTask = true;
			acts.ActionID = id;
			clsEventID ev = new clsEventID();
			ev.EventID = id;
			Do(5, ev, acts);
		}
	}
	/// <summary>
	/// Runs one of Excel11's methods as an action.
	/// </summary>
	public void Do(int method, params object[] values)
	{
		X.DO(Program.Action(X, method, values), X, null);
	}
	public static clsPerformerProp Prop(int id)
	{
		clsPerformerProp pp = new clsPerformerProp();
		pp.PropertyID = id;
		return pp;
	}
	public ApplicationClass App
	{
		get { return (ApplicationClass)typeof(Excel11).GetField("ExcelApp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(X); }
	}
	/// <summary>
	/// Pumps the message loop for ms milliseconds, or until the condition holds.
	/// </summary>
	public static bool Pump(int ms, Func<bool> until)
	{
		DateTime end = DateTime.Now.AddMilliseconds(ms);
		while (DateTime.Now < end)
		{
			Application.DoEvents();
			if (until != null && until())
			{
				return true;
			}
			Thread.Sleep(10);
		}
		return until == null || until();
	}
	public bool PumpUntil(string evt)
	{
		return Pump(3000, delegate { return Events.Contains(evt); });
	}
	/// <summary>
	/// What run writes to standard error, or else to standard output.
	/// </summary>
	public static string Output(bool error, System.Action run)
	{
		StringWriter w = new StringWriter();
		TextWriter old = error ? Console.Error : Console.Out;
		if (error) Console.SetError(w); else Console.SetOut(w);
		try
		{
			run();
		}
		finally
		{
			if (error) Console.SetError(old); else Console.SetOut(old);
		}
		return w.ToString();
	}
	/// <summary>
	/// A workbook file in a new folder.
	/// </summary>
	public static string Book(string name)
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, name);
		File.WriteAllText(path, "workbook " + name);
		return path;
	}
	public void Dispose()
	{
		X.OnClosing();
		Pump(1200, null);
		Form.Dispose();
	}

	IEPUIDesigner IPerformer.GroupOwner { get; set; }
	int IPerformer.ParentID { get; set; }
	IEvent IPerformer.getEventByID(int eventID)
	{
		return null;
	}
	void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
	{
		Events.Add(X.getEventNameByID(e.EventID) + " " + X.getProperty(Excel11.ID_EventBook, null));
	}
}
