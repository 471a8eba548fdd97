namespace DocumentoAlvevik.Printing.TipoImpresion
{
    /// <summary>
    /// Tipo de Impresion del Documento
    /// </summary>
    public enum EnumTipoImpresion
    {
        /// <summary>
        /// Impresiona en una Hoja Blanca
        /// </summary>
        HojaBlanco = 1, 
        /// <summary>
        /// Impresion en un Formulario Pre-impreso
        /// </summary>
        Preimpreso = 2
    }
}
