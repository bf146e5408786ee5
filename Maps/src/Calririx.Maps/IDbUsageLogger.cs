/*
 * Callback interface for reporting a named cache's file count and the tiles resolved from it.
 */
namespace Calririx.Maps
{
    public interface IDbUsageLogger
    {
        void LogCacheState(string cacheName, int filesCount, string info);
        void LogResolvedFromCache(string cacheName);
    }
}
