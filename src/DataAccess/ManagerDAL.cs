/*
 * Whole-object XML persistence: Load reads a UTF-8 file and deserializes it to the given type for
 * the caller to cast, and Save serializes the object and overwrites the file as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using DocumentoAlvevik.Helpers;

namespace DocumentoAlvevik.DataAccess
{
    /// <summary>
    /// Reads and writes whole objects as XML files.
    /// </summary>
    public static class ManagerDAL
    {
        public static object Load(string path, Type type)
        {
            return XmlSerializeHelper.DeserializeObject(File.ReadAllText(path, Encoding.UTF8), type);
        }

        public static void Save(object o, string path)
        {
            File.WriteAllText(path, XmlSerializeHelper.SerializeObject(o), Encoding.UTF8);
        }
    }
}
