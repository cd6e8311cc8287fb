/*
 * Drives the compare dialog through Host, covering picking parts into its two sets, removing them,
 * comparing, inverting, choosing colours, saving the result as a named view and closing. Each test
 * reads the dialog's controls by name and the stub viewer's state: its compare sets, part hidden
 * flags, the CompareDisplay text and its views. Dialog set 1 lives in viewer compare set 3 and set
 * 2 in viewer set 4, as the AddPicks test shows.
 */
using System.Windows.Forms;
using Xunit;

namespace ModelCompare2.Tests
{
    public class ModelCompareDlgTests
    {
        /// <summary>
        /// The stub formats this as material, the two set IDs as passed, the changed colour, then
        /// the unchanged colour. So "sets 4, 3" means viewer set 4 (dialog set 2) goes first, while
        /// the label speaks of set #1 with respect to set #2.
        /// </summary>
        const string Added = "Added material: sets 4, 3; colour 0,0,255; unchanged 224,224,224";

        /// <summary>
        /// Builds the shared starting point: Bolt in set 1, Nut and Washer in set 2, then one
        /// Compare. The caller owns the Host and disposes it.
        /// </summary>
        static Host Compared()
        {
            Host host = new Host();
            host.OpenDialog();
            host.Add(1, "Bolt");
            host.Add(2, "Nut", "Washer");
            host.Click("m_CompareBt");
            return host;
        }

        [Fact]
        public void AddPicksPartsIntoTheirSetAndHidesThem()
        {
            using (Host host = new Host())
            {
                host.OpenDialog();
                // The stub's ClickPart picks only in PARTS mode, so this checks that Add turns on
                // part picking.
                host.Click("m_Add1Bt");
                Assert.Equal("PARTS", host.View.PickingMode);
                host.View.ClickPart(host.Part("Bolt"));
                host.Add(2, "Nut");

                Assert.Equal(new[] { host.Item("Bolt") }, host.List(1));
                Assert.Equal(new[] { host.Item("Nut") }, host.List(2));
                Assert.Equal(new[] { host.Part("Bolt") }, host.View.CompareSets[3]);
                Assert.Equal(new[] { host.Part("Nut") }, host.View.CompareSets[4]);
                // A part is expected to be hidden once it is added to either set.
                Assert.True(host.Part("Bolt").Hidden && host.Part("Nut").Hidden);
            }
        }

        [Fact]
        public void OnlyATrueHighlightOrAPickAdds()
        {
            using (Host host = new Host())
            {
                host.OpenDialog();
                host.Click("m_Add2Bt");
                // A highlight with a false flag, or one whose permanent ID is "0" (which no real
                // part has), must add nothing.
                host.View.OnHilightedPart(host.Part("Nut").PermanentID, 0, false);
                host.View.OnHilightedPart("0", 0, true);
                Assert.Empty(host.List(2));

                // A pick on its own, given the session ID, is enough to add a part. Since
                // ClickPart raises both a highlight and a pick, the single items in AddPicks show
                // the two events never add a part twice.
                host.View.OnPick(host.Part("Nut").ID);
                Assert.Equal(new[] { host.Item("Nut") }, host.List(2));
                Assert.Equal(new[] { host.Part("Nut") }, host.View.CompareSets[4]);
            }
        }

        [Fact]
        public void StopAddsNothingAndCompareWithAnEmptySetOnlyExplains()
        {
            using (Host host = new Host())
            {
                host.OpenDialog();
                host.Add(1, "Bolt");
                host.Click("m_Add2Bt");
                // A second click on the same Add button stops picking, which the stub shows as
                // mode NONE.
                host.Click("m_Add2Bt");
                Assert.Equal("NONE", host.View.PickingMode);
                host.View.OnHilightedPart(host.Part("Nut").PermanentID, 0, true);
                Assert.Empty(host.List(2));

                // Compare with set 2 empty is expected to fill in the explanation label only: no
                // material is shown and Bolt stays hidden.
                host.Click("m_CompareBt");
                Assert.StartsWith("Currently displaying Added Material", host.Get<Label>("m_resultExplain").Text);
                Assert.Equal("", host.View.CompareDisplay);
                Assert.False(host.Part("Bolt").Hidden);
            }
        }

