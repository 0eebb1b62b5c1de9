/*
 * Exercises the SmartCon task pane and its ribbon buttons inside a running Word session. The tests
 * cover showing the pane, signing out and in, the actions offered for a contract, a blank
 * document, an unreadable contract or other users, pending consent, link lists, document
 * identification and the help dialog. The helpers at the bottom find controls by name under the
 * pane, read the action list and the panel currently shown, and send ribbon clicks through
 * session.Run, whose answer callbacks deal with the forms a click opens. Reads of Word objects and
 * pane controls are wrapped in session.Ui, and tests that switch user restore WordSession.Alice in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZALBEFEN.Addins.WindowsWordAddin.Components;
using ZALBEFEN.Addins.WindowsWordAddin.Controls;
using ZALBEFEN.Addins.WindowsWordAddin.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using ZALBEFEN.Addins.WindowsWordAddin.Panes;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using static ZALBEFEN.Addins.WindowsWordAddin.Tests.WordSession;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    [Collection("Word")]
    public class PaneTests
    {
        private const string SampleIdentifier = "3f2b8c1e-7d4a-4e9b-9c5d-2a6f1e8b7c40";

        /// <summary>
        /// The actions a user with rights sees for the sample contract; tests compare against them
        /// as a subset or an intersection, so order and extra entries don't matter.
        /// </summary>
        private static readonly ActionListItemType[] ContractActions =
        {
            ActionListItemType.FinalizeContract, ActionListItemType.ShowDocumentLinks, ActionListItemType.ShowRelevantTrainingLinks,
            ActionListItemType.CompareDocuments, ActionListItemType.SetRevisionsAuthor
        };

        /// <summary>
        /// The actions that depend on the contract's rights, expected to disappear when the state
        /// or the rights can't be read.
        /// </summary>
        private static readonly ActionListItemType[] RightsActions = { ActionListItemType.FinalizeContract, ActionListItemType.CompareDocuments, ActionListItemType.SetRevisionsAuthor };

        private readonly WordSession session;

        public PaneTests(WordSession session)
        {
            this.session = session;
        }

        [Fact]
        public void RibbonShowsThePaneWithTheDashboardAndNewContractShowsNewContract()
        {
            session.OpenSample();
            // Hides the pane first so the ShowPane click has a visible effect to assert on.
            session.Ui(() => session.Window.FindTaskPane("SmartCon").Visible = false);

            Ribbon("ShowPane");
            // Lets the message loop run so the pane has shown its content before it is read.
            session.Pump(300);
            Assert.True(session.Ui(() => session.Window.FindTaskPane("SmartCon").Visible));
            Assert.IsType<DashboardMessage>(Shown());

            Ribbon("NewContract");
            session.Pump(300);
            Assert.IsType<NewContract>(Shown());
        }

        [Fact]
        public void SignOutSaysNotSignedInACancelledSignInKeepsItAndSignInLoadsUserAndPane()
        {
            // The finally block signs WordSession.Alice back in even if an assertion fails,
            // because later tests expect a signed-in user.
            try {
                Ribbon("SignOut");
                Assert.Null(AddIn.CurrentUserState);
                Assert.Contains("You are not signed in", session.Ui(() => Find<Label>(session.Pane, "lblStatusMessage").Text));
                Assert.False(session.Ui(() => ActionList.Visible));

                // The Cancel answer dismisses the sign-in dialog, and the user state has to stay
                // null afterwards.
                Ribbon("SignIn", Press("Cancel"));
                Assert.Null(AddIn.CurrentUserState);
            } finally {
                Ribbon("SignIn", SignIn(Alice));
            }

            // Signing in again must load the user and bring back the action list.
            Assert.Equal(Alice, AddIn.CurrentUserState.Identity.PrincipalName);
            Assert.True(session.Ui(() => ActionList.Visible));
        }

        [Fact]
        public void ActionListFollowsTheDocumentAndTheUser()
        {
            session.OpenSample();
            // Assert.Subset takes the superset first: every action shown must be a contract action
            // or DocumentStorage.
            Assert.Subset(new HashSet<ActionListItemType>(Actions()), new HashSet<ActionListItemType>(ContractActions.Append(ActionListItemType.DocumentStorage)));

            // A new blank document becomes the active one; the finally block closes it so later
            // tests see the sample again.
            var blank = session.Ui(() => session.Application.Documents.Add());
            try {
                Ribbon("ShowPane");
                // A blank document gets none of the contract actions but keeps DocumentStorage.
                Assert.Empty(Actions().Intersect(ContractActions));
                Assert.Contains(ActionListItemType.DocumentStorage, Actions());
            } finally {
                // The cast to Word._Document is needed because on the interop Document type, Close
                // names both a method and an event.
                session.Ui(() => ((Word._Document)blank).Close());
            }

            // A contract whose state can't be read grants none of its actions
            var unread = Path.Combine(session.WorkFolder, Guid.NewGuid().ToString("N") + ".docx");
            // Writes a freshly created contract to a unique file in the work folder, so it can be
            // opened while the service is down.
            File.WriteAllBytes(unread, GatewayFunctions.CreateContract(new DocumentCreateRequest { TemplateImageId = 11, ContractSecurityGroupId = 1 }).Result.FileData);
            session.WhileServiceIsDown(() =>
            {
                session.Ui(() => session.Application.Documents.Open(unread));
                Assert.Empty(Actions().Intersect(RightsActions));
            });

            session.OpenSample();
            try {
                // A user other than WordSession.Alice still sees only contract actions, and
                // DocumentStorage is not among them.
                session.SignInAs("carol@example.com");
                Assert.Subset(new HashSet<ActionListItemType>(Actions()), new HashSet<ActionListItemType>(ContractActions));
                Assert.DoesNotContain(ActionListItemType.DocumentStorage, Actions());

                // Neither member nor guest of the contract's group: the rights read for carol are not erin's
                session.SignInAs("erin@example.com");
                Assert.Empty(Actions().Intersect(RightsActions));
            } finally {
                // Restores the default user for the tests that follow.
                session.SignInAs(Alice);
            }
        }

        [Fact]
        public void PendingConsentShowsTheConsentListAndAcceptRebuildsThePane()
        {
            try {
                // This user has consent items pending; the pump gives the pane time to replace the
                // action list with the consent list.
                session.SignInAs("dave@example.com");
                session.Pump(500);
                // Single fails unless the pane holds exactly one ConsentLink.
                var link = session.Ui(() => AllControls(session.Pane).OfType<ConsentLink>().Single());
                Assert.False(session.Ui(() => ActionList.Visible));
                Assert.Equal("Data processing agreement 2024", session.Ui(() => Find<LinkLabel>(link, "ConsentExternalLink").Text));

                // Mono can't start a browser for the link: Word reports the add-in's exception and goes on
                Assert.StartsWith("Microsoft Word: An add-in failed", Assert.Single(session.Click(session.Ui(() => Find<LinkLabel>(link, "ConsentExternalLink")))));

                // Accepting all consent must clear the user's consent items and rebuild the pane
                // with the action list and no ConsentList.
                session.Run(() => Find<Button>(link, "AcceptAll").PerformClick());

                Assert.Empty(AddIn.CurrentUserState.ConsentItems);
                Assert.True(session.Ui(() => ActionList.Visible));
                Assert.Empty(session.Ui(() => AllControls(session.Pane).OfType<ConsentList>().ToList()));
            } finally {
                session.SignInAs(Alice);
            }
        }

        [Fact]
        public void LinksListTheContractsRowsAndViewClauseSelectsTheBookmark()
        {
            var document = session.OpenSample();

            // ShowAction displays the action's panel and returns it; Rows lists its DocumentLink
            // rows in control order.
            var rows = Rows(session.ShowAction(ActionListItemType.ShowDocumentLinks));
            Assert.Equal(new[] { "Trading limits", "Hire payment", "Time charter guide" }, session.Ui(() => rows.Select(r => Find<Label>(r, "LinkTitle").Text).ToArray()));
            // Only the first two rows point at a bookmark; the third row is external and is the
            // one whose link gets clicked below.
            Assert.Equal(new[] { true, true, false }, session.Ui(() => rows.Select(r => Find<LinkLabel>(r, "BookmarkLink").Visible).ToArray()));

            // Mono can't start a browser for the link: Word reports the add-in's exception and goes on
            Assert.StartsWith("Microsoft Word: An add-in failed", Assert.Single(session.Click(session.Ui(() => Find<LinkLabel>(rows[2], "ExternalLink")))));

            // Clicking the first row's bookmark link has to select exactly that bookmark's range,
            // compared as a start and end pair.
            session.Click(session.Ui(() => Find<LinkLabel>(rows[0], "BookmarkLink")));
            var bookmark = session.Ui(() => document.Bookmarks["Clause_TradingLimits"].Range);
            Assert.Equal((bookmark.Start, bookmark.End), session.Ui(() => (session.Application.Selection.Start, session.Application.Selection.End)));

            var training = Rows(session.ShowAction(ActionListItemType.ShowRelevantTrainingLinks));
            Assert.Equal(new[] { "Time charter e-learning", "Arbitration in London" }, session.Ui(() => training.Select(r => Find<Label>(r, "LinkTitle").Text).ToArray()));
        }

        [Fact]
        public void IdentifiesTheCurrentDocumentAndShowsTheDashboardForAContractWithoutContentControls()
        {
            var sample = session.OpenSample();
            Assert.Equal("Current document is a valid SmartCon document", IdentifyCurrent());

            // An identifier the service doesn't know is refused by the service
            session.Ui(() => ((Office.DocumentProperties)(object)sample.CustomDocumentProperties).Cast<Office.DocumentProperty>().Single(p => p.Name == "SmartContractIdentifier").Value = Guid.NewGuid().ToString());
            Assert.Equal("Current document is not a valid SmartCon document", IdentifyCurrent());

            var blank = session.Ui(() => session.Application.Documents.Add());
            try {
                Assert.Equal("Current document is not a valid SmartCon document", IdentifyCurrent());

                // Gives the blank document the sample's identifier, so it has a valid identifier
                // but no content controls.
                session.Ui(() => ((Office.DocumentProperties)(object)blank.CustomDocumentProperties).Add("SmartContractIdentifier", false, Office.MsoDocProperties.msoPropertyTypeString, SampleIdentifier));
                Assert.Equal("Current document contains a valid SmartCon identifier, but does NOT contain any content controls.", IdentifyCurrent());

                // The dashboard takes the missing-content-control branch; Mono's WebBrowser keeps no HTML to read back
                Ribbon("ShowPane");
                Assert.IsType<DashboardMessage>(Shown());
            } finally {
                session.Ui(() => ((Word._Document)blank).Close());
            }
        }

        [Fact]
        public void IdentifiesAnotherFileChosenInTheFileDialog()
        {
            session.OpenSample();
            // The identification panel's buttons and result box are looked up once and reused for
            // both file choices.
            var identification = session.ShowAction(ActionListItemType.DocumentIdentification);
            var other = Find<Button>(identification, "IdentityOtherDocument");
            var result = Find<TextBox>(identification, "IdentityResult");

            // ChooseFile answers the file dialog with a fresh copy of the sample, so the check
            // runs on a file that isn't the open document.
            session.Run(() => other.PerformClick(), ChooseFile(session.CopySample()));
            Assert.Equal("The selected file is a valid SmartCon document owned by your company under security-group: Chartering, and is currently assigned to you", session.Ui(() => result.Text));

            // Cancelling the dialog has to leave the result box empty.
            session.Run(() => other.PerformClick(), Press("Cancel"));
            Assert.Equal("", session.Ui(() => result.Text));
        }

        [Fact]
        public void HelpTagShowsTheHelpDialog()
        {
            session.OpenSample();
            var author = session.ShowAction(ActionListItemType.SetRevisionsAuthor);
            // Uses the image of the first HelpTag found under the revisions-author panel.
            var image = session.Ui(() => Find<PictureBox>(AllControls(author).OfType<HelpTag>().First(), "HelpProviderImage"));
            Form dialog = null;

            // The callback keeps the form that opened and closes it at once; Click returns the
            // texts it collected, exactly one here.
            var texts = session.Click(image, form => { dialog = form; form.Close(); });

            Assert.IsType<InformationDialogueHtml>(dialog);
            Assert.StartsWith("SmartCon help", texts.Single());
        }

        /// <summary>
        /// Globals.ThisAddIn is a non-public static property, so the add-in instance is fetched by
        /// reflection and its user state read directly.
        /// </summary>
        private static ThisAddIn AddIn => (ThisAddIn)typeof(ThisAddIn).Assembly.GetType("ZALBEFEN.Addins.WindowsWordAddin.Globals").GetProperty("ThisAddIn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Clicks a ribbon button through session.Run, so each given answer deals with a form the
        /// click opens, and returns the texts it collected.
        /// </summary>
        private List<string> Ribbon(string button, params Action<Form>[] answers) => session.Run(() => session.Window.ClickRibbonButton(button), answers);

        /// <summary>
        /// Not wrapped in session.Ui itself, so callers read it inside a session.Ui call.
        /// </summary>
        private ComboBox ActionList => Find<ComboBox>(session.Pane, "ActionList");

        /// <summary>
        /// Returns the first control in the action container, or null when nothing is shown.
        /// </summary>
        private Control Shown() => session.Ui(() => Find<Panel>(session.Pane, "ActionContainer").Controls.Cast<Control>().FirstOrDefault());

        /// <summary>
        /// Lists the item types of the action list in display order.
        /// </summary>
        private List<ActionListItemType> Actions() => session.Ui(() => ActionList.Items.Cast<ActionListItem>().Select(i => i.ItemType).ToList());

        private List<DocumentLink> Rows(Control linkList) => session.Ui(() => linkList.Controls.OfType<DocumentLink>().ToList());

        /// <summary>
        /// Shows the identification panel, presses the current-document button and returns the
        /// result text.
        /// </summary>
        private string IdentifyCurrent()
        {
            var identification = session.ShowAction(ActionListItemType.DocumentIdentification);
            session.Run(() => Find<Button>(identification, "IdentityCurrentDocument").PerformClick());
            return session.Ui(() => Find<TextBox>(identification, "IdentityResult").Text);
        }

        /// <summary>Answers Mono's file dialog: the path typed into its file-name box, then Open.</summary>
        private static Action<Form> ChooseFile(string path) => form =>
        {
            // Takes the first editable (DropDown) combo box in the dialog as the file-name box.
            AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Press("Open")(form);
        };
    }
}
