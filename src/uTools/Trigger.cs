/*
 * Pointer events numbered 0 to 4 in declaration order, so OnPointerEnter is the default.
 */
using UnityEngine;

namespace uTools
{
    public enum Trigger
    {
        OnPointerEnter,
        OnPointerDown,
        OnPointerClick,
        OnPointerUp,
        OnPointerExit
    }
}
