/*
 * Network modes: WebMapProvider accepts expired cached tiles in Offline and DataSaving, and never
 * downloads in Offline.
 */
namespace Calririx.Maps
{
    public enum NetworkMode
    {
        Online, Offline, DataSaving
    }
}
