// Stand-in for Unity's Caching: the download cache's settings (nothing is cached; WWW reads every time).
namespace UnityEngine
{
    public static class Caching
    {
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
    }
}
