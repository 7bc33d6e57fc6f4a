/*
 * Names the two sizes a floating action button can take: Normal or Mini.
 */
namespace SyvaNix.Controls
{
    public enum FloatingActionButtonSize
    {
        Normal,
        Mini
    }
}
