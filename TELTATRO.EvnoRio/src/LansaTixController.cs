/*
 * Dispatches commands for the shared LansaTix store to handlers that do several jobs: they open,
 * close and manage the store, build Passwords and Credit Cards drop-down menus from its XML, and
 * save or restore the HTML form inputs of the current document. OnCommand picks a handler by the
 * command's type, and each handler answers both update calls (Enabled, Caption, Image) and execute
 * calls. One static WinForms timer closes the shared store when it ticks. Each non-update command
 * restarts that timer, and opening or managing the store sets its interval from
 * MillisecondsToNextAutoClose. Form save and load both walk the document's input and select
 * elements and group them under a Form node keyed by each element's owner-document url.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.MshtmlKit;

namespace TELTATRO.EvnoRio {
  public class LansaTixController : ResponderController, IResponderController {

    public LansaTixController(IResponder r)
      : base(r) {
      // The timer is static, so only the first controller constructed creates it and later
      // instances reuse it. An interval of Int32.MaxValue milliseconds (about 24.8 days) keeps it
      // from ticking in practice until an open or manage sets a real interval.
      if (smAutoCloseTimer == null) {
        smAutoCloseTimer = new Timer();
        smAutoCloseTimer.Interval = Int32.MaxValue;
        // The handler is static because the timer is shared by every instance rather than owned by
        // this one.
        smAutoCloseTimer.Tick += new EventHandler(mAutoCloseTimer_Tick);
        smAutoCloseTimer.Start();
      }
    }

    /// <summary>
    /// Stopping and starting restarts the countdown, so the full Interval must elapse again from
    /// now before the next tick.
    /// </summary>
    protected void RestartTimer() {
      smAutoCloseTimer.Stop();
      smAutoCloseTimer.Start();
    }

    /// <summary>
    /// A WinForms timer keeps ticking after an early return, so a close skipped here is retried on
    /// the next tick.
    /// </summary>
    private static void mAutoCloseTimer_Tick(object sender, EventArgs e) {
      // Don't close while we're busy.
      if ((UserAssistent.CurrentMessageBoxOpenCount > 0) || (CommandRouter.CurrentCommand != null))
        return;

      if (LansaTix.Shared.IsOpen) {
        LansaTix.Shared.Close();
      }
    }

    public mshtml.HTMLDocument Document {
      get { return mDocument; }
      set { mDocument = value; }
    }

    protected bool OnMenuLansaTixFormsCommand(CommandContext cc) {
      if (cc.InUpdate) {
        // Execution does nothing beyond returning true; only the enabled state matters, and it
        // needs both an open store and an attached document.
        cc.Enabled = LansaTix.Shared.IsOpen && (Document != null);
        return true;
      }

      return true;
    }

    protected bool OnToolsLansaTixLoadFormCommand(CommandContext cc) {
      if (!LansaTix.Shared.IsOpen)
        return true;

      XmlNode formsRoot = LansaTix.Shared.FormsRoot;

      // Get all of the form inputs and selects
      IEnumerable<mshtml.IHTMLElement> elements;
      {
        HtmlDocumentWrapper doc = new HtmlDocumentWrapper(Document);
        elements = doc.FindAllElementsByTagName("input", "select");
      }

      // See if we have any entries for this document
      bool hasEntries = false;

      // Each element reads its own owner document's url, because elements gathered from one page
      // can belong to different documents. The first match is enough to enable Load.
      foreach (mshtml.IHTMLElement e in elements) {
        mshtml.IHTMLDOMNode2 n = (mshtml.IHTMLDOMNode2) e;

        string url = ((mshtml.DispHTMLDocument) n.ownerDocument).url;

        XmlNode formNode = formsRoot.LookupChildWithAttribute("Form", "url", url);
        if (formNode != null) {
          hasEntries = true;
          break;
        }
      }

      // If this is an update just indicate that we have
      // form entries
      if (cc.InUpdate) {
        cc.Enabled = hasEntries;
        return true;
      }

      XmlNode formsNode = null;
      string lastUrl = null;

      // Walk all of our inputs and selects
      foreach (mshtml.IHTMLElement e in elements) {
        mshtml.IHTMLDOMNode2 n = (mshtml.IHTMLDOMNode2) e;

        // The Form node is looked up again only when the url differs from the previous element's,
        // so a run of elements from one document shares a single lookup.
        string url = ((mshtml.DispHTMLDocument) n.ownerDocument).url;

        // Lookup the form node every time we encounter a new url
        if (url != lastUrl) {
          // Lookup the new form node
          formsNode = formsRoot.LookupChildWithAttribute("Form", "url", url);
          // Remember what url we are now on
          lastUrl = url;
        }

        // Only allow loading of data on pages that had saved form data
        if (formsNode == null)
          continue;

        if (HtmlDocumentWrapper.IsTag(e, "input")) {
          // Handle Input tags
          mshtml.HTMLInputElement input = (mshtml.HTMLInputElement) e;

          // Lookup the entry
          XmlNode entryNode = formsNode.LookupChildWithAttribute(input.type, "name", input.name);
          // Entries are keyed by a child tag equal to the input type plus a name attribute. For
          // example, input type="text" name="user" matches a text element whose name is "user".
          if (entryNode == null)
            continue;

          // Only the radio button whose value equals the saved text is checked. Other buttons in
          // the group are not touched here.
          if (input.type == "radio") {
            if (input.value == entryNode.InnerText) {
              input.@checked = true;
            }
          } else if (input.type == "checkbox") {
            // Checkboxes are saved as "T" or "F", and any stored text other than "T" leaves the
            // box unchecked.
            input.@checked = entryNode.InnerXml == "T";
          } else if ((input.type == "text") || (input.type == "password")) {
            // Other input types receive nothing even if a matching entry exists.
            input.value = entryNode.InnerText;
          }
        } else if (HtmlDocumentWrapper.IsTag(e, "select")) {
          // Handle Select tags
          mshtml.HTMLSelectElement select = (mshtml.HTMLSelectElement) e;

          // Lookup the entry
          XmlNode entryNode = formsNode.LookupChildWithAttribute("select", "name", select.name);
          if (entryNode == null)
            continue;

          // The saved value is an option index, not an option value. A stored "2" selects the
          // third option, whatever text that option now has.
          select.selectedIndex = Convert.ToInt32(entryNode.InnerXml);
        }
      }

      return true;
    }

    protected bool OnToolsLansaTixSaveFormCommand(CommandContext cc) {
      if (!LansaTix.Shared.IsOpen)
        return true;

      // See if we have any form inputs
      bool hasInputs = false;

      // Get all form inputs and selects
      IEnumerable<mshtml.IHTMLElement> elements;
      {
        HtmlDocumentWrapper doc = new HtmlDocumentWrapper(Document);
        elements = doc.FindAllElementsByTagName("input", "select");
      }

      foreach (mshtml.IHTMLElement e in elements) {
        // Hidden inputs are skipped, so only a non-hidden element enables Save.
        if (HtmlDocumentWrapper.GetAttributeValue(e, "type") == "hidden")
          continue;
        hasInputs = true;
        break;
      }

      // If this is an update just indicate that we have
      // UI that we can save
      if (cc.InUpdate) {
        cc.Enabled = hasInputs;
        return true;
      }

      // Create a placeholder for our xml entries
      XmlNode entryNode;

      // Get our forms root
      XmlNode formsRootNode = LansaTix.Shared.FormsRoot;
      XmlNode formNode = null;
      string lastUrl = null;

      // Counts the entries written under the current Form node; it is written out as the entries
      // attribute whenever the url changes and once more after the loop.
      int count = 0;

      // Walk all of our inputs and selects
      foreach (mshtml.IHTMLElement e in elements) {
        if (HtmlDocumentWrapper.GetAttributeValue(e, "type") == "hidden")
          continue;

        mshtml.IHTMLDOMNode2 n = (mshtml.IHTMLDOMNode2) e;

        string url = ((mshtml.DispHTMLDocument) n.ownerDocument).url;

        // If we are about to touch a new form, set the entries count for
        // the old form
        if (url != lastUrl) {
          // Before switching to a new url, the finished form's count is stored, then the count
          // restarts at zero.
          if (formNode != null)
            formNode.SetAttributeString("entries", Convert.ToString(count));
          count = 0;
          // Remember the new url
          lastUrl = url;
          // Lookup any existing form data for this url
          formNode = formsRootNode.LookupChildWithAttribute("Form", "url", url);
          // An existing Form node keeps its node and is reused. Only a newly created node receives
          // url and date attributes here, so the date reflects the first save for that url.
          if (formNode != null)
            // For now we just remove all entries for this url
            formNode.SetChildren("");
          else {
            // This is the first save for this form
            formNode = LansaTix.Shared.FormsRoot.AddChild("Form");
            formNode.SetAttributeString("url", url);
            XmlNodeWrapper.SetAttribute(formNode, "date", DateTime.Now);
          }
        }

        if (HtmlDocumentWrapper.IsTag(e, "input")) {
          // Handle Input tags
          mshtml.HTMLInputElement input = (mshtml.HTMLInputElement) e;

          // Unnamed inputs are skipped because the name is the key used when loading.
          if (input.name == null)
            continue;

          // Text and password values are written as the inner text of an element named after the
          // input type, with a null value stored as an empty string.
          if ((input.type == "text") || (input.type == "password")) {
            count++;
            entryNode = formNode.AddChild(input.type);
            entryNode.SetAttributeString("name", input.name);
            entryNode.InnerText = (input.value != null) ? input.value : "";
          } else if ((input.type == "radio") && input.@checked) {
            count++;
            entryNode = formNode.AddChild("radio");
            entryNode.SetAttributeString("name", input.name);
            entryNode.InnerText = input.value;
          } else if (input.type == "checkbox") {
            count++;
            entryNode = formNode.AddChild("checkbox");
            entryNode.SetAttributeString("name", input.name);
            entryNode.InnerXml = input.@checked ? "T" : "F";
          }
        } else if (HtmlDocumentWrapper.IsTag(e, "select")) {
          // Handle Select tags
          mshtml.HTMLSelectElement select = (mshtml.HTMLSelectElement) e;
          if (select.name == null)
            continue;

          count++;
          entryNode = formNode.AddChild("select");
          entryNode.SetAttributeString("name", select.name);
          // If nothing is selected, the select reports index -1, which is stored as "-1".
          entryNode.InnerXml = Convert.ToString(select.selectedIndex);
        }
      }

      // Set the entries count for the last form
      formNode.SetAttributeString("entries", Convert.ToString(count));

      // Save the file
      LansaTix.Shared.Save();

      return true;
    }

    protected bool OnMenuLansaTixPasswordsCommand(CommandContext cc) {
      if (cc.InUpdate) {
        cc.Enabled = LansaTix.Shared.IsOpen;
        // The menu is rebuilt only while dropping down, and only when the store's ChangeCount
        // differs from the one stamped on the command. Stamping first records which version of the
        // data the rebuilt items show.
        if (cc.DroppingDown && LansaTix.Shared.IsOpen && (cc.Command.ChangeCount != LansaTix.Shared.ChangeCount)) {
          cc.Command.ChangeCount = LansaTix.Shared.ChangeCount;

          XmlNode passwordsRoot = LansaTix.Shared.PasswordsRoot;
          ToolStripDropDown dd = (ToolStripDropDown) cc.GetDropDown();
          dd.Items.Clear();

          foreach (XmlNode node in passwordsRoot.ChildNodes) {
            // Site falls back to "Unknown Site", while a missing Name or Password simply omits
            // that submenu item.
            string site = node.GetAttributeString("Site", "Unknown Site");
            string name = node.GetAttributeString("Name", null);
            string password = node.GetAttributeString("Password", null);

            ToolStripMenuItem mi = new MenuGenericCommand("Site: " + site).AddMenuTo(Responder, dd);

            if (name != null)
              new EditPasteThisCommand("User: ", name).AddTo(Responder, mi);
            if (password != null) {
              // ShowPasswords chooses which of the two paste command types carries the password
              // into the submenu.
              if (LansaTix.Shared.ShowPasswords)
                new EditPasteThisCommand("Password: ", password).AddTo(Responder, mi);
              else
                new EditPasteThisPasswordCommand("Password: ", password).AddTo(Responder, mi);
            }
          }

          // A placeholder item is added when the passwords root has no children, so the drop-down
          // is never empty.
          if (dd.Items.Count == 0)
            new ToolsLansaTixNoPasswordsCommand().AddTo(Responder, dd);
        }
        return true;
      }

      return true;
    }

    protected bool OnMenuLansaTixCreditCardsCommand(CommandContext cc) {
      if (cc.InUpdate) {
        cc.Enabled = LansaTix.Shared.IsOpen;
        // Uses the same ChangeCount check as the passwords menu, so the drop-down is rebuilt only
        // after the store has changed.
        if (cc.DroppingDown && LansaTix.Shared.IsOpen && (cc.Command.ChangeCount != LansaTix.Shared.ChangeCount)) {
          cc.Command.ChangeCount = LansaTix.Shared.ChangeCount;

          XmlNode creditCardsRoot = LansaTix.Shared.CreditCardsRoot;
          ToolStripDropDown dd = (ToolStripDropDown) cc.GetDropDown();
          dd.Items.Clear();

          foreach (XmlNode node in creditCardsRoot.ChildNodes) {
            // Only Name has a default, "Unknown Card". Each other attribute adds a submenu item
            // only when it is present.
            string name = node.GetAttributeString("Name", "Unknown Card");
            string cardType = node.GetAttributeString("CardType", null);
            string cardNumber = node.GetAttributeString("CardNumber", null);
            string expirationDate = node.GetAttributeString("ExpirationDate", null);
            string nameOnCard = node.GetAttributeString("NameOnCard", null);
            string cid = node.GetAttributeString("CID", null);

            ToolStripMenuItem mi = new MenuGenericCommand("Card Name: " + name).AddMenuTo(Responder, dd);

            if (cardType != null)
              new EditPasteThisCommand("Card Type: ", cardType).AddTo(Responder, mi);
            if (cardNumber != null)
              new EditPasteThisCommand("Card Number: ", cardNumber).AddTo(Responder, mi);
            if (expirationDate != null)
              new EditPasteThisCommand("Expiration Date: ", expirationDate).AddTo(Responder, mi);
            if (nameOnCard != null)
              new EditPasteThisCommand("Name on card: ", nameOnCard).AddTo(Responder, mi);
            if (cid != null)
              new EditPasteThisCommand("CID: ", cid).AddTo(Responder, mi);
          }

          if (dd.Items.Count == 0)
            new ToolsLansaTixNoCreditCardsCommand().AddTo(Responder, dd);
        }

        return true;
      }

      return true;
    }

    public bool IsDisposed {
      get { return mDisposed; }
    }

    /// <summary>
    /// Nothing is released here; the call only sets the flag that IsDisposed reports, and repeat
    /// calls return early.
    /// </summary>
    private void Dispose(bool disposing) {
      if (mDisposed)
        return;

      mDisposed = true;
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected bool OnMenuLansaTixCommand(CommandContext cc) {
      if (cc.InUpdate) {
        // The command is always enabled, and its image switches to AlternateImage while the store
        // is open.
        cc.Enabled = true;
        if (LansaTix.Shared.IsOpen)
          cc.Image = cc.Command.AlternateImage;
        else
          cc.Image = cc.Command.Image;
        return true;
      }

      return true;
    }

    protected bool OnToolsLansaTixManageCommand(CommandContext cc) {
      if (cc.InUpdate) {
        cc.Enabled = LansaTix.Shared.IsOpen;
        return true;
      }

      // Executing against a closed store marks the command aborted and shows no dialog.
      if (!LansaTix.Shared.IsOpen) {
        cc.Aborted = true;
        return true;
      }

      using (PropertiesDialog dlg = new PropertiesDialog()) {
        dlg.AssureLocalizedStrings();
        dlg.Text = "Manage Vault";

        dlg.AddPage(new ManageBasicLansaTixDialogPage());
        dlg.AddPage(new ManagePasswordsLansaTixDialogPage());
        dlg.AddPage(new ManageCreditCardsLansaTixDialogPage());
        dlg.AddPage(new ManageFormsLansaTixDialogPage());

        // Cancel marks the command aborted and skips the save; any other result saves the store.
        // The timer is reset in either case.
        DialogResult result = dlg.Run((Control) Responder);
        cc.Aborted = (result == DialogResult.Cancel);

        // Save our changes if the dialog was not cancelled
        if (!cc.Aborted)
          LansaTix.Shared.Save();

        // Make sure our timer is set correctly
        smAutoCloseTimer.Interval = LansaTix.Shared.MillisecondsToNextAutoClose;
        RestartTimer();
      }

      return true;
    }

    protected bool OnToolsLansaTixOpenCommand(CommandContext cc) {
      if (cc.InUpdate) {
        cc.Enabled = true;
        // The caption has three states: Setup when no source file exists, the alternate title
        // while the store is open, and the normal title otherwise.
        if (!LansaTix.Shared.SourceUrl.DoesFileExist()) {
          cc.Caption = "Setup Vault";
          cc.ToolTipText = "Sets up the Vault";
        } else if (LansaTix.Shared.IsOpen) {
          cc.Caption = cc.Command.AlternateMenuTitle;
          cc.ToolTipText = "Closes the Vault";
        } else {
          cc.Caption = cc.Command.MenuTitle;
          cc.ToolTipText = "Opens the Vault";
        }
        return true;
      }

      RestartTimer();

      // Executing while the store is open acts as a toggle and closes it.
      if (LansaTix.Shared.IsOpen) {
        LansaTix.Shared.Close();
        return true;
      }

      // With no source file, the create dialog runs first; if it is not cancelled, control falls
      // through to OpenSafe, which shows the open dialog.
      if (!LansaTix.Shared.SourceUrl.DoesFileExist()) {
        using (CreateLansaTixDialog dlg = new CreateLansaTixDialog()) {
          DialogResult result = dlg.Run((Control) Responder);

          if (result == DialogResult.Cancel) {
            cc.Aborted = true;
            return true;
          }

          smAutoCloseTimer.Interval = LansaTix.Shared.MillisecondsToNextAutoClose;
        }
      }

      // An Abort result calls this handler again from the top. That call restarts the timer and,
      // with the store still closed and the file present, shows the open dialog again, repeating
      // until a result other than Abort is returned.
      DialogResult openResult = OpenSafe();
      if (openResult == DialogResult.Cancel) {
        cc.Aborted = true;
      } else if (openResult == DialogResult.Abort) {
        // We need to retry, this time we hope the user types the right password
        OnToolsLansaTixOpenCommand(cc);
      }

      return true;
    }

    /// <summary>
    /// Returns OK without a dialog when the store is already open; otherwise it returns the open
    /// dialog's result. The timer is set and restarted for every result except Cancel, including
    /// Abort.
    /// </summary>
    protected DialogResult OpenSafe() {
      if (LansaTix.Shared.IsOpen)
        return DialogResult.OK;

      using (OpenLansaTixDialog dlg = new OpenLansaTixDialog()) {
        DialogResult result = dlg.Run((Control) Responder);

        if (result == DialogResult.Cancel)
          return result;

        smAutoCloseTimer.Interval = LansaTix.Shared.MillisecondsToNextAutoClose;
        RestartTimer();

        return result;
      }
    }

    /// <summary>
    /// Returns false when no handler matches, so the caller can tell the command was not handled
    /// here.
    /// </summary>
    public bool OnCommand(CommandContext cc) {
      // We can't reset the auto close timer in update calls.
      if (!cc.InUpdate)
        RestartTimer();

      if (cc.Command is ToolsLansaTixOpenCommand)
        return OnToolsLansaTixOpenCommand(cc);

      if (cc.Command is ToolsLansaTixManageCommand)
        return OnToolsLansaTixManageCommand(cc);

      if (cc.Command is MenuLansaTixPasswordsCommand)
        return OnMenuLansaTixPasswordsCommand(cc);

      if (cc.Command is MenuLansaTixCreditCardsCommand)
        return OnMenuLansaTixCreditCardsCommand(cc);

      if (cc.Command is MenuLansaTixFormsCommand)
        return OnMenuLansaTixFormsCommand(cc);

      if (cc.Command is ToolsLansaTixSaveFormCommand)
        return OnToolsLansaTixSaveFormCommand(cc);

      if (cc.Command is ToolsLansaTixLoadFormCommand)
        return OnToolsLansaTixLoadFormCommand(cc);

      if (cc.Command is MenuLansaTixCommand)
        return OnMenuLansaTixCommand(cc);

      return false;
    }

    mshtml.HTMLDocument mDocument;
    /// <summary>
    /// Shared by all controllers and never replaced once created; its interval is the only setting
    /// changed afterwards.
    /// </summary>
    static Timer smAutoCloseTimer;
    bool mDisposed;
  }
}
