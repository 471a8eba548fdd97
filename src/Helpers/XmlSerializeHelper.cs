/*
 * Turns objects into XML strings and back, using XmlSerializer over in-memory UTF-8 byte buffers.
 * SerializeObject catches any failure, writes it to the console and returns null.
 * DeserializeObject lets exceptions from bad XML, or from a type that does not match, reach the
 * caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace DocumentoAlvevik.Helpers
{
    public class XmlSerializeHelper
    {
        /// <summary>
        /// A null pObject makes GetType throw inside the try, so the method returns null instead of
        /// throwing.
        /// </summary>
        internal static string SerializeObject(object pObject)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream,
                Encoding.UTF8);
                xs.Serialize(xmlTextWriter, pObject);
                // The whole buffer is decoded as UTF-8 to match the writer's encoding.
                string XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                return XmlizedString.Trim();
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                return null;
            }
        }

        internal static object DeserializeObject(String pXmlizedString, Type type)
        {
            XmlSerializer xs = new XmlSerializer(type);
            // The string is turned back into UTF-8 bytes so the serializer reads from a stream.
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            return xs.Deserialize(memoryStream);
        }

        static private String UTF8ByteArrayToString(Byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return constructedString;
        }

        static private Byte[] StringToUTF8ByteArray(String pXmlString)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
    }
}
