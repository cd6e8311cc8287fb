// Stand-in for the host viewer's 3D view automation types, which can't be had here. It keeps state
// and no geometry: each part's hidden flag, the members of each compare set, the last compare
// display asked for, and the views with what they captured. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace Actify.XView3D
{
    public delegate void PickEventHandler(int id);
    public delegate void HilightedPartEventHandler(string InstanceGuid, int elementId, bool flag);

    /// <summary>
    /// The viewer's automation interface; the add-in only asks a document's viewer for it.
    /// </summary>
    public interface IXView
    {
    }

    /// <summary>
    /// A part of the scene, with a session ID (int) and a permanent ID (string, never "0").
    /// </summary>
    public class sf_node
    {
        private XView m_view;
        private bool m_hidden;

        public sf_node(XView view, string name, int id, string permanentID)
        {
            m_view = view;
            Name = name;
            ID = id;
            PermanentID = permanentID;
        }

        public string Name { get; private set; }
        public int ID { get; private set; }
        public string PermanentID { get; private set; }
        public bool Hidden { get { return m_hidden; } }

        public void Hide(bool hide)
        {
            m_hidden = hide;
            m_view.OnChanged();
        }

        public void GetPermanentID(out string id, out int level)
        {
            id = PermanentID;
            level = 0;
        }
    }

    public class XView : IXView
    {
        public class View
        {
            public int ID;
            public string Name = "";
            public Dictionary<sf_node, bool> Hidden;
            public string CompareDisplay;
        }

        public event PickEventHandler Pick;
        public event HilightedPartEventHandler HilightedPart;
        /// <summary>
        /// Raised on every change of what the viewer shows, so the host's window can follow it.
        /// </summary>
        public event EventHandler Changed;

        public readonly List<sf_node> Parts = new List<sf_node>();
        public readonly Dictionary<int, List<sf_node>> CompareSets = new Dictionary<int, List<sf_node>>();
        public readonly List<View> Views = new List<View>();
        public string PickingMode = "NONE";
        public string CompareDisplay = "";
        private sf_node m_root;
        private int m_nextViewID = 1;

        public XView(params string[] partNames)
        {
            m_root = new sf_node(this, "Scene", 0, "root");
            foreach (string name in partNames)
                Parts.Add(new sf_node(this, name, Parts.Count + 1, Guid.NewGuid().ToString()));
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// The host's part: a click on a part picks it while the picking type is PARTS.
        /// </summary>
        public void ClickPart(sf_node node)
        {
            if (PickingMode != "PARTS")
                return;
            OnHilightedPart(node.PermanentID, 0, true);
            OnPick(node.ID);
        }

        public void OnHilightedPart(string InstanceGuid, int elementId, bool flag)
        {
            if (HilightedPart != null)
                HilightedPart(InstanceGuid, elementId, flag);
        }

        public void OnPick(int id)
        {
            if (Pick != null)
                Pick(id);
        }

        public void PickingType(string type)
        {
            PickingMode = type.ToUpperInvariant();
        }

        public void Refresh()
        {
            OnChanged();
        }

        /// <summary>
        /// The root holds every part of the scene.
        /// </summary>
        public sf_node SceneGetRootNode()
        {
            return m_root;
        }

        public sf_node SceneGetNodeFromID(int id)
        {
            return Parts.Find(p => p.ID == id);
        }

        public sf_node SceneGetSFNodeFromID(string id, int level)
        {
            return Parts.Find(p => p.PermanentID == id);
        }

        public void CompareSetAdd(int setID, sf_node node)
        {
            if (!CompareSets.ContainsKey(setID))
                CompareSets[setID] = new List<sf_node>();
            CompareSets[setID].Add(node);
            OnChanged();
        }

        public void CompareSetRemove(int setID, sf_node node)
        {
            CompareSets[setID].Remove(node);
            OnChanged();
        }

        public void CompareSetClear()
        {
            CompareSets.Clear();
            OnChanged();
        }

        public void CompareShowAddedMaterial(int setID, int otherSetID, int r, int g, int b, int ur, int ug, int ub)
        {
            ShowCompare("Added", setID, otherSetID, r, g, b, ur, ug, ub);
        }

        public void CompareShowRemovedMaterial(int setID, int otherSetID, int r, int g, int b, int ur, int ug, int ub)
        {
            ShowCompare("Removed", setID, otherSetID, r, g, b, ur, ug, ub);
        }

        private void ShowCompare(string material, int setID, int otherSetID, int r, int g, int b, int ur, int ug, int ub)
        {
            CompareDisplay = string.Format("{0} material: sets {1}, {2}; colour {3},{4},{5}; unchanged {6},{7},{8}",
                material, setID, otherSetID, r, g, b, ur, ug, ub);
            OnChanged();
        }

        public int NewView()
        {
            View view = new View();
            view.ID = m_nextViewID++;
            Views.Add(view);
            OnChanged();
            return view.ID;
        }

        /// <summary>
        /// Takes the hidden flags of the parts under root, and the compare display.
        /// </summary>
        public void ViewCaptureGeoState(int viewID, sf_node root)
        {
            View view = Views.Find(v => v.ID == viewID);
            view.Hidden = new Dictionary<sf_node, bool>();
            foreach (sf_node node in Parts)
                view.Hidden[node] = node.Hidden;
            view.CompareDisplay = CompareDisplay;
        }

        public void ViewSetName(int viewID, string name)
        {
            Views.Find(v => v.ID == viewID).Name = name;
            OnChanged();
        }

        public void ViewApply(int viewID, int flags)
        {
            View view = Views.Find(v => v.ID == viewID);
            foreach (KeyValuePair<sf_node, bool> hidden in view.Hidden)
                hidden.Key.Hide(hidden.Value);
            CompareDisplay = view.CompareDisplay;
            OnChanged();
        }

        public void ViewDelete(int viewID)
        {
            Views.RemoveAll(v => v.ID == viewID);
            OnChanged();
        }
    }
}
