namespace Calririx.Common
{
    /// <summary>
    /// Souřadnice ve formátu
    /// </summary>
    public enum CoordinationFormat
    {
        /// <summary>
        /// stupně
        /// </summary>
        Degrees,
        /// <summary>
        /// Minuty
        /// </summary>
        Minutes,
        /// <summary>
        /// Sekundy
        /// </summary>
        Seconds,
    }
}
