using System.Windows.Forms;

namespace SolnoRex
{
	/// <summary>
	/// Tells that this copy is not registered. Retry checks the registration again.
	/// </summary>
	public class frmUnregistered_warning : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lMessage;
		private System.Windows.Forms.Button btnRetry;
		private System.Windows.Forms.Button btnCancel;

		public frmUnregistered_warning()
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
			this.btnRetry = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lMessage
			// 
			this.lMessage.Location = new System.Drawing.Point(12, 12);
			this.lMessage.Name = "lMessage";
			this.lMessage.Size = new System.Drawing.Size(336, 72);
			this.lMessage.TabIndex = 0;
			this.lMessage.Text = "This copy of Quarovel Charts is not registered and runs in demonstration mode: only the symbols ANZ, BHP, CBA, LLC, QAN, NAB, WOW and TLS open. Retry checks the registration again.";
			// 
			// btnRetry
			// 
			this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnRetry.Location = new System.Drawing.Point(180, 92);
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.Size = new System.Drawing.Size(81, 24);
			this.btnRetry.TabIndex = 1;
			this.btnRetry.Text = "&Retry";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(267, 92);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(81, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmUnregistered_warning
			// 
			this.AcceptButton = this.btnRetry;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 128);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lMessage);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUnregistered_warning";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Quarovel Charts - Not Registered";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
