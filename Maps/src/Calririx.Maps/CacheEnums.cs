/*
 * Enumerations naming where a tile was obtained (network, persistent cache or in-memory cache) and
 * a custom web map type.
 */
namespace Calririx.Maps
{
    public enum GetTileSource { Network = 1, Cache, RamCache }
    public enum CustomWebMapType { MercatorOSM = 1}
}
