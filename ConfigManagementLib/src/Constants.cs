/*
 * Holds a fixed ElnonoEpoch instant, built anew on each read.
 */
using System;

namespace ConfigManagementLib
{
	class Constants
	{
		public static DateTime ElnonoEpoch
		{
			get { return new DateTime( 1977, 1, 1, 0, 0, 0 ); }
		}
	}
}
