using System.Windows.Media;

namespace Calririx.Maps
{
    /// <summary>
    /// Data generované dlaždice (DataContext šablony TileTemplate).
    /// </summary>
    public class TileGeneratorArgs
    {
        public Brush Background { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Červená dlaždice, např. pro chybu.
        /// </summary>
        public static TileGeneratorArgs GetRed()
        {
            return new TileGeneratorArgs { Background = Brushes.Red };
        }
    }
}
