/*
 * Kinds of configuration item that an identifier can belong to.
 */
namespace Silver.Configuration
{
    public enum IdentifierOwner
    {
        BaseEntity,
        LinkedList,
        LookUp,
        BasementCall,
        UploadAction
    }
}
