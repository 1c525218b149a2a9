/*
 * A ConstraintBase subclass for print constraints: the base constructor does the parsing, and this
 * class only supplies its ClassName.
 */
using System.Xml;

namespace Silver.Configuration
{
	public class SilverPrintConstraint: ConstraintBase
	{
		public SilverPrintConstraint()
		{
		}

		public SilverPrintConstraint(System.Xml.XmlNode nodConfig): base(nodConfig)
		{
		}

        public override string ClassName
        {
            get {return "SilverPrintConstraint"; }
        }
    }
}
