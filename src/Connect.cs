/*
 * Acts as a COM add-in for the SpinFire Pro application. On connection it keeps the application
 * object. Once startup completes, it adds a disabled command bar button and subscribes to document
 * activation and command bar execution events. Each activation clicks the compare dialog's cancel
 * button, if a dialog exists, then enables the button only when the active document's viewer is an
 * IXView. Clicking the button creates the dialog once, reuses it afterwards, and hands it the
 * application and current viewer before showing it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Extensibility;
using Actify.SpinFirePro;
using Actify.XView3D;

    namespace ModelCompare2
    {
        [Guid("5292E850-C121-40A5-9483-AD2AA8D88010"), ProgId("ModelCompare2.Connect")]
        public partial class Connect : IDTExtensibility2
        {
            #region Local vars
            private Actify.SpinFirePro.Application m_spinfireApp;
            /// <summary>
            /// Stays -1 until CustomizeSFProUI stores the button's ID, which the execute handler
            /// matches against incoming control IDs.
            /// </summary>
            int m_mc2MenuID = -1;
            private ISFCommandBarButton m_mainBt;
            private IXView m_currentXV;
            private ModelCompareDlg m_compareDlg;
            #endregion

            public Connect() {
            }

            public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom) {
                m_spinfireApp = application as Actify.SpinFirePro.Application;
            }

            public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom) {
                m_spinfireApp = null;
            }

            public void OnAddInsUpdate(ref Array custom) {
            }

            public void OnStartupComplete(ref Array custom) {
                CustomizeSFProUI();
            }

            public void OnBeginShutdown(ref Array custom) {
            }

            /// <summary>
            /// Adds the Model Compare button, disabled until a document with a viewer is activated,
            /// and hooks the application's events.
            /// </summary>
            void CustomizeSFProUI()
            {
                m_mainBt = m_spinfireApp.AddCommandBarButton("Model Compare");
                m_mainBt.enabled = false;
                m_mc2MenuID = m_mainBt.ID;

                m_spinfireApp.DocumentActivate += new DocumentActivateEventHandler(m_spinfireApp_DocumentActivate);
                m_spinfireApp.CommandBarExecute += new CommandBarExecuteEventHandler(m_spinfireApp_CommandBarExecute);
            }

            void m_spinfireApp_DocumentActivate(string documentID)
            {
                // This runs before m_currentXV is replaced, while the dialog still holds the
                // previous document's viewer.
                if(m_compareDlg != null)
                    m_compareDlg.CancelButton.PerformClick();

                ISFReaderDocument rdr = m_spinfireApp.ActiveDocument;
                // With no active document, m_currentXV and the button's enabled state keep their
                // previous values.
                if(rdr == null)
                    return;
                m_currentXV = rdr.GetViewerObject() as IXView;
                if (m_currentXV != null)
                    m_mainBt.enabled = true;
                else
                    m_mainBt.enabled = false;
            }

            void m_spinfireApp_CommandBarExecute(int ctrlID)
            {
                // Events from any other command bar control are ignored.
                if (ctrlID == m_mc2MenuID)
                {
                    if (m_compareDlg == null)
                        m_compareDlg = new ModelCompareDlg();
                    // An already visible dialog is left alone, so its context is not reset while
                    // it is in use.
                    if (m_compareDlg.Visible)
                        return;
                    m_compareDlg.setContext(m_spinfireApp, m_currentXV);
                    m_compareDlg.Show();
                }
            }
        }
    }
