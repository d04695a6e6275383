/*
 * Empty class whose type anchors LoadImage lookups for the Vault menu images.
 */
using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	public class Resources
	{
	}
}
