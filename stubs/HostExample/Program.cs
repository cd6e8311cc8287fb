// The host example: a short stand-in for the host viewer program, which can't be had here. It loads
// the add-in as the host does and shows in one window the add-in's command-bar button and the
// viewer's state: the parts (a click picks one), the last compare display and the views.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Extensibility;
using Actify.SpinFirePro;
using Actify.XView3D;

namespace HostExample
{
    class HostForm : Form
    {
        private Actify.SpinFirePro.Application m_app;
        private XView m_view;
        private List<Button> m_commandBts = new List<Button>();
        private ListBox m_partsLb = new ListBox();
        private Label m_compareLb = new Label();
        private ListBox m_viewsLb = new ListBox();

        public HostForm(Actify.SpinFirePro.Application app, XView view)
        {
            m_app = app;
            m_view = view;
            Text = "Host viewer";
            ClientSize = new Size(440, 330);

            foreach (SFCommandBarButton cmd in app.Buttons)
            {
                Button bt = new Button();
                bt.Text = cmd.Caption;
                bt.Tag = cmd;
                bt.Bounds = new Rectangle(8 + 128 * m_commandBts.Count, 8, 120, 24);
                bt.Click += new EventHandler(m_commandBt_Click);
                m_commandBts.Add(bt);
                Controls.Add(bt);
            }
            AddLabel("Parts (click one to pick it):", 40);
            m_partsLb.Bounds = new Rectangle(8, 58, 424, 110);
            m_partsLb.MouseClick += new MouseEventHandler(m_partsLb_MouseClick);
            m_compareLb.Bounds = new Rectangle(8, 174, 424, 32);
            AddLabel("Views:", 210);
            m_viewsLb.Bounds = new Rectangle(8, 228, 424, 94);
            Controls.AddRange(new Control[] { m_partsLb, m_compareLb, m_viewsLb });

            m_view.Changed += new EventHandler(m_view_Changed);
        }

        private void AddLabel(string text, int top)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.Bounds = new Rectangle(8, top, 424, 16);
            Controls.Add(lb);
        }

        public void RefreshView()
        {
            foreach (Button bt in m_commandBts)
                bt.Enabled = ((SFCommandBarButton)bt.Tag).enabled;

            m_partsLb.Items.Clear();
            foreach (sf_node node in m_view.Parts)
            {
                string set = "";
                foreach (KeyValuePair<int, List<sf_node>> compareSet in m_view.CompareSets)
                    if (compareSet.Value.Contains(node))
                        set += " in compare set " + compareSet.Key;
                m_partsLb.Items.Add(node.Name + (node.Hidden ? "  hidden" : "  shown") + set);
            }
            m_compareLb.Text = "Compare display: " + (m_view.CompareDisplay == "" ? "none" : m_view.CompareDisplay);
            m_viewsLb.Items.Clear();
            foreach (XView.View view in m_view.Views)
                m_viewsLb.Items.Add(view.ID + "  " + view.Name);
        }

        private void m_commandBt_Click(object sender, EventArgs e)
        {
            m_app.ExecuteCommand(((SFCommandBarButton)((Button)sender).Tag).ID);
        }

        private void m_partsLb_MouseClick(object sender, MouseEventArgs e)
        {
            int index = m_partsLb.IndexFromPoint(e.Location);
            if (index >= 0)
                m_view.ClickPart(m_view.Parts[index]);
        }

        private void m_view_Changed(object sender, EventArgs e)
        {
            RefreshView();
        }

        [STAThread]
        static void Main(string[] args)
        {
            XView view = new XView(args);
            Actify.SpinFirePro.Application app = new Actify.SpinFirePro.Application();
            ModelCompare2.Connect addIn = new ModelCompare2.Connect();
            Array custom = new object[0];
            addIn.OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            addIn.OnStartupComplete(ref custom);

            HostForm form = new HostForm(app, view);
            app.ActivateDocument(new SFReaderDocument("Model", view));
            form.RefreshView();
            System.Windows.Forms.Application.Run(form);

            addIn.OnBeginShutdown(ref custom);
            addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }
    }
}
