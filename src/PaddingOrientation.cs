/*
 * Side on which padding is applied, either left or right.
 */
namespace Silver.Configuration
{
    public enum PaddingOrientation
    {
        Left,
        Right
    }
}
