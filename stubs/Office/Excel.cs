// Stand-in for Microsoft Excel's automation objects (Microsoft.Office.Interop.Excel) and Office's
// MsoAutomationSecurity (Microsoft.Office.Core). A plain stand-in, not Excel: workbooks are real
// files kept as bytes (no cells, no formulas), Excel's window is one of the user32 stand-in's, and
// the printer is standard output. What a person does in Excel is reachable through the same
// objects: Workbooks.Add (a new workbook), Workbook.Close, Quit, and user32's SetWindowPos.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
	public enum MsoAutomationSecurity
	{
		msoAutomationSecurityLow = 1,
		msoAutomationSecurityByUI = 2,
		msoAutomationSecurityForceDisable = 3
	}
}

namespace Microsoft.Office.Interop.Excel
{
	public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
	public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
	public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
	public delegate void AppEvents_NewWorkbookEventHandler(Workbook Wb);
	public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);

	public enum XlSaveAsAccessMode
	{
		xlNoChange = 1
	}
	public class Window
	{
	}

	public class ApplicationClass
	{
		[DllImport("libuser32.so")]
		private static extern IntPtr CreateWindow(int x, int y, int cx, int cy);
		[DllImport("libuser32.so")]
		private static extern bool DestroyWindow(IntPtr hWnd);
		[DllImport("libuser32.so")]
		private static extern bool ShowWindow(IntPtr hWnd, int show);
		[DllImport("libuser32.so")]
		private static extern bool IsWindowVisible(IntPtr hWnd);

		private IntPtr hwnd = CreateWindow(0, 0, 800, 600);
		private Workbooks books;
		internal Workbook active;
		public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
		public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
		public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
		public event AppEvents_NewWorkbookEventHandler AppEvents_Event_NewWorkbook;
		public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;

		public ApplicationClass()
		{
			books = new Workbooks(this);
			DisplayRecentFiles = EnableSound = ShowToolTips = true;
			AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityByUI;
			DefaultFilePath = Directory.GetCurrentDirectory();
		}
		public bool DisplayRecentFiles { get; set; }
		public bool EnableSound { get; set; }
		public bool ShowToolTips { get; set; }
		public MsoAutomationSecurity AutomationSecurity { get; set; }
		/// <summary>
		/// The folder that workbooks saved under a relative name go to.
		/// </summary>
		public string DefaultFilePath { get; set; }
		public Workbooks Workbooks
		{
			get { return books; }
		}
		public Workbook ActiveWorkbook
		{
			get { return active; }
		}
		public int Hwnd
		{
			get { return (int)hwnd; }
		}
		public bool Visible
		{
			get { return IsWindowVisible(hwnd); }
			set { ShowWindow(hwnd, value ? 1 : 0); }
		}
		/// <summary>
		/// Closes each workbook (each may cancel, which stops the quit), then the window.
		/// </summary>
		public void Quit()
		{
			while (books.Count > 0)
			{
				if (!books[1].close())
				{
					return;
				}
			}
			DestroyWindow(hwnd);
		}

		internal void opened(Workbook wb, bool isNew)
		{
			if (isNew && AppEvents_Event_NewWorkbook != null)
			{
				AppEvents_Event_NewWorkbook(wb);
			}
			if (!isNew && WorkbookOpen != null)
			{
				WorkbookOpen(wb);
			}
			activate(wb);
		}
		internal void activate(Workbook wb)
		{
			if (wb != active)
			{
				active = wb;
				if (wb != null && WorkbookActivate != null)
				{
					WorkbookActivate(wb);
				}
			}
		}
		internal bool beforeSave(Workbook wb)
		{
			bool cancel = false;
			if (WorkbookBeforeSave != null)
			{
				WorkbookBeforeSave(wb, false, ref cancel);
			}
			return !cancel;
		}
		internal bool beforeClose(Workbook wb)
		{
			bool cancel = false;
			if (WorkbookBeforeClose != null)
			{
				WorkbookBeforeClose(wb, ref cancel);
			}
			return !cancel;
		}
	}

	public class Workbooks
	{
		private ApplicationClass app;
		private ArrayList list = new ArrayList();
		private int nNew = 0;
		internal Workbooks(ApplicationClass a)
		{
			app = a;
		}
		public int Count
		{
			get { return list.Count; }
		}
		/// <summary>
		/// 1-based, as in Excel.
		/// </summary>
		public Workbook this[int index]
		{
			get { return (Workbook)list[index - 1]; }
		}
		/// <summary>
		/// Reads an existing file; it becomes the active workbook.
		/// </summary>
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
		{
			string path = Path.GetFullPath(Filename);
			return add(new Workbook(app, path, File.ReadAllBytes(path)), false);
		}
		/// <summary>
		/// A new, empty workbook named BookN, as a person makes one in Excel.
		/// </summary>
		public Workbook Add()
		{
			nNew++;
			return add(new Workbook(app, "Book" + nNew, new byte[0]), true);
		}
		private Workbook add(Workbook wb, bool isNew)
		{
			list.Add(wb);
			app.opened(wb, isNew);
			return wb;
		}
		internal void remove(Workbook wb)
		{
			list.Remove(wb);
			if (app.active == wb)
			{
				app.active = null;
				app.activate(list.Count > 0 ? (Workbook)list[list.Count - 1] : null);
			}
		}
	}

	public interface _Workbook
	{
		string FullName { get; }
		void Activate();
		void Save();
		void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
		void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter, object PrintToFile, object Collate, object PrToFileName);
	}
	/// <summary>
	/// A workbook: the bytes of its file.
	/// </summary>
	public class Workbook : _Workbook
	{
		private ApplicationClass app;
		private string sFullName;
		private byte[] data;
		internal Workbook(ApplicationClass a, string fullName, byte[] content)
		{
			app = a;
			sFullName = fullName;
			data = content;
		}
		public string FullName
		{
			get { return sFullName; }
		}
		public void Activate()
		{
			app.activate(this);
		}
		public void Save()
		{
			write(sFullName);
		}
		/// <summary>
		/// A relative name is taken in the application's DefaultFilePath.
		/// </summary>
		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
		{
			write((string)Filename);
		}
		private void write(string name)
		{
			if (app.beforeSave(this))
			{
				sFullName = Path.GetFullPath(Path.Combine(app.DefaultFilePath, name));
				File.WriteAllBytes(sFullName, data);
			}
		}
		/// <summary>
		/// The printer stand-in says on standard output what it printed.
		/// </summary>
		public void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter, object PrintToFile, object Collate, object PrToFileName)
		{
			Console.WriteLine("Printer: printed " + sFullName + " (" + data.Length + " bytes)");
		}
		/// <summary>
		/// Closes the workbook as a person does in Excel, unless WorkbookBeforeClose cancels.
		/// </summary>
		public void Close()
		{
			close();
		}
		internal bool close()
		{
			if (!app.beforeClose(this))
			{
				return false;
			}
			app.Workbooks.remove(this);
			return true;
		}
	}
}
