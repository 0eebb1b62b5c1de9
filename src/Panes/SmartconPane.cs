/*
 * Builds the pane's content in one of three states, chosen from the add-in's global user state.
 * With no user state it shows a status message; with pending consent items it shows a consent
 * list; otherwise it shows an action combo box whose selection swaps one control into
 * ActionContainer. Load starts a 100 ms one-shot timer that calls InitializePane unless it already
 * ran, and RefreshContext rebuilds the action list or falls back to InitializePane when the list
 * is not showing. Document-bound actions appear only when a document identifier is found, and the
 * document state is fetched synchronously and cached on the add-in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Controls;
using ZALBEFEN.Addins.WindowsWordAddin.Controls.Revisions;
using ZALBEFEN.Addins.WindowsWordAddin.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models;

namespace ZALBEFEN.Addins.WindowsWordAddin.Panes
{
    /// <summary>
    /// The SmartCon task pane: a sign-in notice, the consent list, or the action list with the
    /// control of the chosen action below it.
    /// </summary>
    public partial class SmartconPane : UserControl
    {
        /// <summary>
        /// Set by the first InitializePane call, so the timer and ForceNewContract skip a second
        /// build.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// True only while the action combo box is the pane's content; RefreshContext rebuilds the
        /// whole pane when it is false.
        /// </summary>
        private bool showsActionList;
        /// <summary>
        /// Keeps the selection handler idle while RefreshContext replaces the combo box items.
        /// </summary>
        private bool suspendActionChange;

        public SmartconPane()
        {
            InitializeComponent();
        }

        private void SmartconPane_Load(object sender, EventArgs e)
        {
            // The pane can be shown before the add-in has its user state, so it is built after
            // Load returns, unless InitializePane already ran.
            var timer = new Timer { Interval = 100 };
            // The handler stops the timer on its first tick, so it runs only once.
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            // Skips the build if InitializePane was already called during the 100 ms wait.
            if (!isInitialized)
                InitializePane();
        }

        public void InitializePane()
        {
            // Set before any early return, so the pane counts as built even when only the sign-in
            // notice shows.
            isInitialized = true;
            showsActionList = false;
            // Resets to the list-less state and disposes old content; each branch below then fills
            // the container afresh.
            ClearActionContainer();

            // With no user state, the sign-in notice replaces everything and the action list stays
            // hidden.
            if (Globals.ThisAddIn.CurrentUserState == null)
            {
                ActionList.Visible = false;
                lblActionList.Visible = false;
                lblStatusMessage.Text = "You are not signed in, or the SmartCon service is currently offline. Use Sign in on the SmartCon ribbon tab to sign in.";
                lblStatusMessage.Visible = true;
                return;
            }

            lblStatusMessage.Visible = false;

            // Any pending consent item blocks the actions: the consent list fills the container
            // and showsActionList stays false, so later RefreshContext calls come back here.
            if (Globals.ThisAddIn.CurrentUserState.ConsentItems != null && Globals.ThisAddIn.CurrentUserState.ConsentItems.Count > 0)
            {
                ActionList.Visible = false;
                lblActionList.Visible = false;
                var consentList = new ConsentList { Dock = DockStyle.Fill };
                consentList.ConsentItems = Globals.ThisAddIn.CurrentUserState.ConsentItems;
                ActionContainer.Controls.Add(consentList);
                return;
            }

            ActionList.Visible = true;
            lblActionList.Visible = true;
            showsActionList = true;
            // Passing true selects the dashboard item at index 0.
            RefreshContext(true);
        }

        /// <summary>
        /// Rebuilds the action list from the user and document state. With showDashboard the
        /// first item (the dashboard) is chosen; otherwise the chosen action stays when it is
        /// still offered.
        /// </summary>
        public void RefreshContext(bool showDashboard)
        {
            // Also covers a user state that became null after the list was built; InitializePane
            // then shows the notice.
            if (Globals.ThisAddIn.CurrentUserState == null || !showsActionList)
            {
                InitializePane();
                return;
            }

            // Read before the items are replaced, because clearing the list drops the selection.
            var currentItem = ActionList.SelectedItem as ActionListItem;
            var items = BuildActionList();

            suspendActionChange = true;
            ActionList.Items.Clear();
            ActionList.Items.AddRange(items.ToArray());
            suspendActionChange = false;

            var selectIndex = 0;
            // Keeps the same action by type, not by position. With a document open and finalizing
            // allowed, Compare documents sits at index 6; if finalizing is no longer allowed it
            // moves to 5, and 5 is chosen. If the type is gone, FindIndex gives -1 and Math.Max
            // turns it into 0, the dashboard.
            if (!showDashboard && currentItem != null)
                selectIndex = Math.Max(0, items.FindIndex(x => x.ItemType == currentItem.ItemType));

            // Setting -1 first makes the next assignment a real change even when the index is the
            // same. SelectedIndexChanged then fires and the action control is rebuilt; the -1 step
            // itself is ignored by the handler because SelectedItem is null.
            ActionList.SelectedIndex = -1;
            ActionList.SelectedIndex = selectIndex;
        }

        public void ForceNewContract()
        {
            if (!isInitialized)
                InitializePane();

            // Looks the item up by type because its position depends on the document state.
            var index = ActionList.Items.Cast<ActionListItem>().ToList().FindIndex(x => x.ItemType == ActionListItemType.CreateContract);
            // While the sign-in notice or the consent list is showing, nothing is selected.
            if (showsActionList && index >= 0)
                ActionList.SelectedIndex = index;
        }

        /// <summary>
        /// Select and Create come first, document actions follow, and Editor functions is always
        /// last; ShowAction dispatches on ItemType, not on position.
        /// </summary>
        private List<ActionListItem> BuildActionList()
        {
            var userState = Globals.ThisAddIn.CurrentUserState;
            var items = new List<ActionListItem>();

            items.Add(new ActionListItem { Title = "Select action", ItemType = ActionListItemType.Select });
            items.Add(new ActionListItem { Title = "Create new contract", ItemType = ActionListItemType.CreateContract });

            // With no open document the identifier is null, which hides every document-bound item
            // below.
            var documentIdentifier = Globals.ThisAddIn.Application.Documents.Count > 0 ? GlobalFunctions.GetDocumentIdentifier() : null;

            if (!string.IsNullOrEmpty(documentIdentifier))
            {
                // Fetches only when nothing is cached and stores the result on the add-in; .Result
                // blocks the UI thread until the gateway call finishes.
                if (Globals.ThisAddIn.CurrentDocumentState == null)
                    Globals.ThisAddIn.CurrentDocumentState = GatewayFunctions.GetDocumentState(documentIdentifier).Result;

                var documentState = Globals.ThisAddIn.CurrentDocumentState;

                // Finalize is offered when either print permission is set.
                if (documentState.AllowPrintFinal || documentState.AllowPrintWorkingCopy)
                    items.Add(new ActionListItem { Title = "Finalize contract", ItemType = ActionListItemType.FinalizeContract });

                items.Add(new ActionListItem { Title = "Show document links", ItemType = ActionListItemType.ShowDocumentLinks });
                items.Add(new ActionListItem { Title = "Show relevant training", ItemType = ActionListItemType.ShowRelevantTrainingLinks });
            }

            items.Add(new ActionListItem { Title = "Document identification", ItemType = ActionListItemType.DocumentIdentification });

            // The identifier check short-circuits, so CurrentDocumentState is read only on the
            // path where it was loaded above.
            if (!string.IsNullOrEmpty(documentIdentifier) && Globals.ThisAddIn.CurrentDocumentState.AllowCompare)
                items.Add(new ActionListItem { Title = "Compare documents", ItemType = ActionListItemType.CompareDocuments });

            // Storage depends on the user, not on the document: it needs an identity whose limit
            // is above zero.
            if (userState.Identity != null && userState.Identity.CustomerStorageMBLimit > 0)
                items.Add(new ActionListItem { Title = "Document storage", ItemType = ActionListItemType.DocumentStorage });

            if (!string.IsNullOrEmpty(documentIdentifier) && Globals.ThisAddIn.CurrentDocumentState.AllowAuthorChange)
                items.Add(new ActionListItem { Title = "Set revisions author", ItemType = ActionListItemType.SetRevisionsAuthor });

            items.Add(new ActionListItem { Title = "Editor functions", ItemType = ActionListItemType.EditorFunctions });

            return items;
        }

        private void ActionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores events raised during the item swap and the -1 reset.
            if (suspendActionChange || ActionList.SelectedItem == null)
                return;

            ShowAction(((ActionListItem)ActionList.SelectedItem).ItemType);
        }

        private void ShowAction(ActionListItemType itemType)
        {
            // Disposes the previous action's control first, so the container hosts at most one
            // action control.
            ClearActionContainer();

            switch (itemType)
            {
                case ActionListItemType.Select:
                    var dashboardMessage = new DashboardMessage { Dock = DockStyle.Fill };
                    ActionContainer.Controls.Add(dashboardMessage);
                    // Shows empty text when there is no application state or no message.
                    dashboardMessage.SetDashboardMessage(Globals.ThisAddIn.CurrentApplicationState?.DashboardMessage ?? "");
                    break;

                case ActionListItemType.CreateContract:
                    ActionContainer.Controls.Add(new NewContract { Dock = DockStyle.Fill });
                    break;

                case ActionListItemType.FinalizeContract:
                    // Modal dialog, disposed by the using block once it closes. Setting index 0
                    // afterwards re-enters ShowAction through the selection handler and shows the
                    // dashboard.
                    using (var printDialogue = new PrintDialogue())
                    {
                        printDialogue.ShowDialog();
                    }

                    // The dialog is done, so the list goes back to the dashboard.
                    ActionList.SelectedIndex = 0;
                    break;

                case ActionListItemType.ShowDocumentLinks:
                    ShowLinks(LinkType.DocumentLinks);
                    break;

                case ActionListItemType.ShowRelevantTrainingLinks:
                    ShowLinks(LinkType.RelevantTraining);
                    break;

                case ActionListItemType.DocumentIdentification:
                    ActionContainer.Controls.Add(new DocumentIdentification { Dock = DockStyle.Fill });
                    break;

                case ActionListItemType.CompareDocuments:
                    ActionContainer.Controls.Add(new CompareDocuments { Dock = DockStyle.Fill });
                    break;

                case ActionListItemType.DocumentStorage:
                    ActionContainer.Controls.Add(new DocumentStorage { Dock = DockStyle.Fill });
                    break;

                case ActionListItemType.SetRevisionsAuthor:
                    ActionContainer.Controls.Add(new RevisionTakeover { Dock = DockStyle.Fill });
                    break;

                case ActionListItemType.EditorFunctions:
                    ActionContainer.Controls.Add(new EditorFunctions { Dock = DockStyle.Fill });
                    break;
            }
        }

        private void ShowLinks(LinkType linkType)
        {
            // The wait cursor covers the gateway calls, which block on .Result.
            Cursor = Cursors.WaitCursor;
            var documentIdentifier = GlobalFunctions.GetDocumentIdentifier();
            // Picks one of two gateway calls by link type; both take the document identifier.
            var links = linkType == LinkType.DocumentLinks
                ? GatewayFunctions.GetDocumentLinks(documentIdentifier).Result
                : GatewayFunctions.GetRelevantTraining(documentIdentifier).Result;
            Cursor = Cursors.Default;

            var linkList = new FlowLayoutPanel
            {
                Name = "LinkList",
                Dock = DockStyle.Fill,
                AutoScroll = true,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false
            };
            ActionContainer.Controls.Add(linkList);

            // A null or empty result shows a single message label instead of link rows.
            if (links == null || links.Count == 0)
            {
                linkList.Controls.Add(new Label
                {
                    Name = "lblNoLinks",
                    AutoSize = true,
                    Text = linkType == LinkType.DocumentLinks ? "No document links are available for this document" : "No relevant training is available for this document"
                });
                return;
            }

            foreach (DocumentLinkViewModel link in links)
            {
                // Each row is 25 pixels narrower than the panel's client width; the SizeChanged
                // handler below keeps that gap.
                linkList.Controls.Add(new DocumentLink(link) { Width = linkList.ClientSize.Width - 25 });
            }

            // Attached only when rows exist; each resize reapplies the width rule to every child.
            linkList.SizeChanged += (s, e) =>
            {
                foreach (Control row in linkList.Controls)
                {
                    row.Width = linkList.ClientSize.Width - 25;
                }
            };
        }

        private void ClearActionContainer()
        {
            // Takes a snapshot so the controls can still be disposed after Clear, which only
            // detaches them.
            var oldControls = ActionContainer.Controls.Cast<Control>().ToList();
            ActionContainer.Controls.Clear();

            foreach (var control in oldControls)
            {
                control.Dispose();
            }
        }
    }
}
