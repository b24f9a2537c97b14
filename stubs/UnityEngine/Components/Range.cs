// Stand-in for Unity's UnityEngine.SocialPlatforms.Range: a start index and a count.
namespace UnityEngine.SocialPlatforms
{
    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }
}
