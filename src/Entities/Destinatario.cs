namespace DocumentoAlvevik.Entities
{
    /// <summary>
    /// Recipient of the letter: the postal fields of Persona, with nothing added.
    /// </summary>
    public class Destinatario : Persona
    {
    }
}
