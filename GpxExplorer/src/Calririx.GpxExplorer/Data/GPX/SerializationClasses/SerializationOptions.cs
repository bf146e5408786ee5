/*
 * Holds process-wide static export settings: the GPX schema version and the Garmin and Groundspeak
 * extension versions. The static constructor sets the same defaults as SetDefaultExport, and a
 * chosen setting stays in effect for every caller until the next call changes it.
 */
namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
    public class SerializationOptions
    {
        static SerializationOptions()
        {
            GarminVersion = GarminExtensionVersions.v3;
            GpxVersion = GpxVersion.v1_1;
            GroundspeakVersion = GroundspeakExtensionVersions.v1_0;
        }

        /// <summary>
        /// Switches to GPX 1.0 and leaves GarminVersion as it was.
        /// </summary>
        public static void SetGeocachingExport()
        {
            GpxVersion = GpxVersion.v1_0;
            GroundspeakVersion = GroundspeakExtensionVersions.v1_0;
        }

        public static void SetDefaultExport()
        {
            GarminVersion = GarminExtensionVersions.v3;
            GpxVersion = GpxVersion.v1_1;
            GroundspeakVersion = GroundspeakExtensionVersions.v1_0;
        }

        public static GarminExtensionVersions GarminVersion { get; set; }
        public static GroundspeakExtensionVersions GroundspeakVersion { get; set; }
        public static GpxVersion GpxVersion { get; set; }
    }
}
