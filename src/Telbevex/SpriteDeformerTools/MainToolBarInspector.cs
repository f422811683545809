/*
 * Inspector toolbar modes numbered 0 to 3 in declaration order, so STANDART is the default.
 */
namespace Telbevex.SpriteDeformerTools
{
    public enum MainToolBarInspector
    {
        STANDART,
        EDIT_VERTICS,
        EDIT_BOUNDS,
        EDIT_COLOR,
    }
}
