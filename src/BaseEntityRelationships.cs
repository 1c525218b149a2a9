/*
 * Plain list of relationships, with no members of its own.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
	[Serializable]
	public class BaseEntityRelationships : List<BaseEntityRelationship>
	{
	}
}
