using System.Windows.Forms;

namespace SolnoRex
{
	/// <summary>
	/// The About box.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lMessage;
		private System.Windows.Forms.Button btnOK;

		public AboutForm()
		{
			this.InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lMessage
			// 
			this.lMessage.Location = new System.Drawing.Point(12, 12);
			this.lMessage.Name = "lMessage";
			this.lMessage.Size = new System.Drawing.Size(336, 72);
			this.lMessage.TabIndex = 0;
			this.lMessage.Text = "Quarovel Charts";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(267, 92);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(81, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(360, 128);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lMessage);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About Quarovel Charts";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
