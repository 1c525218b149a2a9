/*
 * Adds no members to its base parameter type; the constructor only calls base.
 */
using System.Xml.Serialization;

namespace Silver.Configuration
{
    public class DisplayText : Silver.Models.SilverModels.SilverParameter
    {
        public DisplayText()
            : base()
        {
        }
    }
}
