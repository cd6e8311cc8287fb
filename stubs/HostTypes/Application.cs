// Stand-in for the host viewer's application automation types, which can't be had here: the
// application, its documents and its command bar. It keeps their state and raises their events;
// the host example and the tests play the host through it. Nothing of the real host is rebuilt.
using System.Collections.Generic;

namespace Actify.SpinFirePro
{
    public delegate void DocumentActivateEventHandler(string documentID);
    public delegate void CommandBarExecuteEventHandler(int ctrlID);

    public interface ISFReaderDocument
    {
        string Name { get; }
        object GetViewerObject();
    }

    public interface ISFCommandBarButton
    {
        bool enabled { get; set; }
        int ID { get; }
    }

    public class SFReaderDocument : ISFReaderDocument
    {
        private string m_name;
        private object m_viewer;

        public SFReaderDocument(string name, object viewer)
        {
            m_name = name;
            m_viewer = viewer;
        }

        public string Name { get { return m_name; } }

        public object GetViewerObject()
        {
            return m_viewer;
        }
    }

    public class SFCommandBarButton : ISFCommandBarButton
    {
        public SFCommandBarButton(int id, string caption)
        {
            ID = id;
            Caption = caption;
            enabled = true;
        }

        public bool enabled { get; set; }
        public int ID { get; private set; }
        public string Caption { get; private set; }
    }

    public class Application
    {
        public event DocumentActivateEventHandler DocumentActivate;
        public event CommandBarExecuteEventHandler CommandBarExecute;

        public readonly List<SFCommandBarButton> Buttons = new List<SFCommandBarButton>();

        public ISFReaderDocument ActiveDocument { get; private set; }

        /// <summary>
        /// A new button starts enabled; its ID comes back through CommandBarExecute when it is
        /// clicked.
        /// </summary>
        public ISFCommandBarButton AddCommandBarButton(string caption)
        {
            SFCommandBarButton bt = new SFCommandBarButton(100 + Buttons.Count, caption);
            Buttons.Add(bt);
            return bt;
        }

        /// <summary>
        /// The host's part: makes a document the active one (none with null).
        /// </summary>
        public void ActivateDocument(ISFReaderDocument doc)
        {
            ActiveDocument = doc;
            if (DocumentActivate != null)
                DocumentActivate(doc == null ? "" : doc.Name);
        }

        /// <summary>
        /// The host's part: a click on a command-bar button.
        /// </summary>
        public void ExecuteCommand(int ctrlID)
        {
            if (CommandBarExecute != null)
                CommandBarExecute(ctrlID);
        }
    }
}
