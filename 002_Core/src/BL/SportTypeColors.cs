/*
 * Holds a static lookup from long keys to long color values, plus a separate DefaultColor
 * constant. The table is a plain Dictionary built by the static field initializer and shared by
 * every caller.
 */
namespace Core.BL
{
    using System.Collections.Generic;

    public static class SportTypeColors
    {
        /// <summary>
        /// Keys are not contiguous: 0, 22, 25, 27 to 33, 64 and 71 have no entry, and reading an
        /// absent key with the indexer throws KeyNotFoundException, so a lookup that may miss needs
        /// TryGetValue or ContainsKey. Keys 0x44 and 0x48 (68 and 72) map to the same value.
        /// </summary>
        public static IDictionary<long, long> Color = new Dictionary<long, long> { 
            { 1L, 4278233905L },
            { 2L, 4278219452L },
            { 3L, 4294940928L },
            { 4L, 4286650116L },
            { 5L, 4289421568L },
            { 6L, 4285206604L },
            { 7L, 4280839885L },
            { 8L, 4284957221L },
            { 9L, 4280772660L },
            { 10L, 4289431808L },
            { 11L, 4287323705L },
            { 12L, 4288763952L },
            { 13L, 4288757852L },
            { 14L, 4292620450L },
            { 15L, 4278267780L },
            { 0x10L, 4283929322L },
            { 0x11L, 4278208640L },
            { 0x12L, 4291572531L },
            { 0x13L, 4281175604L },
            { 20L, 4289406976L },
            { 0x15L, 4290552077L },
            { 0x17L, 4286343950L },
            { 0x18L, 4286538214L },
            { 0x1aL, 4278206140L },
            { 0x22L, 4294144033L },
            { 0x23L, 4288351530L },
            { 0x24L, 4283398466L },
            { 0x25L, 4278203289L },
            { 0x26L, 4289622784L },
            { 0x27L, 4293403427L },
            { 40L, 4281350237L },
            { 0x29L, 4280311958L },
            { 0x2aL, 4294389118L },
            { 0x2bL, 4293959446L },
            { 0x2cL, 4280055807L },
            { 0x2dL, 4287189155L },
            { 0x2eL, 4293143633L },
            { 0x2fL, 4289949775L },
            { 0x30L, 4279339278L },
            { 0x31L, 4284581068L },
            { 50L, 4289146414L },
            { 0x33L, 4279604824L },
            { 0x34L, 4279330729L },
            { 0x35L, 4290712432L },
            { 0x36L, 4280309287L },
            { 0x37L, 4286669256L },
            { 0x38L, 4289823280L },
            { 0x39L, 4291652700L },
            { 0x3aL, 4291471931L },
            { 0x3bL, 4281410704L },
            { 60L, 4289275220L },
            { 0x3dL, 4278223807L },
            { 0x3eL, 4281570772L },
            { 0x3fL, 4280623478L },
            { 0x41L, 4288482117L },
            { 0x42L, 4291589922L },
            { 0x43L, 4283787314L },
            { 0x44L, 4278208427L },
            { 0x45L, 4287627296L },
            { 70L, 4279726661L },
            { 0x48L, 4278208427L },
            { 0x49L, 4284874854L },
            { 0x4aL, 4286426325L },
            { 0x4bL, 4283795541L }
        };
        /// <summary>
        /// A const, so its value is copied at compile time into each assembly that reads it, and
        /// changing it needs those assemblies rebuilt. It is not an entry of the Color dictionary.
        /// </summary>
        public const long DefaultColor = 8236245L;
    }
}
