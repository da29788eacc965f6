/*
 * Lists the image effects as numbered kinds, from gray and sepia through spot to normal.
 */
namespace KeyMissionUtility
{
    // Image effect kinds.
    public enum EffectType
    {
        EFFECT_GRAY = 0,
        EFFECT_SEPIA = 1,
        EFFECT_FADEIN = 2,
        EFFECT_FADEOUT = 3,
        EFFECT_AVERAGE = 4,
        EFFECT_SPOT = 5,
        EFFECT_NORMAL = 6,
    }
}