        [Fact]
        public void RemoveBringsThePartBackAndKeepsTheOtherSetPartsHidden()
        {
            using (Host host = new Host())
            {
                host.OpenDialog();
                host.Add(1, "Bolt");
                host.Add(2, "Nut", "Washer");
                ListBox set1 = host.Get<ListBox>("m_compareSet1");
                ListBox set2 = host.Get<ListBox>("m_compareSet2");
                set2.SelectedIndex = 1;
                // Selecting in one list is expected to clear the other list's selection and
                // disable its Remove button, so only one set is ever being edited.
                set1.SelectedIndex = 0;
                Assert.Equal(-1, set2.SelectedIndex);
                Assert.False(host.Get<Button>("m_Remove2Bt").Enabled);

                // Removing Bolt takes it out of both the list and viewer set 3 and shows it again,
                // while the set 2 parts stay hidden.
                host.Click("m_Remove1Bt");
                Assert.Empty(host.List(1));
                Assert.Empty(host.View.CompareSets[3]);
                Assert.False(host.Part("Bolt").Hidden);
                Assert.True(host.Part("Nut").Hidden && host.Part("Washer").Hidden);
            }
        }

        [Fact]
        public void CompareShowsTheSetPartsAndTheAddedMaterial()
        {
            using (Host host = Compared())
            {
                Assert.Equal(Added, host.View.CompareDisplay);
                // After Compare, the set parts are expected to be visible again.
                Assert.False(host.Part("Bolt").Hidden || host.Part("Nut").Hidden);
                Assert.Equal("Currently displaying Added Material of the 'Compare Set #1' with respect to the 'Compare Set #2'",
                    host.Get<Label>("m_resultExplain").Text);
            }
        }

        [Fact]
        public void RemovedMaterialShowsInTheRemovedColour()
        {
            using (Host host = Compared())
            {
                // Ticking the box alone must redraw the display, switching to removed material in
                // red.
                host.Get<CheckBox>("m_ShowRemovedMatCheck").Checked = true;
                Assert.Equal("Removed material: sets 4, 3; colour 255,0,0; unchanged 224,224,224", host.View.CompareDisplay);
                Assert.StartsWith("Currently displaying Removed Material", host.Get<Label>("m_resultExplain").Text);
            }
        }

        [Fact]
        public void InvertTurnsTheComparisonRound()
        {
            using (Host host = Compared())
            {
                // Invert swaps only the order of the set IDs passed to the viewer (3 before 4),
                // and the explanation label swaps to match.
                host.Click("m_InvertSetBt");
                Assert.Equal("Added material: sets 3, 4; colour 0,0,255; unchanged 224,224,224", host.View.CompareDisplay);
                Assert.Equal("Currently displaying Added Material of the 'Compare Set #2' with respect to the 'Compare Set #1'",
                    host.Get<Label>("m_resultExplain").Text);
            }
        }

        [Fact]
        public void SetsKeepTheirViewerSetsAfterInvert()
        {
            using (Host host = Compared())
            {
                // After Invert the lists keep their viewer sets. Plate added to set 1 joins Bolt
                // in set 3, and removing item 0 of set 2 (Nut) leaves Washer in set 4.
                host.Click("m_InvertSetBt");
                host.Add(1, "Plate");
                host.Get<ListBox>("m_compareSet2").SelectedIndex = 0;
                host.Click("m_Remove2Bt");

                Assert.Equal(new[] { host.Part("Bolt"), host.Part("Plate") }, host.View.CompareSets[3]);
                Assert.Equal(new[] { host.Part("Washer") }, host.View.CompareSets[4]);
            }
        }

