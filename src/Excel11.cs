/*
 * Embeds a running Excel application window inside a Windows Forms user control and exposes it to
 * a host framework as a performer with numbered properties, events and methods. Excel is started
 * through COM interop, and its top-level window is reparented into the control with SetParent and
 * offset so its frame is hidden. timer1 re-shows the control once after embedding, and timer2 then
 * polls every two seconds for Excel's window being destroyed, hidden or resized. Excel's workbook
 * events become framework events: BeforeSave and BeforeClose run synchronously and read the Cancel
 * property back, while open, new and after-close events are deferred to worker threads that
 * marshal back through the form's BeginInvoke. Property changes flow through setProperty into
 * OnPropertyChange, which applies them to the control or to Excel, and the fields ExcelApp,
 * excelHandle, bClosing, bFireClosed and lstClosedFiles coordinate the close sequence.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.IO;

using EPControl;

namespace SyraVik
{
	/// <summary>
	/// Hosts Excel inside a user control.
	/// </summary>
	[Serializable()]
	public partial class Excel11 : UserControl, IPerformer, Iepid, IProperties, ISerializable,IUIResource,IDeserialize2
	{
		/// <summary>
		/// Field layout matches the Win32 RECT that GetWindowRect fills in; timer2_Tick reads it to
		/// get the outer size of Excel's window in screen pixels.
		/// </summary>
		public struct RECT 
		{
			public int left; 
			public int top; 
			public int right; 
			public int bottom;
		}
		/// <summary>
		/// Prefix that OnDeserialize combines with ParentID and ID to build winID for each
		/// instance.
		/// </summary>
		private const string WinID = "_LimnorExcel_";
		/// <summary>
		/// Window message number posted to Excel's window by closeExcel when Quit throws or when
		/// there is no application object to call.
		/// </summary>
		private const int WM_CLOSE = 16;
		private string winID = WinID;
		/// <summary>
		/// Re-entry guard shared by Excel11_Resize and timer2_Tick, so resizing the control from
		/// Excel's size does not push the size back to Excel while it is being read.
		/// </summary>
		protected bool bResizing = false;
		/// <summary>
		/// closeExcel sets this at its start. While it is true, the Excel event handlers raise no
		/// BeforeSave, OpenBook, NewBook or BookActivate events, BeforeClose only queues the closed
		/// file, and timer2 stops tracking size.
		/// </summary>
		protected bool bClosing = false;
		LinkedList lstClosedFiles = null;//a list of file of job: just after close file, the event handler for file firing events may not be completed, so, we need to use a thread to fire event later.
		/// <summary>
		/// Set by OnDeserialize after every property has been applied; until then a change to File
		/// does not open a workbook.
		/// </summary>
		protected bool bLoaded = false;
		#region dll functions
		/// <summary>
		/// Win32 imports used to reparent, place, inspect and close Excel's top-level window, plus
		/// shell and kernel helpers.
		/// </summary>
		[DllImport("user32.Dll")]
		public static extern bool IsWindow(IntPtr hWnd);
		[DllImport("user32.Dll")]
 		public static extern bool IsWindowVisible(IntPtr hWnd);
		[DllImport("user32.Dll")]
		public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
		[DllImport("user32.Dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.Dll")]
		public static extern int EnumWindows(IECallBack x, int y);
		[DllImport("user32.Dll")]
		public static extern bool EnumChildWindows(IntPtr hWndParent, IECallBack lpEnumFunc, int lParam);
		[DllImport("User32.Dll")]
		public static extern void GetWindowText(int h, System.Text.StringBuilder s, int nMaxCount);
		[DllImport("User32.Dll")]
		public static extern void GetClassName(int h, System.Text.StringBuilder s, int nMaxCount);
		[DllImport("User32.Dll")]
		public static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		[DllImport("User32.Dll")]
		public static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
		[DllImport("User32.Dll")]
		public static extern int SetWindowPos(IntPtr hwnd,    IntPtr   hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

		/// <summary>
		/// setExcelSize combines most of these flags so that the move is asynchronous and does not
		/// activate, reorder or redraw Excel's window.
		/// </summary>
		public const int SWP_NOZORDER  = 0X4; 
		public const int SWP_SHOWWINDOW =  0x0040;
		public const int HWND_TOP     =   0; 
		public const int HWND_BOTTOM   =  1;
		public const int SWP_ASYNCWINDOWPOS = 0x4000;
		public const int SWP_HIDEWINDOW=0x0080;
		public const int SWP_NOACTIVATE=0x0010;
		public const int SWP_NOMOVE=0x0002;
		public const int SWP_NOSENDCHANGING=0x0400;
		public const int SWP_NOREDRAW=0x0008;
		public const int SWP_NOOWNERZORDER=0x0200;
		public const int SWP_NOCOPYBITS=0x0100;
		public const int SWP_DEFERERASE=0x2000;

		[DllImport("kernel32.Dll")]
		public static extern int GetTempPath(int nBufferLength, System.Text.StringBuilder lpBuffer);
		[DllImport("User32.Dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		// Specifies folders with the special attribute for windows.
		private const int CSIDL_PERSONAL=0x0005;  //My Documents

		// Specifies what folder path is returned.
		private const int SHGFP_TYPE_CURRENT=0x00; //Current path.
		private const int SHGFP_TYPE_DEFAULT=0x01; //Default path.
		/// <summary>
		/// Called by GetSpecialFolder, which passes a CSIDL folder id and SHGFP_TYPE_CURRENT.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, uint dwFlags, 
			System.Text.StringBuilder pszPath);
		#endregion

		/// <summary>
		/// One-shot timer: setExcelParent enables it after hiding the control, and its first tick
		/// shows the control again and starts timer2. Its interval is left at the Forms default.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Worker started by closeWorkBook; it waits and then marshals _afterClose onto the UI
		/// thread.
		/// </summary>
		private System.Threading.Thread thClose;
		/// <summary>
		/// Worker started for each WorkbookOpen or NewWorkbook event; it runs thFunLoadBook.
		/// </summary>
		private System.Threading.Thread th;

		/// <summary>
		/// Disposes the designer container, which owns both timers. Excel itself is shut down
		/// through OnClosing, not here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Polling timer whose 2000 ms interval is set in InitializeComponent; it runs only while
		/// Excel is embedded.
		/// </summary>
		private System.Windows.Forms.Timer timer2;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.timer2.Interval = 2000;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Name = "Excel11";
			this.Resize += new System.EventHandler(this.Excel11_Resize);
		}
		#endregion
		/// <summary>
		/// Returns whatever SHGetFolderPath wrote into a 200-character buffer for the given CSIDL
		/// folder, asking for the folder's current path.
		/// </summary>
		private string GetSpecialFolder(int folder)
		{
			System.Text.StringBuilder strPath= new System.Text.StringBuilder(200);
			SHGetFolderPath(System.IntPtr.Zero, folder, System.IntPtr.Zero, SHGFP_TYPE_CURRENT,strPath);
			return strPath.ToString();
		}
		#region Functions
		/// <summary>
		/// checkHandle runs first so that a closed Excel window gives 0 instead of a COM call on an
		/// application that has gone away.
		/// </summary>
		private int DocCount
		{
			get
			{
				checkHandle();
				if (ExcelApp != null)
				{
					return ExcelApp.Workbooks.Count;
				}
				else
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// Saves the active workbook under sFile, passing Missing.Value for every option it doesn't
		/// set. CreateBackup is false and the access mode is left unchanged. Nothing happens when
		/// Excel isn't running or has no active workbook, and errors are reported through
		/// NotifyException instead of being thrown.
		/// </summary>
		private void saveAs(string sFile)
		{
			checkHandle();
			try
			{
				if (ExcelApp != null)
				{
					if (ExcelApp.ActiveWorkbook != null)
					{
						object oOptional = System.Reflection.Missing.Value;
						ExcelApp.ActiveWorkbook.SaveAs(sFile, oOptional, oOptional, oOptional, oOptional, false, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, oOptional, oOptional, oOptional, oOptional, oOptional);
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// <summary>
		/// Saving through Excel raises WorkbookBeforeSave, so unless closeExcel has started, the
		/// BeforeSave event runs and may cancel this save through the Cancel property.
		/// </summary>
		private void saveFile()
		{
			checkHandle();
			try
			{
				if (ExcelApp != null)
				{
					if (ExcelApp.ActiveWorkbook != null)
					{
						ExcelApp.ActiveWorkbook.Save();
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// <summary>
		/// Prints every sheet of the active workbook with Excel's default print settings, since all
		/// PrintOut arguments are Missing.Value.
		/// </summary>
		private void printFile()
		{
			checkHandle();
			try
			{
				if (ExcelApp != null)
				{
					if (ExcelApp.ActiveWorkbook != null)
					{
						object oOptional = System.Reflection.Missing.Value;
						ExcelApp.ActiveWorkbook.PrintOut(oOptional, oOptional, oOptional, oOptional, oOptional, oOptional, oOptional, oOptional);
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// <summary>
		/// Opens the workbook named by the File property and returns true when it ends up open or
		/// activated. A book with the same name that is already open is only activated; otherwise
		/// Excel is started if needed and the file is opened. A missing file is reported, not
		/// thrown, and gives false.
		/// </summary>
		private bool openFile()
		{
			checkHandle();
			try
			{
				object oOptional = System.Reflection.Missing.Value;
				// The File property's path is resolved through clsPropFile.GetFilePath before
				// the existence check.
				object fn = propDescs[ID_File].objProperty.getCoreValue();
				bool bOK = false;
				string sFO = clsProperty.ToString(fn);
				if (sFO.Length > 0)
				{
					sFO = clsPropFile.GetFilePath(sFO);
					bOK = File.Exists(sFO);
					if (bOK)
					{
						// fileOpened returns a zero-based index. Setting CurBookIdx turns it into
						// Excel's one-based index and activates that workbook, so the file is
						// never opened twice.
						int n= fileOpened(sFO);
						if (n >= 0)
						{
							setProperty(ID_CurBookIdx,null,n);
							return true;
						}
						bool bLoad=(ExcelApp!=null);
						if (!bLoad)
						{
							// CreateExcelAppObject leaves ExcelApp null when Excel can't be
							// started, which is checked next.
							CreateExcelAppObject(); 
							if (ExcelApp==null)
							{
								return false;
							}
						}
						ExcelApp.Visible=true;

						bOK=false;
						try
						{
							// Opens read-write without updating links, with Notify and AddToMru
							// false. Excel's WorkbookOpen then fires, and its handler schedules
							// the OpenBook event.
							bookWK= ExcelApp.Workbooks.Open(sFO,false,false, oOptional, oOptional, oOptional, oOptional, oOptional, oOptional, oOptional,false,oOptional,false,oOptional,oOptional);
							((Microsoft.Office.Interop.Excel._Workbook)bookWK).Activate();
							bOK=true;
						}
						catch (Exception exf)
						{
							clsAppGlobals.NotifyException(this,exf);
						}
						return bOK;
					}
					else
					{
						clsAppGlobals.NotifyException(this,new Exception("Excel file not found:"+sFO));
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
			return false;
		}
		/// <summary>
		/// Embeds Excel's main window in this control. Excel is made visible and messages are
		/// pumped before Hwnd is read, so the window is there to be reparented. The control is
		/// hidden after sizing, and timer1 shows it again on its next tick, when the embedded
		/// window is in place.
		/// </summary>
		private void setExcelParent()
		{
			ExcelApp.Visible=true;
			Application.DoEvents();
			Application.DoEvents();
			// Excel reports its window handle as an int, and it is converted to IntPtr for the
			// Win32 calls.
			excelHandle=(IntPtr)ExcelApp.Hwnd;
			SetParent(excelHandle,this.Handle);
			setExcelSize();
			this.Visible=false;
			timer1.Enabled=true;
		}
		/// <summary>
		/// Returns true only while Excel's window still exists. Once the window is gone, for
		/// example after the user closes Excel, both the handle and ExcelApp are cleared, so later
		/// calls see Excel as not running and start a new instance.
		/// </summary>
		private bool checkHandle()
		{
			if (excelHandle!=IntPtr.Zero)
			{
				if (!IsWindow(excelHandle))
				{
					excelHandle=IntPtr.Zero;
				}
			}
			if (excelHandle==IntPtr.Zero)
			{
				ExcelApp=null;
			}
			return (excelHandle!=IntPtr.Zero);
		}
		/// <summary>
		/// Starts Excel with its events hooked and the design-time settings applied, and embeds
		/// its window. If Excel can't be started, the failure is reported and ExcelApp stays null.
		/// </summary>
		private void CreateExcelAppObject()
		{
			try
			{
				ExcelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
				ExcelApp.WorkbookBeforeSave += new Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeSaveEventHandler(ExcelApp_WorkbookBeforeSave);
				ExcelApp.WorkbookBeforeClose += new Microsoft.Office.Interop.Excel.AppEvents_WorkbookBeforeCloseEventHandler(ExcelApp_WorkbookBeforeClose);
				ExcelApp.WorkbookOpen += new Microsoft.Office.Interop.Excel.AppEvents_WorkbookOpenEventHandler(ExcelApp_WorkbookOpen);
				ExcelApp.AppEvents_Event_NewWorkbook += new Microsoft.Office.Interop.Excel.AppEvents_NewWorkbookEventHandler(ExcelApp_AppEvents_Event_NewWorkbook);
				ExcelApp.WorkbookActivate += new Microsoft.Office.Interop.Excel.AppEvents_WorkbookActivateEventHandler(ExcelApp_WorkbookActivate);
				bool bReload=false;
				// Applies the settings stored while Excel was not running: indexes 11 to 14 are
				// DisplayRecentFiles, EnableSound, ShowToolTips and WorkFolder. EnableMacro, index
				// 18, lies outside that range and is applied separately next.
				for (int i = ID_DisplayRecentFiles; i <= ID_WorkFolder; i++)
				{
					OnPropertyChange(i,null,ref bReload);
				}
				OnPropertyChange(ID_EnableMacro,null,ref bReload);
				// Any exception up to and including embedding lands in the catch, which drops
				// ExcelApp so callers treat Excel as not started.
				setExcelParent();
			}
			catch(Exception ex)
			{
				ExcelApp=null;
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		/// <summary>
		/// Starts Excel only when no live Excel window is embedded, so repeated OpenExcel actions
		/// reuse the running instance.
		/// </summary>
		private void openExcel()
		{
			if (!checkHandle())
			{
				CreateExcelAppObject();
			}
		}

		#endregion
		/// <summary>
		/// Called when Excel is first embedded and whenever the control is resized; the flags let
		/// Excel move its window asynchronously without stealing focus.
		/// </summary>
		private void setExcelSize()
		{
			// timer2 compares Excel's size with these, so only a size changed in Excel raises Resize.
			nW=this.Width;
			nH=this.Height;
			// Offsets of -3,-30 and an extra 9,36 pixels push Excel's frame and title bar outside
			// the control's client area, so only the workbook area shows. timer2 subtracts the
			// same 9 and 36 when it reads the size back.
			SetWindowPos(excelHandle,IntPtr.Zero,-3,-30,this.Width+9,this.Height+36,SWP_ASYNCWINDOWPOS|SWP_DEFERERASE|SWP_NOSENDCHANGING|SWP_NOOWNERZORDER|SWP_NOCOPYBITS|SWP_NOACTIVATE|SWP_NOREDRAW|SWP_NOZORDER);
		}
		/// <summary>
		/// Only acts while Excel is embedded. bResizing stops this handler from running again while
		/// timer2_Tick is changing Size, and from calling itself through its own resize.
		/// </summary>
		private void Excel11_Resize(object sender, System.EventArgs e)
		{
			if (excelHandle!=IntPtr.Zero)
			{
				if (!bResizing)
				{
					bResizing=true;
					setExcelSize();
					bResizing=false;
				}
			}
		}
		/// <summary>
		/// Runs on thClose. After a one-second wait it posts _afterClose to the owning form's UI
		/// thread. If the control has no form or the form is disposed, nothing is posted and the
		/// queued names stay in lstClosedFiles.
		/// </summary>
		private void thFunFireAfterClose()
		{
			System.Threading.Thread.Sleep(1000);
			System.Windows.Forms.MethodInvoker mi = new System.Windows.Forms.MethodInvoker(_afterClose);
			System.Windows.Forms.Form frm = this.FindForm();
			if (frm != null)
			{
				if (!frm.IsDisposed)
				{
					frm.BeginInvoke(mi);
				}
			}
		}
		/// <summary>
		/// Drains lstClosedFiles on the UI thread, raising AfterClose once for each closed file
		/// with the Workbook property set to that file. bFireClosed blocks nested runs started by
		/// the DoEvents calls. When Excel isn't being closed by this control, it then checks
		/// whether Excel's window is gone or hidden and, if so, raises Exit.
		/// </summary>
		private void _afterClose()
		{
			if (!bFireClosed)
			{
				bFireClosed=true;
				if (lstClosedFiles != null)
				{
					lock(lstClosedFiles)
					{
						LinkedListItem li=lstClosedFiles.First;
						while(li!=null)
						{
							// The Workbook property is set before each AfterClose, so a handler
							// can read which file has closed.
							propDescs[ID_EventBook].objProperty.setProperty(li.Value.ToString());
							eAfterClose.epHandler(this,new EventArgs());
							// Each entry is removed only after its handler has run, and the loop
							// reads First again because handlers and the pumped messages can add
							// entries.
							lstClosedFiles.RemoveFirst();
							// Pumps messages between events so that Excel's pending close work and
							// any UI work from the handler are processed before the next file.
							Application.DoEvents();
							Application.DoEvents();
							li=lstClosedFiles.First;
						}
						// Setting the list to null marks the queue as drained. Extra workers that
						// closeWorkBook started for the same close then find nothing to raise.
						lstClosedFiles=null;
					}
					if (!bClosing)
					{
						if (excelHandle!=IntPtr.Zero)
						{
							if (!IsWindow(excelHandle))
							{
								excelHandle=IntPtr.Zero;
							}
							else
							{
								// Excel can still own a window that is no longer visible. It is
								// then detached from the control and treated as gone.
								if (!IsWindowVisible(excelHandle))
								{
									SetParent(excelHandle,IntPtr.Zero);
									excelHandle=IntPtr.Zero;
								}
							}
						}
						// This mirrors timer2_Tick, which defers Exit while closed files are still
						// queued so that AfterClose events come before Exit.
						if (excelHandle==IntPtr.Zero)
						{
							timer2.Enabled=false;
							excelHandle=IntPtr.Zero;
							ExcelApp=null;
							eExit.epHandler(this,new EventArgs());
						}
					}
				}
				// Cleared at the end so the next closed workbook can schedule a new drain.
				bFireClosed=false;
			}
		}
		/// <summary>
		/// Queues a closed file name for AfterClose and creates the list on first use. Names that
		/// differ only in case count once, for example "C:\A.xls" and "c:\a.XLS".
		/// </summary>
		protected void addClosedFile(string f)
		{
			if (lstClosedFiles==null)
			{
				lstClosedFiles=new LinkedList();
			}
			string ff=f.ToUpper();
			string sss;
			LinkedListItem li=lstClosedFiles.First;
			while(li!=null)
			{
				sss=li.Value.ToString();
				if (sss.ToUpper() == ff)
				{
					return;
				}
				li=li.Next;
			}
			lstClosedFiles.Add(f);
		}
		/// <summary>
		/// Looks for an open workbook by file name alone, ignoring folder, extension and case, and
		/// returns its zero-based index or -1. If Workbooks[2] is "D:\x\Budget.xls" and filename is
		/// "C:\y\budget.XLS", both reduce to "BUDGET" and 1 is returned. Workbooks whose name can't
		/// be read are skipped.
		/// </summary>
		protected int fileOpened(string filename)
		{
			filename=System.IO.Path.GetFileNameWithoutExtension(filename).ToUpper();
			if (ExcelApp != null)
			{
				int iCount=ExcelApp.Workbooks.Count;
				for (int i = 1; i <= iCount; i++)
				{
					if (ExcelApp.Workbooks[i] != null)
					{
						try
						{
							string s1=System.IO.Path.GetFileNameWithoutExtension(((Microsoft.Office.Interop.Excel._Workbook)ExcelApp.Workbooks[i]).FullName);
							if (s1.ToUpper() == filename)
							{
								return (i - 1);
							}
						}
						catch
						{
						}
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Loads a task through the global handler and runs it once for each open workbook, making
		/// each book current through CurBookIdx before the task runs. Nothing runs when there is no
		/// handler or no task.
		/// </summary>
		protected void actOnAll(clsPerformerActions acts,object sender,EPSTDEventArgs e)
		{
			if (clsAppGlobals.OnLoadEventHandler!=null)
			{
				clsTask tsk=clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);
				if (tsk!=null)
				{
					int nCount=this.DocCount;
					for (int i=0;i<nCount;i++)
					{
						setProperty(ID_CurBookIdx,null,i);
						System.Threading.Thread.Sleep(0);
						clsTask.OnExecuteTask(tsk,sender,e,e.EventID,null);
					}
				}
			}
		}
		//=======================================
		//closing Excel
		//=======================================
		private void closeWorkBook(string s)
		{
			// Queues the file first, then starts a delayed worker to raise AfterClose unless a
			// drain is already in progress on the UI thread.
			addClosedFile(s);
			if (!bFireClosed)
			{
				thClose=new System.Threading.Thread(new System.Threading.ThreadStart(thFunFireAfterClose));
				thClose.Start();
			}
		}
		/// <summary>
		/// Shuts Excel down at most once: it queues every open workbook name, detaches Excel's
		/// window, asks Excel to quit, and waits for the window to go before raising AfterClose for
		/// the queued names. Because bClosing is then true, _afterClose raises no Exit event here.
		/// </summary>
		private void closeExcel()
		{
			if (!bClosing)
			{
				bClosing=true;
				if(ExcelApp!=null)
				{
					int iCount=ExcelApp.Workbooks.Count;
				
					if (iCount>0)
					{
						for (int i = 1; i <=iCount ; i++)
						{
							// Names are collected here, before Quit, while the workbook objects
							// can still be reached.
							addClosedFile(((Microsoft.Office.Interop.Excel._Workbook)ExcelApp.Workbooks[i]).FullName);
						}
					}
				}
				if (excelHandle!=IntPtr.Zero)
				{
					// Excel's window is detached from the control before Excel is asked to quit.
					SetParent(excelHandle,IntPtr.Zero);
				}
				if (ExcelApp!=null)
				{
					try
					{
						ExcelApp.Quit();
					}
					catch(Exception ee)
					{
						// If Quit fails, a WM_CLOSE is posted to the window as a fallback.
						PostMessage(excelHandle, WM_CLOSE, 0, 0);
						clsAppGlobals.NotifyException(this,ee);
					}
					// ExcelApp is cleared whether Quit succeeded or not, so later calls don't use
					// the application object again.
					ExcelApp=null;
				}
				else
				{
					// With no application object, the posted close message is the only way to ask
					// Excel's window to close.
					PostMessage(excelHandle, WM_CLOSE, 0, 0);
				}
				if (lstClosedFiles!=null)
				{
					if (!bFireClosed)
					{
						if (excelHandle!=IntPtr.Zero)
						{
							// Waits with message pumping, for at most 5 seconds, until Excel's
							// window is destroyed, and then raises AfterClose. A window that stays,
							// such as after a cancelled save prompt, is left to Excel.
							DateTime tEnd=DateTime.Now.AddSeconds(5);
							while(IsWindow(excelHandle) && DateTime.Now<tEnd)
							{
								Application.DoEvents();
								System.Threading.Thread.Sleep(10);
							}
						}
						// Raises the queued AfterClose events synchronously instead of through the
						// delayed worker.
						_afterClose();
					}
				}
			}
		}
		//===================================================
		//
		//===================================================
		public string Filename
		{
			get
			{
				// Returns the File property as text, which is an empty string when no file is set.
				return clsProperty.ToString(propDescs[ID_File].objProperty.getCoreValue());
			}
			set
			{
				// Going through setProperty means a run-mode change after loading opens the
				// workbook.
				setProperty(ID_File,null,value);
			}
		}
		/// <summary>
		/// Row-change callback registered when DataBind is applied. It reads the bound field of the
		/// new current row, resolves it as a file path and stores it in File, which opens that
		/// workbook. An empty BoundField or a null row changes nothing.
		/// </summary>
		private void onRowIndexChange(object sender, System.Data.DataRow row,BLOBRow blobRow)
		{
			DataBind db=PropDataBind.ToDataBind(propDescs[ID_DataBind].objProperty.getCoreValue());
			if (db!=null )
			{
				if (row!=null)
				{
					if (row.ItemArray!=null)
					{
						string sField=db.BoundField;
						if (sField.Length>0)
						{
							string s = clsProperty.ToString(row[sField]);
							s = clsPropFile.GetFilePath(s);
							setProperty(ID_File,null,s);
						}
					}
				}
			}
		}
		#region events from Excel
		private void ExcelApp_WorkbookBeforeSave(Microsoft.Office.Interop.Excel.Workbook Wb, bool SaveAsUI, ref bool Cancel)
		{
			if (!bClosing)
			{
				// Cancel is reset before BeforeSave so a stale True from an earlier event
				// does not cancel this save. Handlers set it to True to cancel.
				propDescs[ID_Cancel].objProperty.setProperty(false);
				// The Workbook property is set before the event so handlers can tell which book is
				// being saved.
				propDescs[ID_EventBook].objProperty.setProperty(Wb.FullName);
				eBeforeSave.epHandler(this,new EventArgs());
				if (clsProperty.ToBool(propDescs[ID_Cancel].objProperty.getCoreValue()))
				{
					Cancel=true;
				}
			}
		}
		/// <summary>
		/// Cancel and Workbook are set before either branch. While closeExcel runs, no BeforeClose
		/// event is raised and the file is only queued; otherwise handlers can cancel the close,
		/// and a cancelled book is not queued for AfterClose.
		/// </summary>
		private void ExcelApp_WorkbookBeforeClose(Microsoft.Office.Interop.Excel.Workbook Wb, ref bool Cancel)
		{
			string sF=Wb.FullName;
			propDescs[ID_Cancel].objProperty.setProperty(false);
			propDescs[ID_EventBook].objProperty.setProperty(sF);
			if (bClosing)
			{
				closeWorkBook(sF);
			}
			else
			{
				eBeforeClose.epHandler(this,new EventArgs());
				if (clsProperty.ToBool(propDescs[ID_Cancel].objProperty.getCoreValue()))
				{
					Cancel=true;
				}
				else
				{
					closeWorkBook(sF);
				}
			}
		}
		/// <summary>
		/// Runs on a worker thread. The 100 ms wait lets Excel finish opening before NewBook or
		/// OpenBook is raised on the UI thread. Each event hands on its own kind.
		/// </summary>
		private void thFunLoadBook(object bNewDoc)
		{
			System.Threading.Thread.Sleep(100);
			System.Action<bool> mi = new System.Action<bool>(_loadBook);
			System.Windows.Forms.Form frm=this.FindForm();
			if (frm != null && !frm.IsDisposed)
			{
				// The boolean reaches the worker boxed as object, and BeginInvoke passes it on to
				// the Action<bool>. Without a live form, neither NewBook nor OpenBook is raised.
				frm.BeginInvoke(mi,bNewDoc);
			}
		}
		/// <summary>
		/// Runs on the UI thread and raises NewBook when bNewDoc is true, OpenBook otherwise.
		/// </summary>
		private void _loadBook(bool bNewDoc)
		{
			if (bNewDoc)
			{
				eNewBook.epHandler(this,new EventArgs());
			}
			else
			{
				eOpenBook.epHandler(this,new EventArgs());
			}
		}
		/// <summary>
		/// The Workbook property is set on Excel's event right away, before the worker's 100 ms
		/// delay.
		/// </summary>
		private void ExcelApp_WorkbookOpen(Microsoft.Office.Interop.Excel.Workbook Wb)
		{
			if (!bClosing)
			{
				bIsNewDoc=false;
				propDescs[ID_EventBook].objProperty.setProperty(Wb.FullName);
				th=new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(thFunLoadBook));
				th.Start(bIsNewDoc);
			}
		}
		/// <summary>
		/// Same as WorkbookOpen, but the worker is handed true so that NewBook is raised.
		/// </summary>
		private void ExcelApp_AppEvents_Event_NewWorkbook(Microsoft.Office.Interop.Excel.Workbook Wb)
		{
			if (!bClosing)
			{
				bIsNewDoc=true;
				propDescs[ID_EventBook].objProperty.setProperty(Wb.FullName);
				th=new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(thFunLoadBook));
				th.Start(bIsNewDoc);
			}
		}
		private void ExcelApp_SheetActivate(object Sh)
		{

		}
		/// <summary>
		/// File is written through the property object itself, not through setProperty, so
		/// recording the active book does not run OnPropertyChange and call openFile again.
		/// </summary>
		private void ExcelApp_WorkbookActivate(Microsoft.Office.Interop.Excel.Workbook Wb)
		{
			if (!bClosing)
			{
				string s = Wb.FullName;
				propDescs[ID_File].objProperty.setProperty(s);
				propDescs[ID_EventBook].objProperty.setProperty(s);
				eBookActivate.epHandler(this,new EventArgs());
			}
		}
		private void ExcelApp_WindowResize(Microsoft.Office.Interop.Excel.Workbook Wb, Microsoft.Office.Interop.Excel.Window Wn)
		{
		}
		#endregion

		/// <summary>
		/// One-shot: it shows the control once Excel is embedded and hands over to timer2 for
		/// polling.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled=false;
			this.Show();
			timer2.Enabled=true;
		}

		/// <summary>
		/// Polls Excel's window for two things. When the window is destroyed or hidden, it detaches
		/// and clears Excel and raises Exit. While Excel stays embedded, a size changed by the user
		/// is copied to the control and the Width and Height properties.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			if (excelHandle!=IntPtr.Zero)
			{
				if (!IsWindow(excelHandle))
				{
					//the host does not exist!
					excelHandle=IntPtr.Zero;
				}
				else
				{
					if (!IsWindowVisible(excelHandle))
					{
						SetParent(excelHandle,IntPtr.Zero);
						excelHandle=IntPtr.Zero;
					}
				}
			}
			if (excelHandle==IntPtr.Zero)
			{
				timer2.Enabled=false;
				excelHandle=IntPtr.Zero;
				ExcelApp=null;
				// While closed files are still queued, Exit is left to _afterClose so that every
				// AfterClose is raised before Exit.
				if (lstClosedFiles==null)
				{
					eExit.epHandler(this,new EventArgs());
				}
			}
			else
			{
				// Size tracking is skipped when the application object is gone or closeExcel has
				// started.
				if (ExcelApp==null)
				{
					return;
				}
				if (bClosing)
				{
					return;
				}
				if (!bResizing)
				{
					bResizing=true;
					RECT rect;
					rect=new RECT();
					GetWindowRect(excelHandle,ref rect);
					// These undo the frame offsets from setExcelSize. A window rect of 0,0,409,336
					// gives w=400 and h=300. Non-positive results, such as from a minimised
					// window, are ignored.
					int w=rect.right-rect.left-9;
					if (w>0)
					{
						int h=rect.bottom-rect.top-36;
						if (h>0)
						{
							if (nW != w || nH != h)
							{
								nW = w;
								nH = h;
								propDescs[ID_Width].objProperty.setProperty(nW);
								propDescs[ID_Height].objProperty.setProperty(nH);
								// Setting Size raises the control's Resize, which calls
								// setExcelSize. bResizing is already true here, so Excel11_Resize
								// does not re-enter.
								this.Size = new Size(nW, nH);
								eResize.epHandler(this, null);
							}
						}
					}
					bResizing=false;
				}
			}

		}
		/// <summary>
		/// Order matters: InitUIRes reads PROPNames, EventNames and objMethods, so the two name
		/// initialisers must run before it.
		/// </summary>
		static Excel11()
		{
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public Excel11()
		{
			Init();			
		}
		/// <summary>
		/// Shared by the public and deserialization constructors. It creates the timers, then the
		/// property descriptors that OnPropertyChange reads, then the event objects and their mouse
		/// and key hooks.
		/// </summary>
		private void Init()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			initPropertyTypes();
			initEvents();
		}
        #region fields and initialization
		/// <summary>
		/// Null whenever Excel isn't running; checkHandle, closeExcel and timer2 clear it when
		/// Excel's window disappears.
		/// </summary>
		private Microsoft.Office.Interop.Excel.ApplicationClass ExcelApp = null;
		/// <summary>
		/// Workbook most recently opened by openFile.
		/// </summary>
		private Microsoft.Office.Interop.Excel.Workbook bookWK = null;
        /// <summary>
        /// IntPtr.Zero means no Excel window is embedded; timer2 and checkHandle reset it when the
        /// window goes away.
        /// </summary>
        private IntPtr excelHandle = IntPtr.Zero;
		#region attributes for ep
		/// <summary>
		/// Last control size pushed to Excel or read back from it, in control pixels.
		/// </summary>
		private int nW = 0;
		private int nH = 0;
		/// <summary>
		/// True while _afterClose is draining the closed-file queue; it also stops closeWorkBook
		/// and closeExcel from starting another drain.
		/// </summary>
		private bool bFireClosed=false;
		/// <summary>
		/// Kind of the most recent workbook event: true for NewWorkbook, false for WorkbookOpen.
		/// </summary>
		private bool bIsNewDoc=false;
        /// <summary>
        /// Parent ID
        /// </summary>
		private int nParentID;
        /// <summary>
        /// EPEvents
        /// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
        /// <summary>
        /// MouseDown
        /// </summary>
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
        /// <summary>
        /// MouseMove
        /// </summary>
        private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
        /// <summary>
        /// MouseUp
        /// </summary>
        private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
        /// <summary>
        /// KeyDown
        /// </summary>
		private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
        /// <summary>
        /// KeyUp
        /// </summary>
        private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
        /// <summary>
        /// ePreSave
        /// </summary>
        private clsEPEvent eBeforeSave = new clsEPEvent(IDE_BeforeSave);
        /// <summary>
        /// eResize
        /// </summary>
        private clsEPEvent eResize = new clsEPEvent(IDE_Resize);
        /// <summary>
        /// eBeforeClose
        /// </summary>
        private clsEPEvent eBeforeClose = new clsEPEvent(IDE_BeforeClose);
        /// <summary>
        /// eAfterClose
        /// </summary>
        private clsEPEvent eAfterClose = new clsEPEvent(IDE_AfterClose);
        /// <summary>
        /// eNewDoc
        /// </summary>
        private clsEPEvent eNewBook = new clsEPEvent(IDE_NewBook);
        /// <summary>
        /// eOpenDoc
        /// </summary>
        private clsEPEvent eOpenBook = new clsEPEvent(IDE_OpenBook);
        /// <summary>
        /// eDocActivate
        /// </summary>
        private clsEPEvent eBookActivate = new clsEPEvent(IDE_BookActivate);
        /// <summary>
        /// eExit
        /// </summary>
        private clsEPEvent eExit = new clsEPEvent(IDE_Exit);
#endregion
        // UI design group owner
		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Used as the resource key when InitUIRes builds the UI text tables in the static
		/// constructor; the StaticTypeName setter changes it only afterwards.
		/// </summary>
		private static string TYPENAME = "SyraVik";
		private static string sDesc = "A workbook";
		private Image instImg = null;
		/// <summary>
		/// Icon returned by ImageIcon when no instance image is set.
		/// </summary>
		private static Image DefImg = ResourceMessenger.EPExcelDesc.Icon.ToBitmap();
		private int nID = 0;
		private bool bDirty = false;
		/// <summary>
		/// One descriptor per ID_ constant, 20 in all, matching PropertyCount; initPropertyTypes
		/// fills them.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[20];
		// Count of Custom Properties
		private static string[] PROPNames = new string[PropertyCount];
		// Descriptions
		private static string[] PROPDescs = new string[PropertyCount];
		// Event Information
		// Count of Events
		private static short eventCount = 13;
		// Events
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		// Property indexes constants
		public const short ID_Name=0;
		public const short ID_Left=1;
		public const short ID_Top=2;
		public const short ID_Width=3;
		public const short ID_Height=4;
		public const short ID_Visible=5;
		public const short ID_Enabled=6;
		public const short ID_TabOrder=7;
		public const short ID_Cursor=8;
		/// <summary>
		/// Setting this in run mode after loading opens the workbook; the WorkbookActivate and
		/// CurBookIdx paths write it without opening.
		/// </summary>
		public const short ID_File=9;
		public const short ID_DataBind=10;
        public const short ID_DisplayRecentFiles = 11;
        public const short ID_EnableSound = 12;
        public const short ID_ShowToolTips = 13;
        public const short ID_WorkFolder = 14;
		/// <summary>
		/// Reset to false before BeforeSave and BeforeClose; handlers set it to true to cancel.
		/// </summary>
		public const short ID_Cancel=15;
        public const short ID_EventBook = 16;
        /// <summary>
        /// Zero-based index of the current workbook; OnPropertyChange adds 1 for Excel's Workbooks
        /// collection.
        /// </summary>
        public const short ID_CurBookIdx = 17;
        public const short ID_EnableMacro = 18;
        public const short ID_Dock = 19;
		const short VERSION=1;
		private const short PropertyCount=20;
		/// <summary>
		/// Category key passed to every UI text table created in InitUIRes.
		/// </summary>
		private const ushort CatID = 64;
        #endregion
        #region IEvent props.
        /// <summary>
        /// EventIDtoIndex subtracts 95, so IDs 100 to 107 map to event indexes 5 to 12; for example
        /// 103 maps to 8, which is AfterClose.
        /// </summary>
        public const int IDE_BeforeSave = 100;
        public const int IDE_Resize = 101;
        public const int IDE_BeforeClose = 102;
        public const int IDE_AfterClose = 103;
        public const int IDE_NewBook = 104;
        public const int IDE_OpenBook = 105;
        public const int IDE_BookActivate = 106;
        public const int IDE_Exit = 107;
		#endregion
        #region Methods
		/// <summary>
		/// Each IDM_ value is both the slot in objMethods and the nMethodID that DO switches on.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_OpenExcel = 1;
		private const int IDM_OpenFile = 2;
		private const int IDM_SaveFile = 3;
		private const int IDM_Print = 4;
		#region Assign ACT
		private const int IDM_AssignActs = 5;
		#endregion
		private const int IDM_SaveAs = 6;
		/// <summary>
		/// Makes OnDeserialize2 apply File only once until ResetDeserialize clears it.
		/// </summary>
		private bool bDeserialized=false;
		
        /// <summary>
        /// Method count
        /// </summary>
		private const int MethodCount = 7;
        /// <summary>
        /// Method descriptions
        /// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		#endregion
        #region IUIResource
		/// <summary>
		/// Localizable text tables built by InitUIRes and returned in this order by GetUITexts.
		/// </summary>
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;
        #endregion
        /// <summary>
        /// Initialize event names and descriptions
        /// </summary>
        private static void initMethodEventNames()
		{
            //events
			EventNames[0]="MouseDown";
			EventDescs[0]="Mouse key pressed";
			EventNames[1]="MouseMove";
			EventDescs[1]="Mouse moving";
			EventNames[2]="MouseUp";
			EventDescs[2]="Mouse key released";
			EventNames[3]="KeyDown";
			EventDescs[3]="Key pressed";
			EventNames[4]="KeyUp";
			EventDescs[4]="Key released";
            //
			EventNames[5]="BeforeSave";
			EventDescs[5]="Occurs before saving to file. You may set Cancel property to True to cancel the save. Cancel property is always set to False before firing this event by the system. This only works for the newest version of Microsoft Word due to a bug. See http://support.microsoft.com/default.aspx?kbid=830519";
			EventNames[6]="Resize";
			EventDescs[6]="Occurs when the size of the window is changed by the user.";
			EventNames[7]="BeforeClose";
			EventDescs[7]="Occurs before a workbook is closed.";
			EventNames[8]="AfterClose";
			EventDescs[8]="Occurs after a workbook is closed.";
			EventNames[9]="NewBook";
			EventDescs[9]="Occurs when a new workbook is created.";
			EventNames[10]="OpenBook";
			EventDescs[10]="Occurs when an existing workbook is opened.";
			EventNames[11]="BookActivate";
			EventDescs[11]="Occurs when a workbook is activated.";
			EventNames[12]="Exit";
			EventDescs[12]="Occurs when the user closes the Excel.";

            //methods
			objMethods[IDM_SetProp]=new clsMethodSetProp("Set property","Change the property of this object",
                IDM_SetProp,2);
			// The first parameter picks one of this object's own properties, and the second holds
			// the value; DO reads it with the property's AdditionalID key.
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc ppd=new clsPropPerformerPropDesc();
			ppd.bRestrictToOwner=true;
			ppd.nAttributes=2;
			ppd.bAllowInPlaceEdit=false;
			objMethods[IDM_SetProp].setParameterType(0,ppd);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());
			// OpenExcel takes no parameters and ends in openExcel.
			objMethods[IDM_OpenExcel]=new clsMethod("OpenExcel","Open blank Excel for the user to create new spreadsheets.",IDM_OpenExcel,0);
			objMethods[IDM_OpenFile]=new clsMethod("OpenFile","Open an existing Excel document.",IDM_OpenFile,1);
			objMethods[IDM_OpenFile].setParamDesc(0,"File","The Excel document file.");
			// The file parameter uses an open dialog restricted to .xls files.
			clsPropFileDesc fd=new clsPropFileDesc(0,false,"");
			fd.bForSave=false;
			fd.sFilter="Excel|*.xls";
			objMethods[IDM_OpenFile].setParameterType(0,fd);
			objMethods[IDM_SaveFile]=new clsMethod("SaveFile","Save changes.",IDM_SaveFile,0);
			objMethods[IDM_Print]=new clsMethod("Print","Print the document.",IDM_Print,0);
			objMethods[IDM_AssignActs]=new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[IDM_AssignActs].setParamDesc(0,"Event","The event to assign the actions to.");
			// AssignActions' first parameter is an event picker; the clsEventID built here gives
			// its descriptor an initial value.
			clsEventID ei=new clsEventID();
			clsPerformer pf=new clsPerformer();
			pf.ControlID=0;
			pf.PageID=0;
			ei.EventID=1;
			ei.EventOwner=pf;
			clsPropEventDesc ppEvt=new clsPropEventDesc(0,false,ei);
			ppEvt.bWritableEvent=false;
			objMethods[IDM_AssignActs].setParameterType(0,ppEvt);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1,new clsPropActionsDesc(1,false,null));
			objMethods[IDM_SaveAs]=new clsMethod("SaveAs","Save the current workbook to a different file name.",IDM_SaveAs,1);
			objMethods[IDM_SaveAs].setParamDesc(0,"Filename","The new file name for the workbook.");
			objMethods[IDM_SaveAs].setParameterType(0,new clsPropertyDesc());
		}
        /// <summary>
        /// Convert event ID to event index
        /// </summary>
        /// <param name="ID">event ID</param>
        /// <returns>event index</returns>
		public static int EventIDtoIndex(int ID)
		{
			// IDs 0 to 4 are the mouse and key events and map to themselves. Any other ID maps to
			// ID minus 95 when the result falls in 0 to 12, and otherwise to -1; for example 107
			// gives 12 and 50 gives -1.
			int n=-1;
			switch(ID)
			{
				case 0:
					n=0;
					break;
				case 1:
					n=1;
					break;
				case 2:
					n=2;
					break;
				case 3:
					n=3;
					break;
				case 4:
					n=4;
					break;
				default:
					n=ID - 95;
					if (n < 0 || n >= eventCount)
					{
						n = -1;
					}
					break;
			}
			return n;
		}
        /// <summary>
        /// Assign an event object to a event index
        /// </summary>
        /// <param name="index">event index</param>
        /// <param name="ev">event object</param>
		public void SetEventObject(int index,IEvent ev)
		{
			// Replaces the event object in the given slot.
			EPevents[index]=ev;
		}
        /// <summary>
        /// Initialize asset event objects
        /// </summary>
		private void initEvents()
		{
			// Slots are cleared first, then filled in the same order as EventNames. Each event
			// that implements IEvent2 gets this control as owner, and the control's mouse and key
			// events are forwarded to the matching event objects.
			int i;
			for(i=0;i<EPevents.Length;i++)
			{
				EPevents[i]=null;
			}
			EPevents[0]=eMouseDown;
			EPevents[1]=eMouseMove;
			EPevents[2]=eMouseUp;
			EPevents[3]=eKeyDown;
			EPevents[4]=eKeyUp;
			EPevents[5]=eBeforeSave;
			EPevents[6]=eResize;
			EPevents[7]=eBeforeClose;
			EPevents[8]=eAfterClose;
			EPevents[9]=eNewBook;
			EPevents[10]=eOpenBook;
			EPevents[11]=eBookActivate;
			EPevents[12]=eExit;
            // assign owner
			for (i = 0; i < EPevents.Length; i++)
			{
				IEvent2 e = EPevents[i] as IEvent2;
				if (e != null)
				{
					e.Owner = this;
				}
			}
			// associate window events with event receptors
			this.MouseDown+=new MouseEventHandler(eMouseDown.epMouseHandler);
			this.MouseMove+=new MouseEventHandler(eMouseMove.epMouseHandler);
			this.MouseUp+=new MouseEventHandler(eMouseUp.epMouseHandler);
			this.KeyDown+=new KeyEventHandler(eKeyDown.epKeyHandler);
			this.KeyUp+=new KeyEventHandler(eKeyUp.epKeyHandler);
		}
		#region Public Property Handler Methods
        /// <summary>
        /// Get event by index
        /// </summary>
        /// <param name="Index">event index</param>
        /// <returns>event object</returns>
		public IEvent getEventByIndex(int Index)
		{
			if( Index >= 0 && Index < EPevents.Length )
			{
				return EPevents[Index];
			}
			return null;
		}
        /// <summary>
        /// Get method by index
        /// </summary>
        /// <param name="Index">method index</param>
        /// <returns>method object</returns>
		public clsMethod getMethod(int Index)
		{
			// objMethods is static and shared by all instances, so every call points the method
			// and its parameter types at this instance and refreshes the localized name and
			// description.
			if ( Index >= 0 && Index < objMethods.Length )
			{
				objMethods[Index].owner = this;
				for (int i = 0; i < objMethods[Index].ParamCount; i++)
				{
					objMethods[Index].getParameterType(i).SetOwner(this);
				}
				objMethods[Index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
				return objMethods[Index];
			}
			return null;
		}
		#endregion
		#region IPerformer variables and methods
        /// <summary>
        /// Running mode changed
        /// </summary>
        /// <param name="bRun">false: switched to run mode; true: switched to design mode</param>
		public void OnModeChange(bool bRun)
		{
		}
        /// <summary>
        /// Set run time data
        /// </summary>
        /// <param name="dataName">data name</param>
        /// <param name="data">data object</param>
		public void setRunData(string dataName,object data)
		{
		}
		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
		//IPerformerUI
		IEPUIDesigner IPerformer.GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}
		/// <summary>
		/// Runs after deserialization. It builds winID and applies every stored property except
		/// Name, index 0. bLoaded is set only after the loop, so applying File here does not open a
		/// workbook; OnDeserialize2 does that later.
		/// </summary>
		public void OnDeserialize()
		{
			winID = WinID + ParentID.ToString() + ID.ToString();
			bool bReload=false;
			for(int i=1;i<PropertyCount;i++)
				OnPropertyChange(i,null,ref bReload);
			bLoaded=true;
		}
        /// <summary>
        /// Get event name by index
        /// </summary>
        /// <param name="eventID">event index</param>
        /// <returns>event name</returns>
		public string getEventNameByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if (n >= 0 && n < EventNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)n);
			}
			return null;
		}
        /// <summary>
        /// Controller is closing
        /// </summary>
		public void OnClosing()
		{
			// Both timers stop first so that neither runs during closeExcel's message pumping.
			timer2.Enabled = false;
			timer1.Enabled=false;
			closeExcel();
		}
        /// <summary>
        /// Language changed
        /// </summary>
		public void OnLanguageChange()
		{
			bool bReload=false;
			// Re-applies File, which in run mode after loading calls openFile; a book that is
			// already open is only activated.
			OnPropertyChange(ID_File,null,ref bReload);
		}
        /// <summary>
        /// Get event description by index
        /// </summary>
        /// <param name="eventID">event index</param>
        /// <returns>description</returns>
		public string getEventDescByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if (n >= 0 && n < EventDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)n);
			}
			return null;
		}
        /// <summary>
        /// Set parameter
        /// </summary>
        /// <param name="Method">method object</param>
		public void OnSetMethodParameter(clsMethod Method)
		{
		}
        /// <summary>
        /// Get run time data
        /// </summary>
        /// <param name="dataName">data name</param>
        /// <returns>run time data object</returns>
		public object getRunData(string dataName)
		{
			return null;
		}
		public void setDefault()
		{
			// The Name property is set from its own stored value through InstanceName.
			string s=this.InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
		}
		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method,clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnRebindData()
		{
		}
		#endregion
		public short Version
		{
			get
			{
				return VERSION;
			}
		}
		public int getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Get Event object by ID
		/// </summary>
		/// <param name="eventID">Event ID</param>
		/// <returns>Event object</returns>
		public IEvent getEventByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if (n >= 0 && n < EPevents.Length)
			{
				return EPevents[n];
			}
			return null;
		}
        /// <summary>
        /// Method count
        /// </summary>
        /// <returns>method count</returns>
		public int getMethodCount()
		{
			return MethodCount;
		}
        /// <summary>
        /// Object executes action
        /// </summary>
        /// <param name="objAction">action</param>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
		public void DO(clsAction objAction,object sender, EPSTDEventArgs e)
		{
			// Runs the framework action by method ID; an unknown ID does nothing.
			switch(objAction.nMethodID)
			{
				case IDM_SetProp:
                    {
                        // Both casts must succeed. The value is read with AdditionalID so that
                        // multi-valued properties receive the right entry.
                        clsPropPerformerProp pPerformerProp = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if (pp != null && pPerformerProp != null)
                        {
                            setProperty(pp.PropertyID, pp.AdditionalID, objAction.methodParams[1].getCoreValue(pp.AdditionalID));
                        }
                    }
					break;
				case IDM_OpenExcel:
					openExcel();
					break;
				case IDM_OpenFile:
					{
					// A null, non-string or empty file parameter is ignored. Otherwise the
					// resolved path goes into File, and OnPropertyChange opens it.
					string s=objAction.methodParams[0].getCoreValue() as string;
					if (s != null)
					{
						if (s.Length > 0)
						{
							s=clsPropFile.GetFilePath(s);
							setProperty(ID_File,null,s);
						}
					}
					}
					break;
				case IDM_SaveFile:
					saveFile();
					break;
				case IDM_Print:
					printFile();
					break;
				case IDM_AssignActs:
					{
					// Loads the chosen task through the global handler and attaches it to the
					// event with the given ID. Nothing happens when the event or the handler is
					// missing.
					clsEventID ev=objAction.methodParams[0].getCoreValue() as clsEventID;
					if (ev != null)
					{
						clsPerformerActions act = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if (act != null)
						{
							IEvent evt = getEventByID(ev.EventID);
							if (evt != null && clsAppGlobals.OnLoadEventHandler != null)
							{
								clsTask tsk = clsAppGlobals.OnLoadEventHandler(!act.bIsTask, act.ActionID);
								evt.getBaseEvent().setTask(tsk);
							}
						}
					}
					}
					break;
				case IDM_SaveAs:
					{
					// An empty or non-string filename is ignored.
					string s=objAction.methodParams[0].getCoreValue() as string;
					if (s!=null)
					{
						if (s.Length>0)
						{
							saveAs(s);
						}
                    }
					}
					break;
			}
		}
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}
		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 9);
			}
		}
		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}
		public Image ImageIcon
		{
			get
			{
				// Falls back to the shared default icon when no image has been set on this
				// instance.
				if (instImg != null)
				{
					return instImg;
				}
				else
				{
					return DefImg;
				}
			}
			set
			{
				instImg = value;
			}
		}
		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}
		/// <summary>
		/// Returns an empty string when Name holds null.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object o=propDescs[ID_Name].objProperty.getCoreValue();
                if (o == null)
                {
                    return "";
                }
                return o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}
		//Initialize property description and comments
		private static void initPropertyNames()
		{
			// These English texts serve only as the defaults for the localizable tables that
			// InitUIRes builds.
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Performer name";
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_TabOrder] = "TabOrder";
			PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";
			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";
			PROPNames[ID_File] = "File";
			PROPDescs[ID_File] = "Current file path for the Excel workbook (XLS file).";
			PROPNames[ID_DataBind] = "DataBind";
			PROPDescs[ID_DataBind] = "Link to a data table.";
			PROPNames[ID_DisplayRecentFiles] = "DisplayRecentFiles";
			PROPDescs[ID_DisplayRecentFiles] = "Determines whether to display recent files.";
			PROPNames[ID_EnableSound] = "EnableSound";
            PROPDescs[ID_EnableSound] = "Determines whether to enable sound.";
			PROPNames[ID_ShowToolTips] = "ShowToolTips";
            PROPDescs[ID_ShowToolTips] = "Determines whether to show tool tips.";
			PROPNames[ID_Cancel] = "Cancel";
			PROPDescs[ID_Cancel] = "In responding to BeforeSave event, if you set this property to True, the saving will be canceled.";
			PROPNames[ID_WorkFolder] = "WorkFolder";
			PROPDescs[ID_WorkFolder] = "This is the default folder to create your new spreadsheets.";
			PROPNames[ID_EventBook] = "Workbook";
			PROPDescs[ID_EventBook] = "File path for the Excel workbook firing the following events: BeforeSave, AfterSave, BeforeClose, AfterClose, NewBook, OpenBook, and BookActivate.";
			PROPNames[ID_CurBookIdx] = "CurrentBookIndex";
			PROPDescs[ID_CurBookIdx] = "This property indicates the current workbook. 0 indicates the first workbook, 1 indicates the second workbook, and so on.";
			PROPNames[ID_EnableMacro] = "EnableMacro";
			PROPDescs[ID_EnableMacro] = "ForceDisable:Disables the macros in all documents that are opened by previously enabled macros. This setting provides the highest level of security. ByUI:Respects the Warn before opening a file that contains macros preference for macros in all documents opened by previously enabled macros. Low:Enables the macros in all document that are opened by previously enabled macros.";
			PROPNames[ID_Dock] = "Dock";
			PROPDescs[ID_Dock] = "Specifies the position and manner in which a control is docked.";
		}
		/// <summary>
		/// Creates a descriptor for every ID_ index with its default value, for example Name
		/// "Excel0" and Width and Height 100, then registers this control as owner of the
		/// properties.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "Excel0");
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Name].bRuntimeReadOnly = true;
			
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 100);
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder, true, 0);
			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, true, (new EPCursor()));
			propDescs[ID_File] = new clsPropFileDesc(ID_File, false, "");
			((clsPropFileDesc)propDescs[ID_File]).sTitle = "Select Excel file";
			((clsPropFileDesc)propDescs[ID_File]).sFilter = "Excel|*.xls";
			propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind, false, null);
			propDescs[ID_DisplayRecentFiles] = new clsPropBoolDesc(ID_DisplayRecentFiles, false, true);
            propDescs[ID_EnableSound] = new clsPropBoolDesc(ID_EnableSound, false, true);
            propDescs[ID_ShowToolTips] = new clsPropBoolDesc(ID_ShowToolTips, false, true);
			propDescs[ID_Cancel] = new clsPropBoolDesc(ID_Cancel, false, false);
			propDescs[ID_WorkFolder] = new clsPropertyDesc(ID_WorkFolder, false, "");
			propDescs[ID_EventBook] = new clsPropertyDesc(ID_EventBook, false, "");
			propDescs[ID_EventBook].bReadOnly=true;
			propDescs[ID_EventBook].bRuntimeReadOnly=true;
			propDescs[ID_CurBookIdx] = new clsPropertyDesc(ID_CurBookIdx, false, 0);
			propDescs[ID_EnableMacro] = new PropAutomationSecurityDesc(ID_EnableMacro, false, true);
			propDescs[ID_Dock] = new PropDockStyleDesc(ID_Dock, false, DockStyle.None);
			
			clsProperty.AssignOwner(this);
		}
        /// <summary>
        /// Get/set properties by index
        /// </summary>
		public clsPropertyDesc this [int index]
		{
			get
			{
				// Left and Top are always refreshed from the control before being returned. Width
				// and Height are refreshed only while the Visible property is true, so a hidden
				// control keeps its stored size.
				clsPropertyDesc oRet = null;
				if( index >= 0 && index < propDescs.Length )
				{
					oRet = propDescs[index];
					switch(index)
					{
						case ID_Left:
							oRet.objProperty.setProperty(Location.X);
							break;
						case ID_Top:
							oRet.objProperty.setProperty(Location.Y);
							break;
						case ID_Width:
							if (clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue()))
							{
								oRet.objProperty.setProperty(Size.Width);
							}
							break;
						case ID_Height:
							if (clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue()))
							{
								oRet.objProperty.setProperty(Size.Height);
							}
							break;
					}
				}
				return oRet;
			}
		}
        /// <summary>
        /// Same as this[]
        /// </summary>
        /// <param name="index">property index</param>
        /// <returns>property desc object</returns>
		public clsPropertyDesc GetDescObject(int index)
		{
			// Unlike the indexer, this returns the stored descriptor without refreshing layout
			// values.
			if (propDescs != null)
			{
				if (index >= 0 && index < propDescs.Length)
				{
					return propDescs[index];
				}
			}
			return null;
		}
		/// <summary>
		/// Sets the control property which may or may not be beneficial at runtime.
		/// </summary>
		/// <param name="index">propert index</param>
		/// <param name="key">key data type is string or PropGridProperty</param>
		/// <param name="oValue">property value</param>
		public void setProperty(int index,object key,object oValue)
		{
			// Out-of-range indexes are ignored. OnPropertyChange runs only when the property
			// object reports the value as accepted, and multi-valued properties are set by key.
			if (index >= 0 && index < propDescs.Length)
			{
				bool bl;
				if (propDescs[index].objProperty.IsMultipleValued())
				{
					bl = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bl = propDescs[index].objProperty.setProperty(oValue);
				}
                if (bl)
                {
                    bool bReload=false;
                    OnPropertyChange(index, oValue, ref bReload);
                }
			}
		}
		/// <summary>
		/// Gets the count of available properties.
		/// </summary>
		public int Count
		{
			get
			{
				return PropertyCount;
			}
		}
		/// <summary>
		/// Gets control's property specified by the index
		/// </summary>
		/// <param name="index">property index</param>
		/// <param name="key">key data type is string or PropGridProperty</param>
		/// <returns>property value</returns>
		public object getProperty(int index,object key)
		{
			// Reads through the indexer so that Left, Top, Width and Height reflect the control's
			// current layout.
			clsPropertyDesc od = this[index];
			if (od != null)
			{
				if (od.objProperty.IsMultipleValued())
				{
					return od.objProperty.getCoreValue(key);
				}
				else
				{
					return od.objProperty.getCoreValue();
				}
			}
			return null;
		}
		/// <summary>
		/// Applies a changed property to the control
		/// </summary>
		/// <param name="index">property index</param>
		/// <param name="bReload">true: data binding changed; client needs to reload the properties of the window object, false: no re-load needed</param>
		public void OnPropertyChange(int index,object rawData,ref bool bReload)
		{
			// Applies the stored value of one property to the control or to Excel. A null stored
			// value applies nothing, and exceptions are reported instead of thrown. In design mode
			// any applied change marks the object dirty.
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					int n;
					object o = propDescs[index].objProperty.getCoreValue();
					if (o != null)
					{
						switch(index)
						{
							case ID_Left:
								if (o != null)
								{
									Left = clsProperty.ToInt(o);
								}
								break;
							case ID_Top:
								if (o != null)
								{
									Top = clsProperty.ToInt(o);
								}
								break;
							case ID_Width:
								if (o != null)
								{
									n = clsProperty.ToInt(o);
									// Width and Height are applied only when positive, so 0 or a
									// negative value keeps the current size.
									if (n > 0)
									{
										Width = n;
									}
								}
								break;
							case ID_Height:
								if (o != null)
								{
									n = clsProperty.ToInt(o);
									if (n > 0)
									{
										Height = n;
									}
								}
								break;
							case ID_Visible:
								// Visible, Enabled and Cursor are applied only in run mode, so the
								// control keeps its normal look in the designer.
								if (clsAppGlobals.RunMode)
								{
									if (clsProperty.ToBool(o))
									{
										Visible = true;
									}
									else
									{
										Visible = false;
									}
								}
								break;
							case ID_Enabled:
								if (clsAppGlobals.RunMode)
								{
									if (o != null)
									{
										Enabled=clsProperty.ToBool(o);
									}
								}
								break;
							case ID_TabOrder:
								if (o != null)
								{
									TabIndex=clsProperty.ToInt(o);
								}
								break;
							case ID_Cursor:
								if (o != null)
								{
									if (clsAppGlobals.RunMode)
									{
										Cursor = clsPropCursor.ToEPCursor(o).cur;
									}
								}
								break; 
							case ID_CurBookIdx:
								if (ExcelApp != null)
								{
									// Converts the zero-based index to Excel's one-based one: 0
									// selects Workbooks[1]. Out-of-range values are ignored. File
									// is written directly so the book is not reopened, and
									// Activate raises BookActivate.
									n=clsProperty.ToInt(o);
									if (n >= 0 && n < ExcelApp.Workbooks.Count)
									{
										n = n + 1;
										string sS=((Microsoft.Office.Interop.Excel._Workbook)ExcelApp.Workbooks[n]).FullName;
										propDescs[ID_File].objProperty.setProperty(sS);
										((Microsoft.Office.Interop.Excel._Workbook)ExcelApp.Workbooks[n]).Activate();
									}
								}
								break;
							case ID_File:
                                // Opens the file only in run mode after deserialization has
                                // finished.
                                if (clsAppGlobals.RunMode)
								{
                                    if (bLoaded)
                                    {
                                        openFile();
                                    }
								}
								break; 
							case ID_DataBind:
								if (clsAppGlobals.RunMode)
								{
									// Old bindings are cleared and the row-change callback
									// registered, so moving to a row opens the file named in its
									// bound field.
									this.DataBindings.Clear();
									DataBind db=propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
									if (db!=null)
									{
										db.SetOnRowChange(new fnOnRowIndexChange(onRowIndexChange));
									}
								}
								break;
							case ID_DisplayRecentFiles:
								// Excel application settings apply while Excel is running, and
								// CreateExcelAppObject applies them when Excel starts.
								if (ExcelApp != null)
								{
									ExcelApp.DisplayRecentFiles = clsProperty.ToBool(o);
								}
								break;
                            case ID_EnableSound:
								if (ExcelApp != null)
								{
									ExcelApp.EnableSound = clsProperty.ToBool(o);
								}
								break;
                            case ID_ShowToolTips:
                                if (ExcelApp != null)
								{
									ExcelApp.ShowToolTips = clsProperty.ToBool(o);
								}
								break;
							case ID_WorkFolder:
								if (ExcelApp != null)
								{
									ExcelApp.DefaultFilePath = clsProperty.ToString(o);
								}
								break;
							case ID_EnableMacro:
 								if (ExcelApp != null)
								{
									// Converts the stored choice to Excel's AutomationSecurity
									// setting.
									ExcelApp.AutomationSecurity = PropAutomationSecurity.ToAutomationSecurity(o);
								}
								break;
							case ID_Dock:
								// Dock applies in design mode as well as at run time.
								this.Dock = PropDockStyle.ToDockStyle(o);
								break;
						}
						if (!clsAppGlobals.RunMode)
						{
							bDirty = true;
						}
					}
				}
				catch(Exception exOk)
				{
					clsAppGlobals.NotifyException(this,exOk);
				}
			}
		}
		/// <summary>
		/// Returns the localized name when the index is valid, otherwise an empty string.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if( index >= 0 && index < PROPNames.Length )
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			}
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if( index >= 0 && index < PROPDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			}
			return "";
		}
		/// <summary>
		/// The setter has an effect only in run mode; in design mode, OnPropertyChange marks
		/// changes and InstanceName's setter has no effect.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if (clsAppGlobals.RunMode)
				{
					bDirty = value;
				}
			}
		}
		#region Serializable
		/// <summary>
		/// Property values are written by clsPerformerSerializer.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Save(info,context);
		}
		/// <summary>
		/// Init runs before loading so that the descriptors exist for the serializer to fill.
		/// </summary>
		protected Excel11(SerializationInfo info,StreamingContext context)
		{
			Init();
			clsPerformerSerializer ps = new clsPerformerSerializer(this);
			ps.Load(info,context);
		}
		#endregion
        /// <summary>
        /// Initialize UI resources
        /// </summary>
		private static void InitUIRes()
		{
			// Each table is created for its category and given the default texts from the name and
			// description arrays.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			ushort i;
			for (i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		public IUIText[] GetUITexts()
		{
			// Seven tables, in this order: type, properties, property descriptions, events, event
			// descriptions, methods, method descriptions.
			IUIText[] ar = new IUIText[7];
			ar[0] = objUIType;
			ar[1] = objUIProperty;
			ar[2] = objUIPropertyDesc;
			ar[3] = objUIEvent;
			ar[4] = objUIEventDesc;
			ar[5] = objUIMethod;
			ar[6] = objUIMethodDesc;
			return ar;
		}
		#region IDeserialize2 Members

		public void OnDeserializeFirst0()
		{
			
		}

		/// <summary>
		/// Applies File once after deserialization; ResetDeserialize re-arms it.
		/// </summary>
		public void OnDeserialize2()
		{
			if (!bDeserialized)
			{
				bDeserialized = true;
				bool bReload=false;
				OnPropertyChange(ID_File, null, ref bReload);
			}
		}
		public void ResetDeserialize()
		{
			bDeserialized = false;
		}
		public string DistributionFiles()
		{
			// Comma-separated list of assembly file names returned to the host.
			return "stdole.dll,office.dll,Microsoft.Vbe.Interop.dll,Microsoft.Office.Interop.Word.dll,Microsoft.Office.Interop.Excel.dll,Interop.Excel.dll";
		}
		#endregion
	}
}
