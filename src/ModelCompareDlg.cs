/*
 * A tool window binds to the active document's 3D viewer, lets the user pick parts into two
 * compare sets, and asks the viewer to color the added or removed material between them.
 * setContext hooks the viewer's pick events and records the scene's starting geometry state in a
 * restore view. An Add button puts the dialog in a pick mode held in m_selectNode; the next pick
 * event adds that part to the matching list box and to viewer compare set 3 or 4, hides it, and
 * ends pick mode. Compare shows the parts again and sets m_compareSetFlag. From then on
 * UpdateCompareDisplay passes the set IDs and the color buttons' colors to the viewer, and Invert,
 * the color buttons and the check box all re-run it. Finish saves the result as a named view, and
 * both Finish and Close restore the starting state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace ModelCompare2
{
	/// <summary>
	/// Both Finish and Close hide the form rather than close it, so the same instance can be bound
	/// again through setContext.
	/// </summary>
	public class ModelCompareDlg : System.Windows.Forms.Form
	{
        private Actify.SpinFirePro.Application                 m_spinfireApp;
        /// <summary>
        /// All scene, view, picking and compare calls go through this viewer, and its Pick and
        /// HilightedPart events drive adding parts.
        /// </summary>
        private Actify.XView3D.XView                           m_currentXV;
        private System.Windows.Forms.Label                     m_currentDocNameLb;
        private System.Windows.Forms.Button m_CancelBt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListBox m_compareSet1;
        private System.Windows.Forms.ListBox m_compareSet2;
		private System.Windows.Forms.Button m_OkBt;
        private System.Windows.Forms.Button m_CompareBt;
		private System.Windows.Forms.Button m_Add1Bt;
        private System.Windows.Forms.Button m_Remove1Bt;
        private System.Windows.Forms.Button m_Remove2Bt;
        private System.Windows.Forms.CheckBox m_ShowRemovedMatCheck;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button m_AddMatColBt;
        private System.Windows.Forms.Button m_RemMatColBt;
        private System.Windows.Forms.Button m_UnchangedMatColBt;
		private System.Windows.Forms.Button m_InvertSetBt;

        private System.Windows.Forms.Label m_resultExplain;
        private System.Windows.Forms.Button m_Add2Bt;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Which list the next picked part goes to; None means no pick mode is active and pick
        /// events are ignored.
        /// </summary>
        public enum SelectNode:int
        {
            SelectNode_None = 0,
            SelectNode_Set1,
            SelectNode_Set2
        }
        private SelectNode				                        m_selectNode = ModelCompareDlg.SelectNode.SelectNode_None;
        /// <summary>
        /// Holds -1 until setContext creates the view with the scene's starting geometry state.
        /// Close, Finish and both Remove handlers apply it.
        /// </summary>
        private int                                     m_restoreViewID = - 1;
        /// <summary>
        /// The two compare-set IDs passed to the compare calls. They always hold 3 and 4 in some
        /// order, while the parts of set #1 always stay in the viewer's set 3 and those of set #2
        /// in set 4. UpdateCompareExplain tests for 3 to choose its wording, so other values would
        /// make the text wrong.
        /// </summary>
        private int                                     m_firstSetID    = 3;
        private int                                     m_secondSetID   = 4;
        /// <summary>
        /// When true, Finish keeps the starting view under the name "Start" instead of deleting it.
        /// </summary>
        private bool                                    m_createReturnView  = true;
        /// <summary>
        /// Re-entry guard for the two SelectedIndexChanged handlers, each of which changes the
        /// other list's selection.
        /// </summary>
        private bool                                    m_selectPrg     = false;
        /// <summary>
        /// Set by Compare only when both lists have parts. Until then UpdateCompareDisplay changes
        /// only the explanation text, not the viewer.
        /// </summary>
        private bool                                    m_compareSetFlag    = false;

        public ModelCompareDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.m_CancelBt = new System.Windows.Forms.Button();
            this.m_currentDocNameLb = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_compareSet1 = new System.Windows.Forms.ListBox();
            this.m_Remove1Bt = new System.Windows.Forms.Button();
            this.m_Add1Bt = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_Remove2Bt = new System.Windows.Forms.Button();
            this.m_Add2Bt = new System.Windows.Forms.Button();
            this.m_compareSet2 = new System.Windows.Forms.ListBox();
            this.m_OkBt = new System.Windows.Forms.Button();
            this.m_CompareBt = new System.Windows.Forms.Button();
            this.m_ShowRemovedMatCheck = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_UnchangedMatColBt = new System.Windows.Forms.Button();
            this.m_RemMatColBt = new System.Windows.Forms.Button();
            this.m_AddMatColBt = new System.Windows.Forms.Button();
            this.m_InvertSetBt = new System.Windows.Forms.Button();
            this.m_resultExplain = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_CancelBt
            // 
            this.m_CancelBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelBt.Location = new System.Drawing.Point(352, 248);
            this.m_CancelBt.Name = "m_CancelBt";
            this.m_CancelBt.TabIndex = 0;
            this.m_CancelBt.Text = "Close";
            this.m_CancelBt.Click += new System.EventHandler(this.CancelBt_Click);
            // 
            // m_currentDocNameLb
            // 
            this.m_currentDocNameLb.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.m_currentDocNameLb.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_currentDocNameLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_currentDocNameLb.Location = new System.Drawing.Point(120, 8);
            this.m_currentDocNameLb.Name = "m_currentDocNameLb";
            this.m_currentDocNameLb.Size = new System.Drawing.Size(304, 16);
            this.m_currentDocNameLb.TabIndex = 1;
            this.m_currentDocNameLb.Text = "label1";
            this.m_currentDocNameLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Current Document:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_compareSet1);
            this.groupBox1.Controls.Add(this.m_Remove1Bt);
            this.groupBox1.Controls.Add(this.m_Add1Bt);
            this.groupBox1.Location = new System.Drawing.Point(8, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(416, 80);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Compare Set #1";
            // 
            // m_compareSet1
            // 
            this.m_compareSet1.Location = new System.Drawing.Point(8, 16);
            this.m_compareSet1.Name = "m_compareSet1";
            this.m_compareSet1.Size = new System.Drawing.Size(320, 56);
            this.m_compareSet1.TabIndex = 3;
            this.m_compareSet1.SelectedIndexChanged += new System.EventHandler(this.compareSet1_SelectedIndexChanged);
            // 
            // m_Remove1Bt
            // 
            this.m_Remove1Bt.Enabled = false;
            this.m_Remove1Bt.Location = new System.Drawing.Point(336, 48);
            this.m_Remove1Bt.Name = "m_Remove1Bt";
            this.m_Remove1Bt.Size = new System.Drawing.Size(72, 23);
            this.m_Remove1Bt.TabIndex = 2;
            this.m_Remove1Bt.Text = "Remove";
            this.m_Remove1Bt.Click += new System.EventHandler(this.Remove1Bt_Click);
            // 
            // m_Add1Bt
            // 
            this.m_Add1Bt.Location = new System.Drawing.Point(336, 16);
            this.m_Add1Bt.Name = "m_Add1Bt";
            this.m_Add1Bt.Size = new System.Drawing.Size(72, 23);
            this.m_Add1Bt.TabIndex = 1;
            this.m_Add1Bt.Text = "Add ...";
            this.m_Add1Bt.Click += new System.EventHandler(this.m_Add1Bt_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_Remove2Bt);
            this.groupBox2.Controls.Add(this.m_Add2Bt);
            this.groupBox2.Controls.Add(this.m_compareSet2);
            this.groupBox2.Location = new System.Drawing.Point(8, 112);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(416, 80);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Compare Set #2";
            // 
            // m_Remove2Bt
            // 
            this.m_Remove2Bt.Enabled = false;
            this.m_Remove2Bt.Location = new System.Drawing.Point(336, 48);
            this.m_Remove2Bt.Name = "m_Remove2Bt";
            this.m_Remove2Bt.Size = new System.Drawing.Size(72, 23);
            this.m_Remove2Bt.TabIndex = 6;
            this.m_Remove2Bt.Text = "Remove";
            this.m_Remove2Bt.Click += new System.EventHandler(this.Remove2Bt_Click);
            // 
            // m_Add2Bt
            // 
            this.m_Add2Bt.Location = new System.Drawing.Point(336, 16);
            this.m_Add2Bt.Name = "m_Add2Bt";
            this.m_Add2Bt.Size = new System.Drawing.Size(72, 23);
            this.m_Add2Bt.TabIndex = 5;
            this.m_Add2Bt.Text = "Add ...";
            this.m_Add2Bt.Click += new System.EventHandler(this.m_Add2Bt_Click);
            // 
            // m_compareSet2
            // 
            this.m_compareSet2.Location = new System.Drawing.Point(8, 16);
            this.m_compareSet2.Name = "m_compareSet2";
            this.m_compareSet2.Size = new System.Drawing.Size(320, 56);
            this.m_compareSet2.TabIndex = 4;
            this.m_compareSet2.SelectedIndexChanged += new System.EventHandler(this.compareSet2_SelectedIndexChanged);
            // 
            // m_OkBt
            // 
            this.m_OkBt.Location = new System.Drawing.Point(272, 248);
            this.m_OkBt.Name = "m_OkBt";
            this.m_OkBt.TabIndex = 5;
            this.m_OkBt.Text = "Finish";
            this.m_OkBt.Click += new System.EventHandler(this.OkBt_Click);
            // 
            // m_CompareBt
            // 
            this.m_CompareBt.Enabled = false;
            this.m_CompareBt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_CompareBt.ForeColor = System.Drawing.Color.Maroon;
            this.m_CompareBt.Location = new System.Drawing.Point(160, 248);
            this.m_CompareBt.Name = "m_CompareBt";
            this.m_CompareBt.Size = new System.Drawing.Size(104, 23);
            this.m_CompareBt.TabIndex = 6;
            this.m_CompareBt.Text = "Compare Sets";
            this.m_CompareBt.Click += new System.EventHandler(this.CompareBt_Click);
            // 
            // m_ShowRemovedMatCheck
            // 
            this.m_ShowRemovedMatCheck.Location = new System.Drawing.Point(8, 16);
            this.m_ShowRemovedMatCheck.Name = "m_ShowRemovedMatCheck";
            this.m_ShowRemovedMatCheck.Size = new System.Drawing.Size(160, 23);
            this.m_ShowRemovedMatCheck.TabIndex = 7;
            this.m_ShowRemovedMatCheck.Text = "Display Removed Material";
            this.m_ShowRemovedMatCheck.CheckedChanged += new System.EventHandler(this.ShowRemovedMatCheck_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_UnchangedMatColBt);
            this.groupBox3.Controls.Add(this.m_RemMatColBt);
            this.groupBox3.Controls.Add(this.m_AddMatColBt);
            this.groupBox3.Controls.Add(this.m_ShowRemovedMatCheck);
            this.groupBox3.Location = new System.Drawing.Point(8, 192);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(416, 48);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Material Options";
            // 
            // m_UnchangedMatColBt
            // 
            this.m_UnchangedMatColBt.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.m_UnchangedMatColBt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_UnchangedMatColBt.Location = new System.Drawing.Point(328, 16);
            this.m_UnchangedMatColBt.Name = "m_UnchangedMatColBt";
            this.m_UnchangedMatColBt.TabIndex = 10;
            this.m_UnchangedMatColBt.Text = "Unchanged";
            this.m_UnchangedMatColBt.Click += new System.EventHandler(this.UnchangedMatColBt_Click);
            // 
            // m_RemMatColBt
            // 
            this.m_RemMatColBt.BackColor = System.Drawing.Color.Red;
            this.m_RemMatColBt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_RemMatColBt.Location = new System.Drawing.Point(248, 16);
            this.m_RemMatColBt.Name = "m_RemMatColBt";
            this.m_RemMatColBt.TabIndex = 9;
            this.m_RemMatColBt.Text = "Removed";
            this.m_RemMatColBt.Click += new System.EventHandler(this.RemMatColBt_Click);
            // 
            // m_AddMatColBt
            // 
            this.m_AddMatColBt.BackColor = System.Drawing.Color.Blue;
            this.m_AddMatColBt.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_AddMatColBt.Location = new System.Drawing.Point(176, 16);
            this.m_AddMatColBt.Name = "m_AddMatColBt";
            this.m_AddMatColBt.Size = new System.Drawing.Size(64, 23);
            this.m_AddMatColBt.TabIndex = 8;
            this.m_AddMatColBt.Text = "Added";
            this.m_AddMatColBt.Click += new System.EventHandler(this.AddMatColBt_Click);
            // 
            // m_InvertSetBt
            // 
            this.m_InvertSetBt.Location = new System.Drawing.Point(8, 248);
            this.m_InvertSetBt.Name = "m_InvertSetBt";
            this.m_InvertSetBt.Size = new System.Drawing.Size(112, 23);
            this.m_InvertSetBt.TabIndex = 9;
            this.m_InvertSetBt.Text = "Invert Compare";
            this.m_InvertSetBt.Click += new System.EventHandler(this.InvertSetBt_Click);
            // 
            // m_resultExplain
            // 
            this.m_resultExplain.BackColor = System.Drawing.Color.LemonChiffon;
            this.m_resultExplain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_resultExplain.CausesValidation = false;
            this.m_resultExplain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_resultExplain.Location = new System.Drawing.Point(8, 280);
            this.m_resultExplain.Name = "m_resultExplain";
            this.m_resultExplain.Size = new System.Drawing.Size(416, 48);
            this.m_resultExplain.TabIndex = 10;
            this.m_resultExplain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ModelCompareDlg
            // 
            this.AcceptButton = this.m_OkBt;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_CancelBt;
            this.ClientSize = new System.Drawing.Size(434, 336);
            this.ControlBox = false;
            this.Controls.Add(this.m_resultExplain);
            this.Controls.Add(this.m_InvertSetBt);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.m_CompareBt);
            this.Controls.Add(this.m_OkBt);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_currentDocNameLb);
            this.Controls.Add(this.m_CancelBt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelCompareDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Model Compare 2.0";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Binds the dialog to the active document and its viewer. The viewer events are first
        /// unhooked from the previous viewer, so each reaches the dialog once however often it is
        /// opened.
        /// </summary>
        public void setContext(Actify.SpinFirePro.Application app, Actify.XView3D.IXView xv)
        {
            // Remove this dialog's handlers from the previously bound viewer before the new one is
            // subscribed.
            if(m_currentXV != null)
            {
                m_currentXV.Pick -= new Actify.XView3D.PickEventHandler(m_currentXV_Pick);
                m_currentXV.HilightedPart -= new Actify.XView3D.HilightedPartEventHandler(m_currentXV_HilightedPart);
            }
            m_spinfireApp = app;
            // xv must be an XView. Otherwise the cast yields null and the subscription on the next
            // line throws.
            m_currentXV = xv as Actify.XView3D.XView;
            m_currentXV.Pick += new Actify.XView3D.PickEventHandler(m_currentXV_Pick);
            m_currentXV.HilightedPart += new Actify.XView3D.HilightedPartEventHandler(m_currentXV_HilightedPart);

            m_currentDocNameLb.Text = m_spinfireApp.ActiveDocument.Name;
            // The state is captured before any part is hidden, so the view records the scene as
            // the user left it.
            m_restoreViewID = m_currentXV.NewView();
            m_currentXV.ViewCaptureGeoState( m_restoreViewID, m_currentXV.SceneGetRootNode() );
            // A newly bound document starts with no active comparison.
            m_compareSetFlag = false;
            updateUI();
        }

        /// <summary>
        /// The Close button has two roles. During pick mode it only leaves pick mode and re-enables
        /// the controls. Otherwise it undoes the whole session and hides the form.
        /// </summary>
        private void CancelBt_Click(object sender, System.EventArgs e)
        {
            if(m_selectNode != SelectNode.SelectNode_None)
            {
                m_selectNode = SelectNode.SelectNode_None;
                m_Add1Bt.Text = "Add";
                m_Add2Bt.Text = "Add";
                m_currentXV.PickingType( "NONE" );
                m_Remove1Bt.Enabled = false;
                m_Remove2Bt.Enabled = false;
                m_CompareBt.Enabled = true;
                m_Add1Bt.Enabled = true;
                m_Add2Bt.Enabled = true;
                m_AddMatColBt.Enabled = true;
                m_AddMatColBt.Enabled = true;
                m_UnchangedMatColBt.Enabled = true;
                
            } else 
            {
                // Parts must be shown again before the lists are cleared, because
                // ApplyCompareSetNodes finds the nodes through the list items.
                ApplyCompareSetNodes(false);

                this.m_compareSet2.Items.Clear();
                this.m_compareSet1.Items.Clear();

	            m_currentXV.CompareSetClear();

                // The start view is applied and then deleted, so m_restoreViewID no longer names a
                // view until setContext creates a new one.
                m_currentXV.ViewApply( m_restoreViewID ,0);
                m_currentXV.ViewDelete( m_restoreViewID );

                this.Hide();

                m_currentXV.PickingType( "NONE" );
            }
        }


        /// <summary>
        /// Shows the node behind every item of both lists (hide=false) or hides it (hide=true),
        /// resolving each stored id with SceneGetSFNodeFromID.
        /// </summary>
        private void ApplyCompareSetNodes(bool hide)
        {
            foreach( ModelCompareNodeItem item in m_compareSet1.Items)
            {
                Actify.XView3D.sf_node  node = m_currentXV.SceneGetSFNodeFromID(item.m_id, 0) as Actify.XView3D.sf_node;
                node.Hide( hide );
            }

     
            foreach( ModelCompareNodeItem item in m_compareSet2.Items)
            {
                Actify.XView3D.sf_node  node = m_currentXV.SceneGetSFNodeFromID(item.m_id, 0) as Actify.XView3D.sf_node;
                node.Hide(hide);
            }

        }

        /// <summary>
        /// Asks for a view name and stops if the name dialog is not confirmed. Otherwise the
        /// current geometry state, including any comparison coloring, is captured before the sets
        /// are cleared and the start view is applied.
        /// </summary>
        private void OkBt_Click(object sender, System.EventArgs e)
        {
            NewCompareView  viewDlg = new NewCompareView();
            if(viewDlg.ShowDialog(this) == DialogResult.OK)
            {
                int id = m_currentXV.NewView();
                m_currentXV.ViewCaptureGeoState( id,m_currentXV.SceneGetRootNode() );
                m_currentXV.ViewSetName( id , viewDlg.ViewName );

                // The lists and the viewer's compare sets are cleared only after the named view
                // has captured the result.
                this.m_compareSet2.Items.Clear();
                this.m_compareSet1.Items.Clear();

                m_currentXV.CompareSetClear();

                m_currentXV.ViewApply( m_restoreViewID ,0);
                // The start view is applied in both branches, so after Finish the scene looks as
                // it did before the session whichever branch runs.
                if(m_createReturnView)
                {
                   m_currentXV.ViewSetName( m_restoreViewID, "Start" );
                }
                else
                {
                    m_currentXV.ViewDelete( m_restoreViewID );
                }

				this.Hide();
                m_currentXV.PickingType( "None" );
            }
            viewDlg.Dispose();
        }

        /// <summary>
        /// Compare and the removed-material check box are enabled only while both lists hold parts.
        /// Each Remove button is enabled only while its own list has a selected item.
        /// </summary>
        private void updateUI()
        {
            if(this.m_compareSet1.Items.Count > 0 && m_compareSet2.Items.Count > 0)
            {
                this.m_CompareBt.Enabled = true;
                m_ShowRemovedMatCheck.Enabled = true;
                m_InvertSetBt.Enabled = true;
            }
            else
            {
                this.m_CompareBt.Enabled = false;
                m_ShowRemovedMatCheck.Enabled = false;
                m_InvertSetBt.Enabled = true;
            }

            if(this.m_compareSet1.Items.Count == 0 || this.m_compareSet1.SelectedIndex == -1)
            {
                m_Remove1Bt.Enabled = false;
            }
            else
            {
                m_Remove1Bt.Enabled = true;
            }

            if(this.m_compareSet2.Items.Count == 0 || this.m_compareSet2.SelectedIndex == -1)
            {
                m_Remove2Bt.Enabled = false;
            }
            else
            {
                m_Remove2Bt.Enabled = true;
            }

        }

        /// <summary>
        /// Switches Finish, Invert, the check box and the three color buttons together. The Add
        /// handlers call it with false on entering pick mode.
        /// </summary>
        private void enableCompare(bool flag)
        {
            m_OkBt.Enabled = flag;
            m_InvertSetBt.Enabled = flag;
            m_ShowRemovedMatCheck.Enabled = flag;
			m_AddMatColBt.Enabled = flag;
			m_RemMatColBt.Enabled = flag;
			m_UnchangedMatColBt.Enabled = flag;
        }


        /// <summary>
        /// Works as a toggle. The first press enters pick mode for set #1, relabels the button
        /// "Stop" and disables the other Add, Compare and Close buttons. A press while in that mode
        /// leaves it without adding anything.
        /// </summary>
        private void m_Add1Bt_Click(object sender, System.EventArgs e)
        {
            if(m_selectNode == SelectNode.SelectNode_Set1)
            {
                m_selectNode = SelectNode.SelectNode_None;
                m_Add1Bt.Text = "Add";
                m_Remove1Bt.Enabled = false;
                m_Remove2Bt.Enabled = false;
                m_CompareBt.Enabled = true;
                m_Add2Bt.Enabled = true;
                m_Add1Bt.Enabled = true;
                m_AddMatColBt.Enabled = true;
                m_RemMatColBt.Enabled = true;
                m_UnchangedMatColBt.Enabled = true;
                m_CancelBt.Enabled = true;
                m_currentXV.PickingType( "NONE" );
            } else 
            {
                m_Add1Bt.Enabled = true;
                m_Add2Bt.Enabled = false;
                m_CompareBt.Enabled = false;
                m_Add1Bt.Text = "Stop";
                m_CancelBt.Enabled = false;

                enableCompare(false);
                
                m_selectNode = SelectNode.SelectNode_Set1;
                // "PARTS" makes the viewer raise pick events for parts, which the two event
                // handlers turn into list entries.
                m_currentXV.PickingType( "PARTS" );
                m_resultExplain.Text = "Select parts to be added to the 'Compare Set #1'";
            }

        }

        private void m_Add2Bt_Click(object sender, System.EventArgs e)
        {
            if(m_selectNode == SelectNode.SelectNode_Set2)
            {
                m_selectNode = SelectNode.SelectNode_None;
                m_Add2Bt.Text = "Add";
                m_Remove1Bt.Enabled = false;
                m_Remove2Bt.Enabled = false;
                m_CompareBt.Enabled = true;
                m_Add2Bt.Enabled = true;
                m_Add1Bt.Enabled = true;
                m_AddMatColBt.Enabled = true;
                m_RemMatColBt.Enabled = true;
                m_UnchangedMatColBt.Enabled = true;
                m_CancelBt.Enabled = true;
                m_currentXV.PickingType( "NONE" );
            } else 
            {
                m_Add2Bt.Enabled = true;
                m_Add1Bt.Enabled = false;
                m_Add2Bt.Text = "Stop";
                m_CompareBt.Enabled = false;
                m_CancelBt.Enabled = false;

                enableCompare(false);
          
                m_selectNode = SelectNode.SelectNode_Set2;
                m_currentXV.PickingType( "PARTS" );
                m_resultExplain.Text = "Select parts to be added to the 'Compare Set #2'";
            }
        }

        /// <summary>
        /// Adds the highlighted part to the set chosen by m_selectNode. Events where flag is false,
        /// or with the id "0", are ignored. Picking is turned off first, so each Add press yields
        /// at most one part.
        /// </summary>
        private void m_currentXV_HilightedPart(string InstanceGuid, int elementId, bool flag)
        {
            if( flag == false  ||  InstanceGuid == "0" )
                return;
  
            m_currentXV.PickingType( "None" );  
            m_Remove1Bt.Enabled = false;
            m_Remove2Bt.Enabled = false;
            m_Add2Bt.Enabled = true ;
            m_Add1Bt.Enabled = true;
            m_AddMatColBt.Enabled = true;
            m_RemMatColBt.Enabled = true;
            m_UnchangedMatColBt.Enabled = true;


            switch( m_selectNode )
            {
                case SelectNode.SelectNode_Set1:
                {
                    Actify.XView3D.sf_node node;
                    node = m_currentXV.SceneGetSFNodeFromID(InstanceGuid, 0) as Actify.XView3D.sf_node;
                    // The list item keeps the instance id, so Remove and ApplyCompareSetNodes can
                    // find the node again later.
                    m_compareSet1.Items.Add(new ModelCompareNodeItem(node.Name, InstanceGuid) );
                    
                    // Set #1 always goes to viewer set 3, whatever m_firstSetID holds. Invert only
                    // swaps the IDs given to the compare calls.
                    this.m_currentXV.CompareSetAdd( 3, node ); 
                    // The part stays hidden until Compare, Close or a Remove shows it again.
                    node.Hide( true );
                    
                    m_Add2Bt.Enabled = true;
                    m_Add1Bt.Text = "Add";
                    m_CancelBt.Enabled = true;
                    // The status text starts with the instance id, then the part name.
                    m_resultExplain.Text = (InstanceGuid + " Part '" 
                        + node.Name + "' succesfully added to the 'Compare Set #1'");
                    break;
               }


                case SelectNode.SelectNode_Set2:
                {
                    Actify.XView3D.sf_node node;
                    node = m_currentXV.SceneGetSFNodeFromID(InstanceGuid, 0) as Actify.XView3D.sf_node;
                    m_compareSet2.Items.Add(new ModelCompareNodeItem(node.Name, InstanceGuid) );
                    
                    this.m_currentXV.CompareSetAdd( 4, node ); 
                    node.Hide( true );
                    
                    m_Add1Bt.Enabled = true;
                    m_Add2Bt.Text = "Add";
                    m_CancelBt.Enabled = true;
                    m_resultExplain.Text = (InstanceGuid + " Part '" 
                        + node.Name + "' succesfully added to the 'Compare Set #2'");
                    break;
               }

               // With no pick mode active, the controls are re-enabled and picking is off, but the
               // caption and selection state are left as they are.
               case SelectNode.SelectNode_None:
               return;
            }


            // Ending pick mode here limits each Add press to a single part.
            m_selectNode = SelectNode.SelectNode_None;
            updateUI();

        }

        /// <summary>
        /// Does the same as HilightedPart for the Pick event, which supplies a scene node id.
        /// Unlike HilightedPart, it leaves the picking type and the Add button captions unchanged.
        /// Once one part is added, m_selectNode is None, so later picks return at once.
        /// </summary>
        private void m_currentXV_Pick(int id)
        {
            string      InstanceGuid;
            Actify.XView3D.sf_node  node;
            switch( m_selectNode )
            {
                case SelectNode.SelectNode_Set1:
               {
                    node = m_currentXV.SceneGetNodeFromID( id ) as Actify.XView3D.sf_node;
                    int level = 0;
                    // Turns the session node id into the permanent string id, the same form
                    // HilightedPart receives, which the list item stores.
                    node.GetPermanentID(out InstanceGuid, out level);
                    
                    m_compareSet1.Items.Add(new ModelCompareNodeItem(node.Name, InstanceGuid) );
                    
                    this.m_currentXV.CompareSetAdd( 3, node ); 

                    node.Hide( true );
                    
                    m_Add1Bt.Enabled = true;
                    m_resultExplain.Text = "Part '" + node.Name + "' succesfully added to the 'Compare Set #1'";
                    break;
               }


                case SelectNode.SelectNode_Set2:
                {
                    node = m_currentXV.SceneGetNodeFromID( id ) as Actify.XView3D.sf_node;
                    int level = 0;
                    node.GetPermanentID(out InstanceGuid, out level);
                    
                    m_compareSet2.Items.Add(new ModelCompareNodeItem(node.Name, InstanceGuid) );
                    
                    this.m_currentXV.CompareSetAdd( 4, node ); 
                    node.Hide( true );
                    
                    m_Add2Bt.Enabled = true;
                    m_resultExplain.Text = "Part '" + node.Name + "' succesfully added to the 'Compare Set #2'";
                    break;
               }

               case SelectNode.SelectNode_None:
               return;
            }


            m_selectNode = SelectNode.SelectNode_None;
            updateUI();
        }

        /// <summary>
        /// Shows every set part again. If both lists have parts, it marks the comparison active and
        /// grays the caption. The check box handler also calls this method.
        /// </summary>
        private void CompareBt_Click(object sender, System.EventArgs e)
        {
            ApplyCompareSetNodes(false);
            if(m_compareSet1.Items.Count > 0 && m_compareSet2.Items.Count > 0)
            {
                m_compareSetFlag = true;
                m_CompareBt.ForeColor = System.Drawing.Color.Gray;
            }

            UpdateCompareDisplay();
        }
        /// <summary>
        /// For example, with the box unchecked and m_firstSetID 3 the text reads "Currently
        /// displaying Added Material of the 'Compare Set #1' with respect to the 'Compare Set #2'".
        /// </summary>
        private void UpdateCompareExplain()
        {
            m_resultExplain.Text = "Currently displaying ";
            if( m_ShowRemovedMatCheck.Checked )
            {
				m_resultExplain.Text += "Removed Material ";
            } else
            {
				m_resultExplain.Text += "Added Material ";
            }
            if(m_firstSetID == 3)
            {
                m_resultExplain.Text += "of the 'Compare Set #1' with respect to the 'Compare Set #2'";
            }else
            {
                m_resultExplain.Text += "of the 'Compare Set #2' with respect to the 'Compare Set #1'";
            }
        }

        /// <summary>
        /// Rebuilds the explanation text on every call, but calls the viewer only after Compare has
        /// set m_compareSetFlag.
        /// </summary>
        private void UpdateCompareDisplay()
        {
            UpdateCompareExplain();
            if(!m_compareSetFlag) return;
            if( m_ShowRemovedMatCheck.Checked == false )
            {
                // The second set ID is passed before the first, so with the defaults the call
                // receives 4 then 3. Invert reverses this to 3 then 4.
                m_currentXV.CompareShowAddedMaterial( 
                    m_secondSetID, m_firstSetID, m_AddMatColBt.BackColor.R, 
                    m_AddMatColBt.BackColor.G, m_AddMatColBt.BackColor.B,
                    m_UnchangedMatColBt.BackColor.R, m_UnchangedMatColBt.BackColor.G, 
                    m_UnchangedMatColBt.BackColor.B ); 
            } else
            {
                m_currentXV.CompareShowRemovedMaterial( 
                    m_secondSetID, m_firstSetID, m_RemMatColBt.BackColor.R, m_RemMatColBt.BackColor.G, 
                    m_RemMatColBt.BackColor.B,
                    m_UnchangedMatColBt.BackColor.R, m_UnchangedMatColBt.BackColor.G, 
                    m_UnchangedMatColBt.BackColor.B  );
            }
            // Finish, which enableCompare(false) switched off in pick mode, is enabled again only
            // once a comparison has been drawn.
            m_OkBt.Enabled = true;
            m_currentXV.Refresh();
        }

        /// <summary>
        /// Toggling the box switches between added and removed material. Because it runs Compare,
        /// it also starts the comparison when both lists have parts.
        /// </summary>
        private void ShowRemovedMatCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            CompareBt_Click( sender,e );
        }
		
		/// <summary>
		/// The dialog's result is not checked. After a cancel, ColorDialog.Color keeps the preset
		/// value, so the button color and the display stay the same.
		/// </summary>
		private void AddMatColBt_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ColorDialog  colorDlg = new System.Windows.Forms.ColorDialog();


			colorDlg.Color = m_AddMatColBt.BackColor;
			colorDlg.ShowDialog( this ) ;
			m_AddMatColBt.BackColor = colorDlg.Color;
			colorDlg.Dispose();

            UpdateCompareDisplay();
		}

        /// <summary>
        /// Works like AddMatColBt_Click, for the color of removed material.
        /// </summary>
        private void RemMatColBt_Click(object sender, System.EventArgs e)
        {
			System.Windows.Forms.ColorDialog  colorDlg = new System.Windows.Forms.ColorDialog();


			colorDlg.Color = m_RemMatColBt.BackColor;
			colorDlg.ShowDialog( this ) ;
			m_RemMatColBt.BackColor = colorDlg.Color;
			colorDlg.Dispose();

            UpdateCompareDisplay();

        }

        /// <summary>
        /// Works like AddMatColBt_Click, for the color of unchanged material, which both compare
        /// calls use.
        /// </summary>
        private void UnchangedMatColBt_Click(object sender, System.EventArgs e)
        {
			System.Windows.Forms.ColorDialog  colorDlg = new System.Windows.Forms.ColorDialog();


			colorDlg.Color = m_UnchangedMatColBt.BackColor;
			colorDlg.ShowDialog( this ) ;
			m_UnchangedMatColBt.BackColor = colorDlg.Color;
			colorDlg.Dispose();

            UpdateCompareDisplay();
        }

        /// <summary>
        /// The button is enabled only while a list item is selected, which this index lookup relies
        /// on. The part is shown again and taken out of viewer set 3 and the list.
        /// </summary>
        private void Remove1Bt_Click(object sender, System.EventArgs e)
        {

			ModelCompareNodeItem  item = m_compareSet1.Items[m_compareSet1.SelectedIndex] as ModelCompareNodeItem;
            if(item == null) return;
			Actify.XView3D.sf_node node = m_currentXV.SceneGetSFNodeFromID( item.m_id,0 ) as Actify.XView3D.sf_node;
			// The stored id may no longer resolve in the scene. In that case the part is left in
			// both the list and the viewer set.
			if ( null == node )
			{
				System.Windows.Forms.MessageBox.Show( this, "Node cannot be retrieved within the 3D model" );
				return;
			}

			node.Hide( false );
		
			m_currentXV.CompareSetRemove( 3, node );
			m_compareSet1.Items.Remove(item);
            updateUI();

            // The start view is applied again, the remaining set parts are hidden again, and then
            // the comparison is redrawn if one is active.
            m_currentXV.ViewApply( m_restoreViewID ,0);
            ApplyCompareSetNodes(true);

            UpdateCompareDisplay();
            m_currentXV.Refresh();

        }

        /// <summary>
        /// Does the same as Remove1Bt_Click, but for set #2 and viewer set 4.
        /// </summary>
        private void Remove2Bt_Click(object sender, System.EventArgs e)
        {

			ModelCompareNodeItem  item = m_compareSet2.Items[m_compareSet2.SelectedIndex] as ModelCompareNodeItem;
            if(item == null) return;
			Actify.XView3D.sf_node node = m_currentXV.SceneGetSFNodeFromID( item.m_id,0 ) as Actify.XView3D.sf_node;
			if ( null == node )
			{
				System.Windows.Forms.MessageBox.Show( this, "Node cannot be retrieved within the 3D model" );
				return;
			}

			node.Hide( false );
		
			m_currentXV.CompareSetRemove( 4, node );
			m_compareSet2.Items.Remove(item);
            updateUI();

            m_currentXV.ViewApply( m_restoreViewID ,0);
            ApplyCompareSetNodes(true);
            UpdateCompareDisplay();
            m_currentXV.Refresh();

        }

        /// <summary>
        /// Selecting in one list clears the other list's selection, so at most one Remove button is
        /// enabled. m_selectPrg stops that programmatic change from re-entering the other handler.
        /// </summary>
        private void compareSet1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(m_selectPrg) return;
            
            m_selectPrg = true;
            this.m_compareSet2.SelectedIndex = -1;
            updateUI();
            m_selectPrg = false;
        }

        private void compareSet2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(m_selectPrg) return;
            
            m_selectPrg = true;
            this.m_compareSet1.SelectedIndex = -1;
            updateUI();
            m_selectPrg = false;
        }

        /// <summary>
        /// Swaps which viewer set counts as first. For example, 3/4 becomes 4/3, and the text then
        /// names set #2 with respect to set #1. The lists and the viewer's sets stay unchanged.
        /// </summary>
        private void InvertSetBt_Click(object sender, System.EventArgs e)
        {
            if(m_firstSetID == 3)
            {
                m_firstSetID = 4;
                m_secondSetID = 3;
            }else
            {
                m_firstSetID = 3;
                m_secondSetID = 4;
            }
            updateUI();
            UpdateCompareDisplay();
        }
	}
}
