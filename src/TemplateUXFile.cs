/*
 * Reuses TemplateFile's reading and writing unchanged, so files under UXFiles/UXFile form their
 * own typed list.
 */
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for TemplateUXFile.
	/// </summary>
	public class TemplateUXFile : TemplateFile
	{
		public TemplateUXFile()
		{
		}

        public TemplateUXFile(XmlNode nodTemplateUXFile) : base(nodTemplateUXFile)
		{
		}
    }
}
