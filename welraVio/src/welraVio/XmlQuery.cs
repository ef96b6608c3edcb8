using System;
using Crestron.SimplSharp.CrestronXml;

namespace welraVio
{
    /// <summary>
    /// Forward-only XML lookups by a slash-separated element path. Every method parses the whole
    /// string again and returns -1 or an empty string when the path or attribute is missing.
    /// </summary>
    static class XmlQuery
    {
        /// <summary>
        /// Static routine to parse XML for an integer value
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="path"></param>
        /// <param name="attr"></param>
        /// <returns></returns>
        public static int ReadIntAttribute(string xml, string path, string attr)
        {
            // Returns -1 both when the attribute is missing and when it is not an integer, so
            // callers cannot tell -1 stored in the XML from a failure.
            XmlReader r = new XmlReader(xml);
            int val;
            if (GetXMLContent(r, path))
            {
                if (r.MoveToAttribute(attr))
                {
                    try
                    {
                        val = int.Parse(r.Value);
                    }
                    catch
                    {
                        val = -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else return -1;
            return val;
        }

        /// <summary>
        /// Static routine to parse XML for a string value
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="path"></param>
        /// <param name="attr"></param>
        /// <returns></returns>
        public static string ReadAttribute(string xml, string path, string attr)
        {
            XmlReader r = new XmlReader(xml);
            if (GetXMLContent(r, path))
            {
                // An empty string means either a missing attribute or an attribute that is empty.
                return r.MoveToAttribute(attr) ? r.Value : string.Empty;
            }
            else return string.Empty;
        }

        /// <summary>
        /// Get content of XML by element
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static int ReadIntElement(string xml, string path)
        {
            XmlReader r = new XmlReader(xml);
            if (GetXMLContent(r, path))
            {
                // Only the missing-path case returns -1. Non-numeric content is not caught here.
                return r.ReadElementContentAsInt();
            }
            else return -1;
        }

        /// <summary>
        /// Get content of XML by element
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ReadElement(string xml, string path)
        {
            XmlReader r = new XmlReader(xml);
            if (GetXMLContent(r, path))
            {
                return r.ReadElementContentAsString();
            }
            else return string.Empty;
        }
        
        /// <summary>
        /// Return XmlReader positioned at correct path
        /// </summary>
        /// <param name="r"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        static bool GetXMLContent(XmlReader r, string path)
        {
            // Each segment is matched by reading forward to the next element with that name, in
            // document order. Nesting is not checked, so the first same-named element later in the
            // document can match.
            string[] paths = path.Split('/');
            foreach (string p in paths)
            {
                while (r.Read())
                {
                    if (r.NodeType == XmlNodeType.Element)
                    {
                        // Get the next node in our path!
                        if (r.NodeType == XmlNodeType.Element && r.Name == p) break;
                    }
                }
            }
            // Success requires the reader to stop on the last segment; running off the end of the
            // document returns false.
            if (r.NodeType == XmlNodeType.Element && r.Name == paths[paths.Length - 1])
                return true;
            return false;
        }
    }
}
