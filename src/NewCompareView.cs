/*
 * Dialog form that asks for a view name to save a compare result under. The OK handler trims the
 * text box and stores it in m_viewName, which callers read through ViewName after closing. Each
 * button handler sets DialogResult and disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModelCompare2
{
	public class NewCompareView : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_OKBt;
        private System.Windows.Forms.Button m_CancelBt;
        private string m_viewName;
        private System.Windows.Forms.TextBox m_viewNameTxt;
        /// <summary>
        /// Null until OK is clicked; afterwards holds the trimmed text, which may be empty when the
        /// result was Cancel.
        /// </summary>
        public string ViewName
        {
            get 
            {
                return m_viewName;
            }
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NewCompareView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_viewNameTxt = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_OKBt = new System.Windows.Forms.Button();
            this.m_CancelBt = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "View Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_viewNameTxt
            // 
            this.m_viewNameTxt.Location = new System.Drawing.Point(112, 17);
            this.m_viewNameTxt.Name = "m_viewNameTxt";
            this.m_viewNameTxt.Size = new System.Drawing.Size(280, 20);
            this.m_viewNameTxt.TabIndex = 0;
            this.m_viewNameTxt.Text = "";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.m_viewNameTxt);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 48);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Save the compare result in a view";
            // 
            // m_OKBt
            // 
            this.m_OKBt.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKBt.Location = new System.Drawing.Point(328, 64);
            this.m_OKBt.Name = "m_OKBt";
            this.m_OKBt.TabIndex = 1;
            this.m_OKBt.Text = "OK";
            this.m_OKBt.Click += new System.EventHandler(this.OKBt_Click);
            // 
            // m_CancelBt
            // 
            this.m_CancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBt.Location = new System.Drawing.Point(248, 64);
            this.m_CancelBt.Name = "m_CancelBt";
            this.m_CancelBt.TabIndex = 3;
            this.m_CancelBt.Text = "Cancel";
            this.m_CancelBt.Click += new System.EventHandler(this.m_CancelBt_Click);
            // 
            // NewCompareView
            // 
            this.AcceptButton = this.m_OKBt;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_CancelBt;
            this.ClientSize = new System.Drawing.Size(416, 94);
            this.Controls.Add(this.m_CancelBt);
            this.Controls.Add(this.m_OKBt);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "NewCompareView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Compare Result";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void OKBt_Click(object sender, System.EventArgs e)
        {
            m_viewName = this.m_viewNameTxt.Text.Trim();
            // A blank or whitespace-only name is reported as Cancel, so callers see OK only with a
            // non-empty ViewName.
            if (m_viewName.Length == 0)
            {
                DialogResult = DialogResult.Cancel;
                Dispose();
                return;
            }

            DialogResult = DialogResult.OK;
            Dispose();
        }

        private void m_CancelBt_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Dispose();
            return;
        }
    }
}
