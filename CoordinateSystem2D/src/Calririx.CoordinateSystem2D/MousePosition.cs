namespace Calririx.CoordinateSystem2D
{
    /// <summary>
    /// Pozice myši, v obou systémech souřadnic. Nemusí být použita. Potom jsou obě stejné.
    /// </summary>
    public struct MousePosition
    {
        /// <summary>
        /// Inicializuje novou instanci struktury.
        /// </summary>
        /// <param name="relative">Pozice na virtuálním grafu.</param>
        /// <param name="position">Pozice na reálném grafu.</param>
        public MousePosition(System.Windows.Point relative, System.Windows.Point position)
            : this()
        {
            // this() assigns the struct first so the auto-properties can be set. The default
            // struct has both positions at (0,0).
            this.RelativePosition = relative;
            this.Position = position;
        }

        /// <summary>
        /// Pozice na virtuálním grafu.
        /// </summary>
        public System.Windows.Point RelativePosition { get; private set; }

        /// <summary>
        /// Pozice na realném (adaptovaném) grafu.
        /// </summary>
        public System.Windows.Point Position { get; private set; }
    }
}
