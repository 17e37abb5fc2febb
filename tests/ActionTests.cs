/*
 * Checks that the page's Excel11 runs the task given to an event, both for Windows Forms input
 * raised on the control and for a data binding whose current row moves.
 */
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using EPControl;
using SyraVik;
using Xunit;

public class ActionTests
{
	[Fact]
	public void MouseAndKeyEventsRunTheirAssignedTasks()
	{
		using (Page p = new Page())
		{
			// OnMouseDown and OnKeyUp are protected on Control, so reflection raises them directly
			// on the control, with no real input or focus needed.
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p.X, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
			typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p.X, new object[] { new KeyEventArgs(Keys.A) });
			Assert.Equal(new[] { "MouseDown ", "KeyUp " }, p.Events);
		}
	}

	[Fact]
	public void MovingTheBoundRowOpensThatWorkbook()
	{
		string a = Page.Book("a.xls");
		string b = Page.Book("b.xls");
		DataTable t = new DataTable();
		t.Columns.Add("Path");
		t.Rows.Add(a);
		t.Rows.Add(b);
		DataBind db = new DataBind();
		db.Table = t;
		db.BoundField = "Path";
		using (Page p = new Page())
		{
			p.X.setProperty(Excel11.ID_DataBind, null, db);
			// Position 1 selects the second row, whose Path is b, so b becomes the Filename and is
			// opened.
			db.Position = 1;
			Assert.Equal(b, p.X.Filename);
			Assert.True(p.PumpUntil("OpenBook " + b));
		}
	}
}
