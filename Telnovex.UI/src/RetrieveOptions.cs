/*
 * Lists how much to retrieve: one item, a range, or everything.
 */
using System;

namespace Telnovex.UI
{
	public enum RetrieveOptions
	{
		Single, Range, All
	}
}
