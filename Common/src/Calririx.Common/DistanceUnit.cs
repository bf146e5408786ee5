namespace Calririx.Common
{
    /// <summary>
    /// Jednotky vzdálenosti
    /// </summary>
    public enum DistanceUnit
    {
        /// <summary>
        /// Metr
        /// </summary>
        Meter,
        /// <summary>
        /// Kilometr
        /// </summary>
        Kilometre,
        /// <summary>
        /// Yard
        /// </summary>
        Yard,
        /// <summary>
        /// Míle
        /// </summary>
        Mile,
    }
}
