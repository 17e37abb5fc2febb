using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using EPControl;
using SyraVik;

/// <summary>
/// The host's part, and no more: Example PAGEFILE [NAME=VALUE ...]. With NAME=VALUE arguments, a
/// page with one Excel11 with those properties is made and saved first (design time). Then the
/// page is loaded and shown (run time), each event prints a line, and each line of standard input
/// runs a method (as getMethod names it, with its argument) or "get NAME" prints a property.
/// </summary>
public class Program : IPerformer
{
	static Excel11 x;

	[STAThread]
	static void Main(string[] args)
	{
		if (args.Length > 1)
		{
			clsAppGlobals.RunMode = false;
			Excel11 page = new Excel11();
			for (int i = 1; i < args.Length; i++)
			{
				string[] nv = args[i].Split(new char[] { '=' }, 2);
				int id = PropertyID(page, nv[0]);
				page.setProperty(id, null, ToValue(page, id, nv[1]));
			}
			using (Stream s = File.Create(args[0]))
			{
				new BinaryFormatter().Serialize(s, page);
			}
		}
		clsAppGlobals.RunMode = true;
		using (Stream s = File.OpenRead(args[0]))
		{
			x = (Excel11)new BinaryFormatter().Deserialize(s);
		}
		Form form = new Form();
		form.Text = "Excel11 example: " + args[0];
		form.Controls.Add(x);
		form.Show();
		Program printer = new Program();
		clsAppGlobals.OnLoadEventHandler = delegate(bool bAction, int id)
		{
			clsTask tsk = new clsTask();
			tsk.Actions.Add(Action(printer, id));
			return tsk;
		};
		for (int i = 0; i < x.getEventCount(); i++)
		{
			clsEventID ev = new clsEventID();
			ev.EventID = i < 5 ? i : i + 95;
			clsPerformerActions acts = new clsPerformerActions();
			acts.bIsTask = true;
			acts.ActionID = ev.EventID;
			x.DO(Action(x, 5, ev, acts), x, null);
		}
		x.OnDeserialize();
		form.ClientSize = new Size(x.Right + 10, x.Bottom + 10);
		x.OnDeserialize2();

		Queue lines = Queue.Synchronized(new Queue());
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				lines.Enqueue(line);
			}
			lines.Enqueue(null);
		});
		reader.IsBackground = true;
		reader.Start();
		while (true)
		{
			Pump(200);
			if (lines.Count == 0)
			{
				continue;
			}
			string cmd = (string)lines.Dequeue();
			if (cmd == null)
			{
				break;
			}
			Console.WriteLine("> " + cmd);
			Run(cmd.Trim());
		}
		x.OnClosing();
		Pump(1500);
	}

	static void Pump(int ms)
	{
		DateTime end = DateTime.Now.AddMilliseconds(ms);
		while (DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	static void Run(string cmd)
	{
		if (cmd.StartsWith("get "))
		{
			Console.WriteLine(x[PropertyID(x, cmd.Substring(4))].ToDispString());
			return;
		}
		for (int i = 0; i < x.getMethodCount(); i++)
		{
			clsMethod m = x.getMethod(i);
			if (cmd != m.MethodName && !cmd.StartsWith(m.MethodName + " "))
			{
				continue;
			}
			string arg = cmd.Substring(m.MethodName.Length).Trim();
			if (m is clsMethodSetProp)
			{
				string[] nv = arg.Split(new char[] { ' ' }, 2);
				clsPerformerProp pp = new clsPerformerProp();
				pp.PropertyID = PropertyID(x, nv[0]);
				x.DO(Action(x, i, pp, ToValue(x, pp.PropertyID, nv.Length > 1 ? nv[1] : "")), x, null);
			}
			else
			{
				x.DO(Action(x, i, arg), x, null);
			}
			return;
		}
		Console.Error.WriteLine("Unknown command: " + cmd);
	}

	static int PropertyID(Excel11 p, string name)
	{
		for (int i = 0; i < p.Count; i++)
		{
			if (p.GetPropertyName(i) == name)
			{
				return i;
			}
		}
		throw new ArgumentException("No property " + name);
	}

	/// <summary>
	/// The text as a value of the property's kind: a choice of its list, or its current type.
	/// </summary>
	static object ToValue(Excel11 p, int id, string text)
	{
		stPropertySelection[] choices = p[id].GetSelectionList();
		if (choices != null)
		{
			foreach (stPropertySelection c in choices)
			{
				if (c.sName == text)
				{
					return c.Value;
				}
			}
			return text;
		}
		object current = p.getProperty(id, null);
		if (current is Enum)
		{
			return Enum.Parse(current.GetType(), text);
		}
		return current == null ? text : Convert.ChangeType(text, current.GetType());
	}

	/// <summary>
	/// An action of a performer's method with the values of its parameters.
	/// </summary>
	public static clsAction Action(IPerformer p, int method, params object[] values)
	{
		clsAction a = new clsAction();
		a.Performer = p;
		a.nMethodID = method;
		a.methodParams = new clsProperty[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			a.methodParams[i] = values[i] is clsPerformerProp ? new clsPropPerformerProp() : new clsProperty();
			a.methodParams[i].setProperty(values[i]);
		}
		return a;
	}

	IEPUIDesigner IPerformer.GroupOwner { get; set; }
	int IPerformer.ParentID { get; set; }
	IEvent IPerformer.getEventByID(int eventID)
	{
		return null;
	}
	/// <summary>
	/// The task of every event: print the event's name and the Workbook property.
	/// </summary>
	void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
	{
		Console.WriteLine("event " + x.getEventNameByID(e.EventID) + ": Workbook=" + x.getProperty(Excel11.ID_EventBook, null));
	}
}
