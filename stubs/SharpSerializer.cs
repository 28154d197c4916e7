// Stand-in for the SharpSerializer library (Polenter.Serialization): Serialize and Deserialize of
// public get/set properties, handed to System.Xml.Serialization.XmlSerializer. The file's root
// element names its type.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Polenter.Serialization
{
    public class SharpSerializer
    {
        public void Serialize(object data, string filename)
        {
            using (FileStream stream = File.Create(filename))
                new XmlSerializer(data.GetType()).Serialize(stream, data);
        }

        public object Deserialize(string filename)
        {
            using (XmlReader reader = XmlReader.Create(filename))
            {
                reader.MoveToContent();
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(reader.LocalName)).First(t => t != null);
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
