/*
 * Checks frame browsing after a five-frame snap. The step buttons, the slider and the play buttons
 * move bufl.rep.curr_idx, and the frame label shows that index counted from one. Stepping wraps at
 * both ends, forward play halts on the last frame, and backward play with the loop on wraps round.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace HermesView.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void SnappedFramesAreBrowsedPlayedAndLooped()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Set("nFramesNorm", "Value", 5m);
                app.Call("bSnap_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display && app.Form.bp.bufl.l.Count == 5));
                Func<uint> index = () => app.Form.bp.bufl.rep.curr_idx;
                Func<string> label = () => app.UI(() => app.Get<Label>("lActualFrame").Text);
                // Runs a handler and pauses so it can take effect. It then waits until the form is
                // back in Display, the state it was already in before the click.
                Action<string> click = handler =>
                {
                    app.Call(handler);
                    System.Threading.Thread.Sleep(100);
                    Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display));
                };

                click("bLast_Click");
                // Index 4 is the fifth frame, so the label reads 5.
                Assert.True(App.WaitFor(() => index() == 4 && label() == "Frame number:  5"));
                // Stepping past the last frame wraps to the first, and stepping back from the
                // first wraps to the last.
                click("bPlusOne_Click");
                Assert.True(App.WaitFor(() => index() == 0));
                click("bMinusOne_Click");
                Assert.True(App.WaitFor(() => index() == 4));
                click("bFirst_Click");
                Assert.True(App.WaitFor(() => index() == 0));
                app.Set("hbImSlide", "Value", 2);
                click("hbImSlide_Scroll");
                Assert.True(App.WaitFor(() => index() == 2 && label() == "Frame number:  3"));

                // Forward play stops at the last frame.
                app.Set("bPlay", "Checked", true);
                Assert.True(App.WaitFor(() => index() == 4 && app.Form.State == GUIState.Play));
                System.Threading.Thread.Sleep(200);
                // After 200 ms more the index is still 4, so play neither went past the end nor
                // wrapped.
                Assert.Equal(4u, index());
                app.Set("bPlay", "Checked", false);
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display));

                // Backward play with the loop on wraps from the first frame to the last.
                app.Set("bContinuousPlay", "Checked", true);
                Assert.True(App.WaitFor(() => app.Form.bp.bufl.rep.ContReplay));
                app.Set("bPlayRev", "Checked", true);
                // Reversing from 4 must pass 0 and then come back to 4, which only the loop
                // allows.
                Assert.True(App.WaitFor(() => index() == 0));
                Assert.True(App.WaitFor(() => index() == 4));
                app.Set("bPlayRev", "Checked", false);
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display));
            }
        }
    }
}
