/*
 * Checks the start-up log: before sign-in the add-in goes offline without joining document
 * handlers, and after the ribbon sign-in the log shows the user context, the refresh timer and the
 * joined handlers, with the SmartCon pane visible.
 */
using System.Linq;
using Xunit;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    [Collection("Word")]
    public class StartupTests
    {
        private readonly WordSession session;

        public StartupTests(WordSession session)
        {
            this.session = session;
        }

        [Fact]
        public void StartsOfflineAndSignedOutThenSigningInOnTheRibbonReadsTheStatesStartsTheTimerAndJoinsTheHandlers()
        {
            Assert.Contains("Setting mode to offline", session.OfflineStartLog);
            Assert.DoesNotContain("Document handlers joined", session.OfflineStartLog);
            var log = session.Log;
            Assert.Contains("User context defined: " + WordSession.Alice, log);
            Assert.Contains("Refresh security context timer started", log);
            Assert.Contains("Document handlers joined", log);
            Assert.True(session.Ui(() => session.Window.FindTaskPane("SmartCon").Visible));
        }
    }
}
