/*
 * Checks what Excel11 reports to the host (type name, description, category, icon size, property,
 * event and method names, method parameter types and UI text tables) and that the resource form
 * shows an 18 by 18 picture.
 */
using System.Windows.Forms;
using EPControl;
using SyraVik;
using Xunit;

public class DescribeTests
{
	[Fact]
	public void DescribesItselfToTheHost()
	{
		Excel11 x = new Excel11();
		Assert.Equal("SyraVik", x.StaticTypeName);
		Assert.Equal("A workbook", x.StaticDescription);
		Assert.Equal("Office", x.StaticCategory);
		Assert.Equal(18, x.ImageIcon.Width);
		Assert.Equal("EnableMacro", x.GetPropertyName(Excel11.ID_EnableMacro));
		Assert.Equal("BookActivate", x.getEventNameByID(Excel11.IDE_BookActivate));
		Assert.Equal("Occurs when the user closes the Excel.", x.getEventDescByID(Excel11.IDE_Exit));
		// Method index 2 is OpenFile, whose single file parameter filters for .xls files.
		clsMethod m = x.getMethod(2);
		Assert.Equal("OpenFile", m.MethodName);
		Assert.Equal("Excel|*.xls", ((clsPropFileDesc)m.getParameterType(0)).sFilter);
		Assert.Equal(7, x.GetUITexts().Length);
	}
}

public class ResourceFormTests
{
	[Fact]
	public void ShowsTheModulePicture()
	{
		using (FRMRES f = new FRMRES())
		{
			f.Show();
			PictureBox pic = (PictureBox)f.Controls["picExcel11"];
			Assert.Equal(new System.Drawing.Size(18, 18), pic.Image.Size);
		}
	}
}
