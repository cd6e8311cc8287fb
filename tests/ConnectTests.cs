/*
 * Checks how the add-in hooks into the host, using the Host helper. The tests cover its one
 * command-bar button, how document activation enables that button and hides the dialog, and how
 * the button opens a single dialog tied to the active document's viewer. Each test disposes every
 * open form when its using block ends, so no dialog carries over to the next test.
 */
using System.Windows.Forms;
using Actify.SpinFirePro;
using Actify.XView3D;
using Xunit;

namespace ModelCompare2.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void StartupAddsDisabledButtonAndHooksTheApplication()
        {
            // Host(false) connects and starts the add-in without activating a document, so the
            // button is expected to stay disabled until the first activation.
            using (Host host = new Host(false))
            {
                Assert.Single(host.App.Buttons);
                Assert.False(host.Button.enabled);

                host.App.ActivateDocument(host.Doc);
                Assert.True(host.Button.enabled);
                host.App.ExecuteCommand(host.Button.ID);
                Assert.True(host.Dialog.Visible);
            }
        }

        [Fact]
        public void ActivationClosesTheDialogAndEnablesTheButtonOnlyForAViewer()
        {
            using (Host host = new Host())
            {
                Form dlg = host.OpenDialog();
                // Activating null is expected to hide the dialog yet leave the button enabled,
                // while a document whose viewer object is a plain object, not an XView, is
                // expected to disable it.
                host.App.ActivateDocument(null);
                Assert.False(dlg.Visible);
                Assert.True(host.Button.enabled);

                host.App.ActivateDocument(new SFReaderDocument("Drawing", new object()));
                Assert.False(host.Button.enabled);
            }
        }

        [Fact]
        public void ButtonOpensOneDialogBoundToTheActiveDocument()
        {
            using (Host host = new Host())
            {
                // The stub numbers buttons from 100 upward, so the ID one past the only button
                // belongs to no button and must open nothing.
                host.App.ExecuteCommand(host.Button.ID + 1);
                Assert.Null(host.Dialog);

                Form dlg = host.OpenDialog();
                Assert.Equal("Model", host.Get<Label>("m_currentDocNameLb").Text);
                // Opening the dialog is expected to make exactly one view in the viewer; opening
                // it again must reuse the same form and make no second view.
                Assert.Single(host.View.Views);
                host.OpenDialog();
                Assert.Same(dlg, host.Dialog);
                Assert.Single(host.View.Views);

                host.Add(1, "Bolt");
                Assert.Equal(new[] { host.Item("Bolt") }, host.List(1));
            }
        }

        [Fact]
        public void ReopenedDialogHearsOnlyTheNewViewerAndForgetsTheLastComparison()
        {
            // After Cancel, a second document is activated, and the reopened dialog must act only
            // on its viewer.
            using (Host host = new Host())
            {
                host.OpenDialog();
                host.Add(1, "Bolt");
                host.Add(2, "Nut");
                host.Click("m_CompareBt");
                host.Click("m_CancelBt");

                XView other = new XView("Gear");
                host.App.ActivateDocument(new SFReaderDocument("Gearbox", other));
                host.OpenDialog();
                // Invert with no comparison made since reopening must leave the new viewer's
                // display empty.
                host.Click("m_InvertSetBt");
                Assert.Equal("", other.CompareDisplay);

                host.Click("m_Add1Bt");
                // A highlight raised by the first viewer while Add is on must be ignored, while a
                // click in the new viewer adds its part.
                host.View.OnHilightedPart(host.Part("Nut").PermanentID, 0, true);
                Assert.Empty(host.List(1));
                other.ClickPart(other.Parts[0]);
                Assert.Equal(new[] { "Gear(" + other.Parts[0].PermanentID + ")" }, host.List(1));
            }
        }
    }
}
