// Stand-in for the Unity engine (UnityEngine): Random, on System.Random.
namespace UnityEngine
{
    public sealed class Random
    {
        static readonly System.Random sRandom = new System.Random();

        // A float in min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (float)(sRandom.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }

        // An int in min..max-1 (max excluded); min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? sRandom.Next(min, max) : min;
        }
    }
}
