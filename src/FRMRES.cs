/*
 * Shows a small form holding one picture box whose image is loaded from the form's resource set
 * under "picExcel11.Image". The box sizes itself to that image, and the form stays out of the
 * taskbar.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace SyraVik {
	/// <summary>
	/// リソース表示Form
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form {
		private System.Windows.Forms.PictureBox picExcel11;
		private System.ComponentModel.Container components = null;

		public FRMRES() {
			//
			// Windows フォーム デザイナ サポートに必要なメソッドです。
			//
			InitializeComponent();
		}
		protected override void Dispose( bool disposing ) {
			// The designer container is released only on an explicit dispose, not on the finalizer
			// path.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			ResourceManager resources = new ResourceManager(typeof(SyraVik.FRMRES));
						this.picExcel11 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picExcel11
            // 
			this.picExcel11.Image = ((System.Drawing.Image)(resources.GetObject("picExcel11.Image")));
			this.picExcel11.Location = new System.Drawing.Point(24, 24);
			this.picExcel11.Name = "picExcel11";
			this.picExcel11.Size = new System.Drawing.Size(18, 18);
			this.picExcel11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picExcel11.TabIndex = 0;
			this.picExcel11.TabStop = false;
			// 
            // FRMRES
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(picExcel11);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-Excell11a";
			this.ResumeLayout(false);
        }
		#endregion
	}
}
