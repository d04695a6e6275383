using System;
using System.Collections.Generic;
using System.Resources;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Looks up localized text by owner type and id in the owner's assembly, in the resources
	/// named after the owner type (key: the id). The given text is used when there is no entry.
	/// </summary>
	public abstract class StringManager
	{
		private static readonly Dictionary<Type, ResourceManager> smManagers = new Dictionary<Type, ResourceManager>();

		public static string Get(Type owner, int id, string fallback)
		{
			ResourceManager rm;
			lock (smManagers)
			{
				if (!smManagers.TryGetValue(owner, out rm))
				{
					if (Array.IndexOf(owner.Assembly.GetManifestResourceNames(), owner.FullName + ".resources") >= 0)
						rm = new ResourceManager(owner.FullName, owner.Assembly);
					smManagers[owner] = rm;
				}
			}
			string s = rm == null ? null : rm.GetString(id.ToString());
			return s ?? fallback;
		}

		/// <summary>
		/// The same lookup as Get.
		/// </summary>
		public static string GetSL(Type owner, int id, string fallback)
		{
			return Get(owner, id, fallback);
		}
	}
}