        [Fact]
        public void ChosenColourBecomesTheButtonColourAndIsShown()
        {
            using (Host host = Compared())
            {
                // The colour dialog is modal, so Click blocks until it closes. The answer is set
                // up first, on a timer that fires inside that dialog's message loop.
                Host.Answer("Color", delegate(Form colorDlg)
                {
                    // Mono's colour dialog: its text boxes are Hue, Sat, Bri, Red, Green, Blue.
                    TextBox green = (TextBox)colorDlg.Controls[4];
                    Host.Type(green, "255");
                    foreach (Control c in colorDlg.Controls)
                        if (c.Text == "OK")
                            ((Button)c).PerformClick();
                });
                host.Click("m_AddMatColBt");

                // Starting from the added colour 0,0,255, setting green to 255 gives 0,255,255.
                // That becomes both the button's back colour and the colour in the display.
                Assert.Equal(System.Drawing.Color.FromArgb(0, 255, 255).ToArgb(), host.Get<Button>("m_AddMatColBt").BackColor.ToArgb());
                Assert.Equal("Added material: sets 4, 3; colour 0,255,255; unchanged 224,224,224", host.View.CompareDisplay);
            }
        }

        [Fact]
        public void FinishSavesTheColouredResultAsANamedView()
        {
            using (Host host = Compared())
            {
                Form dlg = host.Dialog;
                // The name typed is " Rev B ", and the saved view is expected to be called "Rev
                // B", so the name is trimmed.
                Host.Answer("Compare Result", delegate(Form viewDlg)
                {
                    viewDlg.Controls.Find("m_viewNameTxt", true)[0].Text = " Rev B ";
                    ((Button)viewDlg.Controls.Find("m_OKBt", true)[0]).PerformClick();
                });
                host.Click("m_OkBt");

                // The view made when the dialog opened is expected to be named "Start", with the
                // result saved as a second view.
                Assert.Equal(new[] { "Start", "Rev B" }, host.View.Views.ConvertAll(v => v.Name));
                // The saved view must hold the added-material display and Nut shown, while the
                // live viewer is cleared and the dialog closes.
                Assert.Equal(Added, host.View.Views[1].CompareDisplay);
                Assert.False(host.View.Views[1].Hidden[host.Part("Nut")]);
                Assert.Equal("", host.View.CompareDisplay);
                Assert.Empty(host.View.CompareSets);
                Assert.Empty(host.List(1));
                Assert.False(dlg.Visible);
            }
        }

        [Fact]
        public void FinishWithABlankNameChangesNothing()
        {
            using (Host host = Compared())
            {
                Host.Answer("Compare Result", delegate(Form viewDlg)
                {
                    // A name of only spaces must save nothing and leave the comparison, the sets
                    // and the open dialog as they were.
                    viewDlg.Controls.Find("m_viewNameTxt", true)[0].Text = "  ";
                    ((Button)viewDlg.Controls.Find("m_OKBt", true)[0]).PerformClick();
                });
                host.Click("m_OkBt");

                Assert.Single(host.View.Views);
                Assert.Equal("", host.View.Views[0].Name);
                Assert.Equal(Added, host.View.CompareDisplay);
                Assert.Single(host.List(1));
                Assert.True(host.Dialog.Visible);
            }
        }

        [Fact]
        public void CloseRestoresTheSceneAndDropsTheComparison()
        {
            using (Host host = Compared())
            {
                Form dlg = host.Dialog;
                host.Add(1, "Plate");
                // Cancel is expected to show Plate again, empty both sets and the viewer's compare
                // state, delete the view made on opening and hide the dialog.
                host.Click("m_CancelBt");

                Assert.False(host.Part("Plate").Hidden);
                Assert.Empty(host.List(1));
                Assert.Empty(host.List(2));
                Assert.Empty(host.View.CompareSets);
                Assert.Equal("", host.View.CompareDisplay);
                Assert.Empty(host.View.Views);
                Assert.False(dlg.Visible);
            }
        }
    }
}
