using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	[AttributeUsage(AttributeTargets.Class)]
	public class FormatCommandGroupAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class MenuCommandGroupAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class HelpCommandGroupAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class MiscCommandGroupAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ToolsCommandGroupAttribute : Attribute { }

	/// <summary>
	/// Something the user can do, shown as a tool strip item. The item's Tag is the command; its
	/// state comes from the responders' handlers on each update pass, and clicking it runs the
	/// first handler that takes it.
	/// </summary>
	public class Command
	{
		private object mArgument;
		private CommandRouter mRouter;
		private int mChangeCount;
		private Timer mAnimationTimer;

		public Command()
		{
		}

		/// <summary>
		/// The argument reaches the handlers as CommandContext.Argument.
		/// </summary>
		public Command(object arg)
		{
			mArgument = arg;
		}

		/// <summary>
		/// The class name without "Command", unless a command names itself.
		/// </summary>
		public virtual string MenuTitle
		{
			get
			{
				string name = GetType().Name;
				return name.EndsWith("Command") ? name.Substring(0, name.Length - "Command".Length) : name;
			}
		}

		public virtual string AlternateMenuTitle { get { return MenuTitle; } }

		public virtual string ToolTipText { get { return MenuTitle; } }

		public virtual Image Image { get { return null; } }

		public virtual Image AlternateImage { get { return Image; } }

		/// <summary>
		/// Image when there is one, else the title; in a drop-down an item with an image shows its title too.
		/// </summary>
		public virtual ToolStripItemDisplayStyle DisplayStyle
		{
			get { return Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text; }
		}

		/// <summary>
		/// The command's own shortcut; users may choose another.
		/// </summary>
		public virtual Keys ShortcutKeys { get { return Keys.None; } }

		public object Argument { get { return mArgument; } }

		/// <summary>
		/// The responder the command was added for; set by AddTo before PostInit.
		/// </summary>
		public CommandRouter Router { get { return mRouter; } }

		/// <summary>
		/// State a handler keeps on the command between passes.
		/// </summary>
		public int ChangeCount
		{
			get { return mChangeCount; }
			set { mChangeCount = value; }
		}

		internal Timer AnimationTimer
		{
			get { return mAnimationTimer; }
			set { mAnimationTimer = value; }
		}

		/// <summary>
		/// Runs once the item is made and added; menus fill their drop-down here.
		/// </summary>
		public virtual void PostInit(ToolStripItem item)
		{
		}

		/// <summary>
		/// Makes the command's item and adds it to the strip or drop-down.
		/// </summary>
		public ToolStripItem AddTo(IResponder firstResponder, ToolStrip target)
		{
			mRouter = new CommandRouter(firstResponder);
			ToolStripItem item = CreateItem(target is ToolStripDropDown);
			if (!(item is ToolStripControlHost))
				item.Text = MenuTitle;
			item.ToolTipText = ToolTipText;
			item.Image = Image;
			item.DisplayStyle = target is ToolStripDropDown && DisplayStyle == ToolStripItemDisplayStyle.Image ? ToolStripItemDisplayStyle.ImageAndText : DisplayStyle;
			item.Tag = this;
			if (!(this is MenuCommand))
				item.Click += delegate { CommandRouter.TryInvoke(firstResponder, item, this); };
			ToolStripDropDownItem menu = item as ToolStripDropDownItem;
			if (menu != null)
			{
				// The menu's own pass may rebuild its drop-down; its items are updated after it.
				menu.DropDownOpening += delegate
				{
					CommandRouter.UpdateItem(firstResponder, item, true);
					foreach (ToolStripItem child in menu.DropDownItems)
					{
						if (child.Tag is Command)
							CommandRouter.UpdateItem(((Command)child.Tag).Router.FirstResponder, child, false);
					}
				};
			}
			target.Items.Add(item);
			PostInit(item);
			return item;
		}

		public ToolStripItem AddTo(IResponder firstResponder, ToolStripMenuItem parent)
		{
			return AddTo(firstResponder, parent.DropDown);
		}

		public ToolStripMenuItem AddMenuTo(IResponder firstResponder, ToolStripDropDown target)
		{
			return (ToolStripMenuItem)AddTo(firstResponder, target);
		}

		/// <summary>
		/// The item the command shows as: a menu item in a drop-down, else a button.
		/// </summary>
		protected virtual ToolStripItem CreateItem(bool inDropDown)
		{
			return inDropDown ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
		}

		/// <summary>
		/// Runs the command from its item with the given argument.
		/// </summary>
		protected bool Invoke(ToolStripItem item, object argument)
		{
			mArgument = argument;
			return CommandRouter.TryInvoke(mRouter.FirstResponder, item, this);
		}

		public static ToolStripItem AddLabelTo(ToolStrip target, string text)
		{
			ToolStripLabel label = new ToolStripLabel(text);
			target.Items.Add(label);
			return label;
		}

		public static ToolStripSeparator AddSeparatorTo(ToolStrip target)
		{
			ToolStripSeparator separator = new ToolStripSeparator();
			target.Items.Add(separator);
			return separator;
		}

		/// <summary>
		/// The drop-down of an item, or null when it has none.
		/// </summary>
		public static ToolStripDropDown GetDropDownItem(ToolStripItem item)
		{
			ToolStripDropDownItem d = item as ToolStripDropDownItem;
			return d == null ? null : d.DropDown;
		}

		public ToolStripDropDown GetDropDown(ToolStripItem item)
		{
			return GetDropDownItem(item);
		}

		/// <summary>
		/// An image embedded in the anchor type's assembly under the key.
		/// </summary>
		public static Image LoadImage(Type anchor, string key)
		{
			return ApplicationResources.Shared.GetImage(anchor, key);
		}
	}

	/// <summary>
	/// A command that is a menu: a drop-down button on a strip, a menu item in a drop-down.
	/// Its item opens the menu and runs nothing.
	/// </summary>
	public class MenuCommand : Command
	{
		protected override ToolStripItem CreateItem(bool inDropDown)
		{
			return inDropDown ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
		}
	}

	public class MenuGenericCommand : MenuCommand
	{
		private string mTitle;

		public MenuGenericCommand(string title)
		{
			mTitle = title;
		}

		public override string MenuTitle { get { return mTitle; } }
	}

	/// <summary>
	/// One pass over a command: an update pass (InUpdate) asks for its state, starting from
	/// disabled, visible and unchecked with the command's own texts; otherwise it runs it.
	/// </summary>
	public class CommandContext
	{
		private Command mCommand;
		private object mSender;
		private bool mInUpdate;
		private bool mDroppingDown;

		internal CommandContext(Command command, object sender, bool inUpdate, bool droppingDown)
		{
			mCommand = command;
			mSender = sender;
			mInUpdate = inUpdate;
			mDroppingDown = droppingDown;
			Visible = true;
			Caption = command.MenuTitle;
			ToolTipText = command.ToolTipText;
			Argument = command.Argument;
			ToolStripItem item = sender as ToolStripItem;
			Image = item != null ? item.Image : command.Image;
		}

		public Command Command { get { return mCommand; } }
		public object Sender { get { return mSender; } }
		public ToolStripItem SenderItem { get { return mSender as ToolStripItem; } }
		public bool InUpdate { get { return mInUpdate; } }

		/// <summary>
		/// True for the pass run as the item's drop-down opens.
		/// </summary>
		public bool DroppingDown { get { return mDroppingDown; } }

		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public bool Checked { get; set; }
		public string Caption { get; set; }
		public string ToolTipText { get; set; }
		public Image Image { get; set; }
		public object Argument { get; set; }
		public bool Aborted { get; set; }

		/// <summary>
		/// The entries of a combo box item; null leaves them as they are.
		/// </summary>
		public StringList Items { get; set; }

		/// <summary>
		/// The timer StartAnimate started for the command, or null.
		/// </summary>
		public Timer AnimationTimer { get { return mCommand.AnimationTimer; } }

		/// <summary>
		/// Calls the action every interval from now on, for as long as the command lives.
		/// </summary>
		public void StartAnimate(int intervalMs, MethodInvoker tick)
		{
			Timer timer = new Timer();
			timer.Interval = intervalMs;
			timer.Tick += delegate { tick(); };
			mCommand.AnimationTimer = timer;
			timer.Start();
		}

		public ToolStripDropDown GetDropDown()
		{
			return Command.GetDropDownItem(SenderItem);
		}

		/// <summary>
		/// Gives the item the state the pass set.
		/// </summary>
		internal void ApplyTo(ToolStripItem item)
		{
			item.Enabled = Enabled;
			item.Visible = Visible;
			if (!(item is ToolStripControlHost) && item.Text != Caption)
				item.Text = Caption;
			item.ToolTipText = ToolTipText;
			if (item.Image != Image)
				item.Image = Image;
			if (item is ToolStripMenuItem)
				((ToolStripMenuItem)item).Checked = Checked;
			else if (item is ToolStripButton)
				((ToolStripButton)item).Checked = Checked;
			ToolStripComboBox combo = item as ToolStripComboBox;
			if (combo != null && Items != null)
			{
				string text = combo.Text;
				combo.Items.Clear();
				combo.Items.AddRange(Items.ToArray());
				combo.Text = text;
			}
		}
	}
}
