/*
 * Order-by direction, which XmlSerializer reads and writes as asc or desc.
 */
using System.Xml.Serialization;

namespace Silver.Configuration
{
    public enum QueryOrderByDirections
    {
        [XmlEnum(Name = "asc")] Ascending,
        [XmlEnum(Name = "desc")] Descending,
    }
}
