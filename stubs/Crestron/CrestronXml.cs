// Stand-in for the SIMPL# runtime's XML reader (Crestron.SimplSharp.CrestronXml): only the members
// that the library calls, handed to System.Xml.
using System.IO;

namespace Crestron.SimplSharp.CrestronXml
{
    public enum XmlNodeType
    {
        None,
        Element
    }

    /// <summary>
    /// Forward-only reader over XML text
    /// </summary>
    public class XmlReader
    {
        System.Xml.XmlReader _reader;

        public XmlReader(string xml)
        {
            _reader = System.Xml.XmlReader.Create(new StringReader(xml));
        }

        public XmlNodeType NodeType
        {
            get { return _reader.NodeType == System.Xml.XmlNodeType.Element ? XmlNodeType.Element : XmlNodeType.None; }
        }

        public string Name
        {
            get { return _reader.Name; }
        }

        public string Value
        {
            get { return _reader.Value; }
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public bool MoveToAttribute(string name)
        {
            return _reader.MoveToAttribute(name);
        }

        public int ReadElementContentAsInt()
        {
            return _reader.ReadElementContentAsInt();
        }

        public string ReadElementContentAsString()
        {
            return _reader.ReadElementContentAsString();
        }
    }
}
