namespace Calririx.CoordinateSystem2D.Layers
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Media.Media3D;

    /// <summary>
    /// Bod pro zobrazení na grafu.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "File simplification.")]
    public struct GraphPoint
    {
        private Point3D position;

        /// <summary>
        /// Gets or sets pozice bodu.
        /// </summary>
        public Point3D Pos
        {
            get
            {
                return this.position;
            }

            set
            {
                this.position = value;
            }
        }

        /// <summary>
        /// Inicializuje novou instanci struktury.
        /// </summary>
        /// <param name="point">Bod - pozice.</param>
        public GraphPoint(Point point)
            : this()
        {
            // this() zeroes the struct first, so Z is 0 here and only X and Y come from point.
            this.position = new Point3D(point.X, point.Y, this.position.Z);
        }

        /// <summary>
        /// Inicializuje novou instanci struktury.
        /// </summary>
        /// <param name="point2D">Bod - pozice.</param>
        /// <param name="zValue">Hodnota popisující o kolik bodů je bod vzdálen, více je za adaptovaným polem.</param>
        /// <param name="data">Informace o bodu.</param>
        public GraphPoint(Point point2D, double zValue, object data)
            : this()
        {
            // The struct must be fully assigned through this() before the Pos setter and the
            // DataObject auto-property can be used here.
            this.Pos = new Point3D(point2D.X, point2D.Y, zValue);
            this.DataObject = data;
        }

        /// <summary>
        /// Vrací bod pozice bez hodnoty z.
        /// </summary>
        /// <returns>bod pozice bez hodnoty z.</returns>
        public Point AsPoint()
        {
            // zValue is dropped; only X and Y remain.
            return new Point(this.Pos.X, this.Pos.Y);
        }

        /// <summary>
        /// Gets or sets zda je přerušena čára.
        /// </summary>
        public bool Interrupt { get; set; }

        /// <summary>
        /// Gets or sets informace o bodu pro interaktivní výpis.
        /// </summary>
        public object DataObject { get; set; }
    }
}
