using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Actify.SpinFirePro;
using Actify.XView3D;
using Xunit;

// The dialogs share Application.OpenForms, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModelCompare2.Tests
{
    /// <summary>
    /// Plays the host through the stand-ins: it connects and starts the add-in as the host does,
    /// with one document whose viewer holds four parts, and activates that document.
    /// </summary>
    class Host : IDisposable
    {
        public XView View = new XView("Bolt", "Nut", "Washer", "Plate");
        public Actify.SpinFirePro.Application App = new Actify.SpinFirePro.Application();
        public SFReaderDocument Doc;

        public Host(bool activate = true)
        {
            Doc = new SFReaderDocument("Model", View);
            Array custom = new object[0];
            Connect addIn = new Connect();
            addIn.OnConnection(App, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            addIn.OnStartupComplete(ref custom);
            if (activate)
                App.ActivateDocument(Doc);
        }

        public SFCommandBarButton Button { get { return App.Buttons[0]; } }

        public Form Dialog
        {
            get { return System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Name == "ModelCompareDlg"); }
        }

        public Form OpenDialog()
        {
            App.ExecuteCommand(Button.ID);
            return Dialog;
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Dialog.Controls.Find(name, true)[0];
        }

        public void Click(string name)
        {
            Get<System.Windows.Forms.Button>(name).PerformClick();
        }

        public sf_node Part(string name)
        {
            return View.Parts.Find(p => p.Name == name);
        }

        /// <summary>
        /// Add ... for the set, then a click on each part in the viewer.
        /// </summary>
        public void Add(int set, params string[] parts)
        {
            foreach (string part in parts)
            {
                Click("m_Add" + set + "Bt");
                View.ClickPart(Part(part));
            }
        }

        public string[] List(int set)
        {
            return Get<ListBox>("m_compareSet" + set).Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        public string Item(string part)
        {
            return part + "(" + Part(part).PermanentID + ")";
        }

        /// <summary>
        /// Answers the next modal form with this title once it shows, from a timer that runs in
        /// its message loop.
        /// </summary>
        public static void Answer(string title, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
                if (form == null)
                    return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Types a digit into the text box, as a user does, then sets its whole text.
        /// </summary>
        public static void Type(TextBox box, string text)
        {
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyPressEventArgs(text[0]) });
            box.Text = text;
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
        }
    }
}
