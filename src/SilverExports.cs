/*
 * A serializable list of SilverExport definitions, with no behaviour beyond List.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverExports : List<SilverExport>
	{
		public SilverExports()
		{
		}
	}
}
