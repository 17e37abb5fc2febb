/*
 * Checks that Excel11 property setters reach the control, that EnableMacro keeps only its three
 * listed choices, and that a BinaryFormatter copy keeps its properties and, once hosted in a Page,
 * opens its file and passes its settings to the Excel application. RunMode is a shared static
 * flag, so the tests set it themselves where it matters.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using EPControl;
using Microsoft.Office.Core;
using SyraVik;
using Xunit;

public class PropertyTests
{
	[Fact]
	public void PropertiesApplyToTheControl()
	{
		clsAppGlobals.RunMode = false;
		Excel11 x = new Excel11();
		Assert.False(x.Changed);
		x.setProperty(Excel11.ID_Left, null, 10);
		x.setProperty(Excel11.ID_Top, null, 20);
		x.setProperty(Excel11.ID_Width, null, 300);
		x.setProperty(Excel11.ID_Height, null, 200);
		x.setProperty(Excel11.ID_TabOrder, null, 3);
		Assert.Equal(new Rectangle(10, 20, 300, 200), x.Bounds);
		Assert.Equal(3, x.TabIndex);
		Assert.True(x.Changed);
		// RunMode is false here, so Enabled false is not applied and the control stays enabled.
		x.setProperty(Excel11.ID_Enabled, null, false);
		Assert.True(x.Enabled);
		clsAppGlobals.RunMode = true;
		x.setProperty(Excel11.ID_Enabled, null, false);
		Assert.False(x.Enabled);
		x.setProperty(Excel11.ID_Dock, null, DockStyle.Fill);
		Assert.Equal(DockStyle.Fill, x.Dock);
	}

	[Fact]
	public void EnableMacroOffersItsThreeChoicesOnly()
	{
		Excel11 x = new Excel11();
		clsPropertyDesc d = x[Excel11.ID_EnableMacro];
		// The display string starts as AutomationSecurityByUI.
		Assert.Equal(3, d.GetSelectionList().Length);
		Assert.Equal("AutomationSecurityByUI", d.ToDispString());
		x.setProperty(Excel11.ID_EnableMacro, null, MsoAutomationSecurity.msoAutomationSecurityLow);
		// Low sits at index 2 of the selection list.
		Assert.Equal(2, d.SelectIndex());
		// Neither an unlisted enum value nor a choice given as a string changes the setting, so
		// the display stays AutomationSecurityLow.
		x.setProperty(Excel11.ID_EnableMacro, null, (MsoAutomationSecurity)7);
		x.setProperty(Excel11.ID_EnableMacro, null, "AutomationSecurityForceDisable");
		Assert.Equal("AutomationSecurityLow", d.ToDispString());
	}

	[Fact]
	public void PageRoundTripKeepsPropertiesAndOpensTheFileOnLoad()
	{
		clsAppGlobals.RunMode = false;
		string book = Page.Book("a.xls");
		Excel11 x = new Excel11();
		x.ID = 7;
		x.setProperty(Excel11.ID_Width, null, 250);
		x.setProperty(Excel11.ID_File, null, book);
		x.setProperty(Excel11.ID_EnableMacro, null, MsoAutomationSecurity.msoAutomationSecurityForceDisable);
		x.setProperty(Excel11.ID_ShowToolTips, null, false);
		MemoryStream ms = new MemoryStream();
		new BinaryFormatter().Serialize(ms, x);
		ms.Position = 0;
		Excel11 y = (Excel11)new BinaryFormatter().Deserialize(ms);
		Assert.Equal(7, y.ID);
		Assert.Equal(MsoAutomationSecurity.msoAutomationSecurityForceDisable, y.getProperty(Excel11.ID_EnableMacro, null));
		// The Page constructor sets RunMode true, shows y and runs OnDeserialize and
		// OnDeserialize2, which opens the book, seen as an OpenBook event within three seconds.
		using (Page p = new Page(y))
		{
			Assert.Equal(250, y.Width);
			Assert.True(p.PumpUntil("OpenBook " + book));
			// App reads the private ExcelApp field.
			Assert.Equal(1, p.App.Workbooks.Count);
			Assert.False(p.App.ShowToolTips);
			Assert.Equal(MsoAutomationSecurity.msoAutomationSecurityForceDisable, p.App.AutomationSecurity);
		}
	}
}
