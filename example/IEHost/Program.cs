using System;
using System.Reflection;
using System.Windows.Forms;

namespace IEHost
{
	static class Program
	{
		/// <summary>
		/// Registers the add-on, starts the browser with it, and shows the page given (default
		/// about:blank).
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Assembly addOn = Assembly.Load("AddOn.IxneTra");
			Host.Register(addOn);
			Host host = new Host(addOn);
			host.Start();
			host.Browser.Navigate(args.Length > 0 ? args[0] : "about:blank");
			Application.Run(host.Browser.Frame);
		}
	}
}
