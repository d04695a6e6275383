/*
 * A plain list of IUrl locations, adding nothing to List<IUrl>.
 */
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	public class UrlList : List<IUrl>
	{
	}
}
