using System;
using System.Reflection;
using System.Windows.Forms;

namespace IEHost
{
	static class Program
	{
		/// <summary>
		/// Registers the add-on and the example module, starts the browser with them, and shows the
		/// page given (default about:blank).
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Assembly[] addOns = { Assembly.Load("AddOn.IxneTra"), Assembly.Load("ExampleAddOn") };
			foreach (Assembly addOn in addOns)
				Host.Register(addOn);
			Host host = new Host(addOns);
			host.Start();
			host.Browser.Navigate(args.Length > 0 ? args[0] : "about:blank");
			Application.Run(host.Browser.Frame);
		}
	}
}
