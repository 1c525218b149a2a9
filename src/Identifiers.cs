/*
 * Keeps IdentifierInfo entries so that no two share the same domain, identifier and owner, checked
 * by a linear scan on each Add. Merge copies another collection's entries through that same check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Silver.Configuration
{
	public class Identifiers
    {
		private List<IdentifierInfo> identifierList = new List<IdentifierInfo>();

		public Identifiers()
        {
        }

		public bool Contains(IdentifierInfo info)
        {
			// Compares field by field, so a different IdentifierInfo object with equal values
			// counts as present.
			return identifierList.Any(p => p.Domain == info.Domain && p.Identifier == info.Identifier && p.Owner == info.Owner);
        }

		public bool Contains(string domain, string identifier, IdentifierOwner owner)
        {
			return identifierList.Any(p => p.Domain == domain && p.Identifier == identifier && p.Owner == owner);
		}

		public void Add(IdentifierInfo info)
        {
			if (!Contains(info))
            {
				IdentifierList.Add(info);
            }
        }

		public void Add(string domain, string identifier, IdentifierOwner owner)
		{
			if (!Contains(domain, identifier, owner))
			{
				IdentifierList.Add(new IdentifierInfo(domain, identifier, owner));
			}
		}

		public void Merge(Identifiers source)
        {
			// A null source is ignored; each entry goes through Add, so entries already present
			// are not added again.
			if (source == null) return;

			foreach (IdentifierInfo info in source.IdentifierList)
            {
				Add(info);
            }
        }

		/// <summary>
		/// Items added straight to this list skip the duplicate check.
		/// </summary>
		public List<IdentifierInfo> IdentifierList
        {
			get { return identifierList; }
        }
    }
}
