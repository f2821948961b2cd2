namespace ZALNERO.SuiteCommon.SuiteUi
{
	partial class SessionListItem
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBox1 = new ZALNERO.Common.UI.CheckBox();
			this.label1 = new ZALNERO.Common.UI.Label();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.Appearance = System.Windows.Forms.Appearance.Normal;
			this.checkBox1.AutoSize = true;
			this.checkBox1.ForeColor = System.Drawing.Color.White;
			this.checkBox1.Image = null;
			this.checkBox1.Location = new System.Drawing.Point(3, 3);
			this.checkBox1.MinimumSize = new System.Drawing.Size(0, 0);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(15, 14);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.UseVisualStyleBackColor = false;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			this.checkBox1.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.checkBox1.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label1.BorderWidth = 1F;
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Location = new System.Drawing.Point(24, 3);
			this.label1.Name = "label1";
			this.label1.PaintType = ZALNERO.Common.UI.Label.PaintTypes.ColorBorder;
			this.label1.RequiredIndicatorAlign = System.Drawing.ContentAlignment.TopRight;
			this.label1.Size = new System.Drawing.Size(34, 14);
			this.label1.SubIndicatorItem01 = true;
			this.label1.SubText = "";
			this.label1.SubTextColor = System.Drawing.Color.DarkGray;
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			this.label1.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.label1.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// SessionListItem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBox1);
			this.Name = "SessionListItem";
			this.Size = new System.Drawing.Size(127, 22);
			this.Click += new System.EventHandler(this.SessionListItem_Click);
			this.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private ZALNERO.Common.UI.Label label1;
		private ZALNERO.Common.UI.CheckBox checkBox1;
	}
}
