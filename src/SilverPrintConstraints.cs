/*
 * A serializable list typed as ConstraintBase, so it accepts any subclass, although SilverPrint
 * adds only SilverPrintConstraint items.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverPrintConstraints : List<ConstraintBase>
	{
		public SilverPrintConstraints()
		{
		}
	}
}
