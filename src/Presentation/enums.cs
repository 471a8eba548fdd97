namespace DocumentoAlvevik.Presentation{
    /// <summary>
    /// Tipos de Extensión para exportar a Archivo
    /// </summary>
    public enum EnumFileExtension
    {
        /// <summary>
        /// Archivo Word
        /// </summary>
        DOC = 0,
        /// <summary>
        /// Archivo Rich Text Format
        /// </summary>
        RTF = 1
    }


    /// <summary>
    /// Altura de la fuente
    /// </summary>
    public enum EnumFontSize
    {
        /// <summary>
        /// Sin elegir
        /// </summary>
        none = 0,
        /// <summary>
        /// 8 Puntos de Altura
        /// </summary>
        pts8 = 1,
        /// <summary>
        /// 10 Puntos de Altura
        /// </summary>
        pts10 = 2,
        /// <summary>
        /// 11 Puntos de Altura
        /// </summary>
        pts11 = 3,
        /// <summary>
        /// Tomamos el tamaño 11 como Normalizado
        /// </summary>
        Normalize = 4,
    }


    /// <summary>
    /// Tipo de Impresion de Etiqueta
    /// </summary>
    public enum EnumPrinting
    {
        /// <summary>
        /// Sin elegir
        /// </summary>
        none = 0,
        /// <summary>
        /// Impresion en HojaBlanco
        /// </summary>
        HojaBlanco=         1,
        /// <summary>
        /// Impresion el pre-impreso
        /// </summary>
        PreImpreso=    2,
    }


}
