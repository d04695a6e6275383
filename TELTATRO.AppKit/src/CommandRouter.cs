using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Something that handles commands: OnCommand answers true when it took the command.
	/// </summary>
	public interface IResponder
	{
		bool OnCommand(CommandContext cc);
		IResponder GetFirstResponder();
		IResponder GetNextResponder();
		void SelectPrimary();
		void UpdateUI();
	}

	/// <summary>
	/// Handles commands for a responder, before the responder's own handlers.
	/// </summary>
	public interface IResponderController
	{
		bool OnCommand(CommandContext cc);
	}

	public class ResponderController
	{
		private IResponder mResponder;

		public ResponderController(IResponder responder)
		{
			mResponder = responder;
		}

		public IResponder Responder { get { return mResponder; } }
	}

	/// <summary>
	/// Routes a command along a responder chain: the first responder's current responder first,
	/// then each next responder, until one takes it. Responders registered with StartUpdate get
	/// their items updated.
	/// </summary>
	public class CommandRouter
	{
		private static readonly List<IResponder> smResponders = new List<IResponder>();
		[ThreadStatic]
		private static Command smCurrentCommand;

		private IResponder mFirstResponder;

		public CommandRouter(IResponder firstResponder)
		{
			mFirstResponder = firstResponder;
		}

		public IResponder FirstResponder { get { return mFirstResponder; } }

		/// <summary>
		/// The command being run on this thread, or null.
		/// </summary>
		public static Command CurrentCommand { get { return smCurrentCommand; } }

		public static void StartUpdate(IResponder responder)
		{
			lock (smResponders)
				smResponders.Add(responder);
		}

		public static void StopUpdate(IResponder responder)
		{
			lock (smResponders)
				smResponders.Remove(responder);
		}

		/// <summary>
		/// Asks for an update of the responder (null: of every registered one); it runs from the
		/// responder's message loop.
		/// </summary>
		public static void UpdateUI(IResponder responder)
		{
			List<IResponder> responders;
			lock (smResponders)
				responders = responder == null ? new List<IResponder>(smResponders) : new List<IResponder>(new IResponder[] { responder });
			foreach (IResponder r in responders)
			{
				Control c = r as Control;
				if (c != null && c.IsHandleCreated && !c.IsDisposed)
					c.BeginInvoke(new MethodInvoker(delegate { UpdateUINow(r); }));
			}
		}

		/// <summary>
		/// Updates the responder's items now.
		/// </summary>
		public static void UpdateUINow(IResponder responder)
		{
			responder.UpdateUI();
		}

		/// <summary>
		/// The responder that has the focus inside the control, else the control.
		/// </summary>
		public static IResponder GetCurrentResponder(Control control)
		{
			Control focused = control;
			while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
				focused = ((ContainerControl)focused).ActiveControl;
			for (; focused != null && focused != control; focused = focused.Parent)
			{
				if (focused is IResponder)
					return (IResponder)focused;
			}
			return control as IResponder;
		}

		/// <summary>
		/// The nearest responder from the control up its parents, or null.
		/// </summary>
		public static IResponder FindResponder(Control control)
		{
			for (; control != null; control = control.Parent)
			{
				if (control is IResponder)
					return (IResponder)control;
			}
			return null;
		}

		/// <summary>
		/// Runs the command; an error is reported to the user. False when no one took it.
		/// </summary>
		public static bool TryInvoke(IResponder firstResponder, object sender, Command command)
		{
			Command previous = smCurrentCommand;
			smCurrentCommand = command;
			try
			{
				return Route(firstResponder, new CommandContext(command, sender, false, false));
			}
			catch (Exception e)
			{
				new UserAssistent(firstResponder as Control).ReportException(e.Message);
				return false;
			}
			finally
			{
				smCurrentCommand = previous;
			}
		}

		/// <summary>
		/// Asks the chain for the item's state and gives it to the item; an item no one answers
		/// for keeps its state.
		/// </summary>
		internal static void UpdateItem(IResponder firstResponder, ToolStripItem item, bool droppingDown)
		{
			Command command = (Command)item.Tag;
			CommandContext cc = new CommandContext(command, item, true, droppingDown);
			if (Route(firstResponder, cc))
				cc.ApplyTo(item);
		}

		private static bool Route(IResponder firstResponder, CommandContext cc)
		{
			for (IResponder r = firstResponder.GetFirstResponder(); r != null; r = r.GetNextResponder())
			{
				if (r.OnCommand(cc))
					return true;
			}
			return false;
		}
	}
}
