using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace IEHost
{
	static class Program
	{
		/// <summary>
		/// Registers the add-on (with --example, the example module instead), starts the browser with
		/// it, and shows the page given (default about:blank). The other one is unregistered first,
		/// since each add-on runs alone here as it does in an application domain of its own in
		/// Internet Explorer. --unregister unregisters both and ends.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			List<string> rest = new List<string>(args);
			bool example = rest.Remove("--example");
			Assembly[] addOns = { Assembly.Load("AddOn.IxneTra"), Assembly.Load("ExampleAddOn") };
			Assembly addOn = addOns[example ? 1 : 0];
			bool unregister = rest.Remove("--unregister");
			foreach (Assembly other in addOns)
			{
				if (unregister || other != addOn)
					Host.Unregister(other);
			}
			if (unregister)
				return;
			Host.Register(addOn);
			Host host = new Host(addOn);
			host.Start();
			host.Browser.Navigate(rest.Count > 0 ? rest[0] : "about:blank");
			Application.Run(host.Browser.Frame);
		}
	}
}
