/*
 * Whether a service method responds with a single item or a list.
 */
namespace Silver.Configuration
{
    public enum ServiceMethodResponseTypes
    {
        Single,
        List
    }
}
