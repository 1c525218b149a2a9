/*
 * Immutable record of one identifier: its domain, the identifier itself and its owner, all fixed
 * by the constructor. Identifiers uses all three values to tell entries apart.
 */
namespace Silver.Configuration
{
	public class IdentifierInfo
    {
		private string identifier;
		private string domain;
		private IdentifierOwner owner;

		public IdentifierInfo(string domain, string identifier, IdentifierOwner owner)
        {
			this.domain = domain;
			this.identifier = identifier;
			this.owner = owner;
        }

		public string Domain
        {
			get { return domain; }
        }

		public string Identifier
        {
			get { return identifier; }
        }

		public IdentifierOwner Owner
        {
			get { return owner; }
        }
    }
}
