/*
 * A serializable list of the SilverExportConstraint items that SilverExport fills from Constraint
 * elements.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverExportConstraints : List<SilverExportConstraint>
	{
		public SilverExportConstraints()
		{
		}
	}
}
