/*
 * Drives the page's Excel11 through its method indexes (1 opens Excel, 2 opens a file, 3 saves, 4
 * prints, 6 saves as, 0 sets a property) and checks the Excel objects and the printed events
 * afterwards. Several tests also act in Excel directly, through Workbooks.Add, Close, Quit or
 * SetWindowPos, to check that the control turns those into its own events.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EPControl;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using SyraVik;
using Xunit;

public class ExcelTests
{
	/// <summary>
	/// Asks Excel11's GetWindowRect import for the current rectangle of Excel's window.
	/// </summary>
	static Excel11.RECT WindowRect(ApplicationClass app)
	{
		Excel11.RECT r = new Excel11.RECT();
		Excel11.GetWindowRect((IntPtr)app.Hwnd, ref r);
		return r;
	}

	[Fact]
	public void OpenExcelEmbedsItWithTheDesignTimeSettings()
	{
		string folder = Path.GetTempPath();
		using (Page p = new Page())
		{
			p.X.Size = new Size(400, 300);
			p.X.setProperty(Excel11.ID_DisplayRecentFiles, null, false);
			p.X.setProperty(Excel11.ID_EnableSound, null, false);
			p.X.setProperty(Excel11.ID_EnableMacro, null, MsoAutomationSecurity.msoAutomationSecurityLow);
			p.X.setProperty(Excel11.ID_WorkFolder, null, folder);
			p.Do(1);
			ApplicationClass app = p.App;
			// Embedding reparents Excel's window into the control.
			Assert.Equal(p.X.Handle, Page.GetParent((IntPtr)app.Hwnd));
			Excel11.RECT r = WindowRect(app);
			// Excel's window is expected at -3, -30 and 9 pixels wider and 36 taller than the
			// control, so 400 by 300 gives right -3 + 409 = 406 and bottom -30 + 336 = 306.
			Assert.Equal(new[] { -3, -30, 406, 306 }, new[] { r.left, r.top, r.right, r.bottom });
			Assert.True(app.Visible);
			Assert.False(app.DisplayRecentFiles);
			Assert.False(app.EnableSound);
			Assert.True(app.ShowToolTips);
			Assert.Equal(MsoAutomationSecurity.msoAutomationSecurityLow, app.AutomationSecurity);
			Assert.Equal(folder, app.DefaultFilePath);
			// The wait lets pending window messages run; afterwards the size must be unchanged and
			// no event fired.
			Page.Pump(2500, null);
			Assert.Equal(new Size(400, 300), p.X.Size);
			Assert.Empty(p.Events);
		}
	}

	[Fact]
	public void OpenFileOpensActivatesOrReportsAMissingFile()
	{
		string a = Page.Book("a.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			Assert.True(p.PumpUntil("OpenBook " + a));
			// BookActivate fires before OpenBook.
			Assert.Equal(new[] { "BookActivate " + a, "OpenBook " + a }, p.Events);
			string b = Page.Book("b.xls");
			// Opening a file that is already open adds no second workbook and makes it active
			// again.
			p.Do(2, b);
			p.Do(2, a);
			Assert.Equal(2, p.App.Workbooks.Count);
			Assert.Equal(a, p.App.ActiveWorkbook.FullName);
			// The missing file is reported on standard error, which Output(true, ...) collects.
			string err = Page.Output(true, delegate { p.Do(2, a + ".missing"); });
			Assert.Contains("Excel file not found:" + a + ".missing", err);
		}
	}

	[Fact]
	public void CurrentBookIndexActivatesThatWorkbook()
	{
		string a = Page.Book("a.xls");
		string b = Page.Book("b.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			p.Do(2, b);
			// Index 0 activates the first opened workbook and makes it the Filename; index 2, past
			// the last of two books counted from 0, leaves a active.
			p.Do(0, Page.Prop(Excel11.ID_CurBookIdx), 0);
			Assert.Equal(a, p.X.Filename);
			Assert.Equal(a, p.App.ActiveWorkbook.FullName);
			p.Do(0, Page.Prop(Excel11.ID_CurBookIdx), 2);
			Assert.Equal(a, p.App.ActiveWorkbook.FullName);
		}
	}

	[Fact]
	public void SaveFileFiresBeforeSaveWhoseTaskMayCancel()
	{
		string a = Page.Book("a.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			File.Delete(a);
			p.Do(3);
			Assert.Equal("workbook a.xls", File.ReadAllText(a));
			Assert.Contains("BeforeSave " + a, p.Events);
			// A task action setting Cancel to true during BeforeSave stops the save, so the
			// deleted file is not written back.
			p.Tasks[Excel11.IDE_BeforeSave].Actions.Add(Program.Action(p.X, 0, Page.Prop(Excel11.ID_Cancel), true));
			File.Delete(a);
			p.Do(3);
			Assert.False(File.Exists(a));
		}
	}

	[Fact]
	public void SaveAsWritesTheActiveWorkbookUnderTheNewName()
	{
		string a = Page.Book("a.xls");
		string b = Path.Combine(Path.GetDirectoryName(a), "b.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			p.Events.Clear();
			// An empty name saves nothing and fires no event.
			p.Do(6, "");
			Assert.Empty(p.Events);
			p.Do(6, b);
			Assert.Equal("workbook a.xls", File.ReadAllText(b));
			Assert.Equal(b, p.App.ActiveWorkbook.FullName);
		}
	}

	[Fact]
	public void PrintSendsTheActiveWorkbookToThePrinter()
	{
		string a = Page.Book("a.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			Assert.Contains("printed " + a, Page.Output(false, delegate { p.Do(4); }));
		}
	}

	[Fact]
	public void ClosingThePageFiresAfterCloseForEachWorkbook()
	{
		string a = Page.Book("a.xls");
		string b = Page.Book("b.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			p.Do(2, b);
			p.Events.Clear();
			p.X.OnClosing();
			// AfterClose fires for each open workbook, in the order they were opened.
			Assert.Equal(new[] { "AfterClose " + a, "AfterClose " + b }, p.Events);
		}
		// The person cancels Excel's save prompt, so Excel's window stays: closing gives up waiting.
		// The watchdog closes Excel, should closing wait on.
		using (Page p = new Page())
		{
			p.Do(2, a);
			p.App.WorkbookBeforeClose += delegate(Workbook wb, ref bool cancel) { cancel = true; };
			// The watchdog fires at 15 seconds, so a return within 10 seconds shows that OnClosing
			// gave up by itself.
			IntPtr hwnd = (IntPtr)p.App.Hwnd;
			Timer watchdog = new Timer();
			watchdog.Interval = 15000;
			watchdog.Tick += delegate { watchdog.Stop(); Excel11.PostMessage(hwnd, 16, 0, 0); };
			watchdog.Start();
			DateTime start = DateTime.Now;
			p.X.OnClosing();
			watchdog.Stop();
			Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(10));
		}
	}

	[Fact]
	public void WhatThePersonDoesInExcelFiresItsEvents()
	{
		string a = Page.Book("a.xls");
		using (Page p = new Page())
		{
			p.Do(2, a);
			ApplicationClass app = p.App;
			app.Workbooks.Add();
			Assert.True(p.PumpUntil("NewBook Book1"));
			// With this action BeforeClose cancels, so both workbooks stay; RemoveAt(1) takes it
			// out again and the next Close goes through.
			p.Tasks[Excel11.IDE_BeforeClose].Actions.Add(Program.Action(p.X, 0, Page.Prop(Excel11.ID_Cancel), true));
			app.Workbooks[1].Close();
			Assert.Contains("BeforeClose " + a, p.Events);
			Assert.Equal(2, app.Workbooks.Count);
			p.Tasks[Excel11.IDE_BeforeClose].Actions.RemoveAt(1);
			app.Workbooks[1].Close();
			Assert.True(p.PumpUntil("AfterClose " + a));
			app.Quit();
			// Quit closes Book1, firing AfterClose for it, and then Exit.
			Assert.True(p.PumpUntil("Exit Book1"));
			Assert.Contains("AfterClose Book1", p.Events);
		}
	}

	[Fact]
	public void ResizingExcelsWindowResizesTheControl()
	{
		using (Page p = new Page())
		{
			p.X.Size = new Size(400, 300);
			p.Do(1);
			// Less the 9 and 36 pixel margin seen in the embedding test, 509 by 236 means 500 by
			// 200 for the control and its Width property.
			Excel11.SetWindowPos((IntPtr)p.App.Hwnd, IntPtr.Zero, -3, -30, 509, 236, 0);
			Assert.True(p.PumpUntil("Resize "));
			Assert.Equal(new Size(500, 200), p.X.Size);
			Assert.Equal(500, p.X.getProperty(Excel11.ID_Width, null));
			// After waiting, still exactly one event, the Resize.
			Page.Pump(2200, null);
			Assert.Single(p.Events);
		}
	}
}
