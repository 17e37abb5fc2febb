using System.Drawing;
using System.Resources;

namespace SyraVik {
	/// <summary>
	/// Holder of this module's resources: the pictures that FRMRES, the module's resource form,
	/// carries in its resources.
	/// </summary>
	public class ResourceMessenger {
		public static readonly ResourceMessenger EPExcelDesc = new ResourceMessenger("picExcel11.Image");
		private Bitmap bmp;
		private ResourceMessenger(string name) {
			bmp = (Bitmap)new ResourceManager(typeof(FRMRES)).GetObject(name);
		}
		public Icon Icon {
			get {
				return Icon.FromHandle(bmp.GetHicon());
			}
		}
	}
}
