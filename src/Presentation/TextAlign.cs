namespace DocumentoAlvevik.Presentation
{
    /// <summary>
    /// Alineacion de Texto
    /// </summary>
    public enum TextAlign
    {
        /// <summary>
        /// Alinear a Izquierda
        /// </summary>
        Left = 1,
        /// <summary>
        /// Alinear a Derecha
        /// </summary>
        Right = 2,
        /// <summary>
        /// Alinear al Centro
        /// </summary>
        Center = 3,
        /// <summary>
        /// Justificar Texto
        /// </summary>
        Justify = 4
    }
}
