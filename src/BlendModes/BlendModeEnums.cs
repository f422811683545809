/*
 * Declares three enums with explicit integer values: BlendMode runs from 0 to 21 with no gaps,
 * alongside ObjectType and RenderMode.
 */
namespace BlendModes
{
    public enum BlendMode
    {
        Normal = 0,
        Darken = 1,
        Multiply = 2,
        ColorBurn = 3,
        LinearBurn = 4,
        DarkerColor = 5,
        Lighten = 6,
        Screen = 7,
        ColorDodge = 8,
        LinearDodge = 9,
        LighterColor = 10,
        Overlay = 11,
        SoftLight = 12,
        HardLight = 13,
        VividLight = 14,
        LinearLight = 15,
        PinLight = 16,
        HardMix = 17,
        Difference = 18,
        Exclusion = 19,
        Subtract = 20,
        Divide = 21,
    }

    public enum ObjectType
    {
        /// <summary>
        /// Unknown is 0, so an unassigned ObjectType field reads as Unknown.
        /// </summary>
        Unknown = 0,
        UIDefault = 1,
        UIDefaultFont = 2,
        SpriteDefault = 3,
        MeshDefault = 4,
        ParticleDefault = 5,
    }

    public enum RenderMode
    {
        /// <summary>
        /// Grab is 0 and is therefore the default value of any unset RenderMode.
        /// </summary>
        Grab = 0,
        UnifiedGrab = 1,
        Framebuffer = 2,
    }
}
