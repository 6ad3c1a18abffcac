/*
 * String constants naming the five shell regions, shared as region keys.
 */
namespace MefBasic
{
    public class RegionNames
    {
        public const string TopRegion = "TopRegion";

        public const string LeftRegion = "LeftRegion";

        public const string MiddleRegion = "MiddleRegion";

        public const string RightRegion = "RightRegion";

        public const string BottomRegion = "BottomRegion";
    }
}
