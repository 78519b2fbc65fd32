// Stand-in for UnityEngine.Random: seeded from Settings UNITY_RANDOM_SEED when set (again whenever that setting changes);
// InitState reseeds.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator;
        private static string seedSetting;

        private static System.Random Generator
        {
            get
            {
                string setting = Settings.Get("UNITY_RANDOM_SEED", null);
                if (generator == null || setting != seedSetting)
                {
                    int seed;
                    seedSetting = setting;
                    generator = int.TryParse(setting, out seed) ? new System.Random(seed) : new System.Random();
                }
                return generator;
            }
        }

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>A float in [0, 1] (both inclusive).</summary>
        public static float value { get { return (float)(Generator.Next(0x1000001) / (double)0x1000000); } }

        /// <summary>An int in [minInclusive, maxExclusive); minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : Generator.Next(minInclusive, maxExclusive);
        }

        /// <summary>A float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
