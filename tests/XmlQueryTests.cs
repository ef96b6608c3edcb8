/*
 * Checks XmlQuery's fallbacks: a missing path or attribute gives -1 from the int readers and an
 * empty string from the text readers, and a non-numeric attribute also gives -1.
 */
using welraVio;
using Xunit;

namespace Tests
{
    public class XmlQueryTests
    {
        const string Xml = "<?xml version=\"1.0\"?><A><B size=\"4\" name=\"x\" bad=\"y\"><C>7</C><D>text</D></B></A>";

        [Fact]
        public void AMissingPathOrAttributeAnswersMinusOneOrEmpty()
        {
            Assert.Equal(4, XmlQuery.ReadIntAttribute(Xml, "A/B", "size"));
            Assert.Equal(-1, XmlQuery.ReadIntAttribute(Xml, "A/B", "count"));
            // The value "y" is not a number, so the int reader gives -1, as it does for a missing
            // attribute.
            Assert.Equal(-1, XmlQuery.ReadIntAttribute(Xml, "A/B", "bad"));
            Assert.Equal(-1, XmlQuery.ReadIntAttribute(Xml, "A/E", "size"));
            Assert.Equal("x", XmlQuery.ReadAttribute(Xml, "A/B", "name"));
            Assert.Equal("", XmlQuery.ReadAttribute(Xml, "A/B", "count"));
            Assert.Equal("", XmlQuery.ReadAttribute(Xml, "A/E", "name"));
            Assert.Equal(7, XmlQuery.ReadIntElement(Xml, "A/B/C"));
            // A missing element gives -1 too.
            Assert.Equal(-1, XmlQuery.ReadIntElement(Xml, "A/B/E"));
            Assert.Equal("text", XmlQuery.ReadElement(Xml, "A/B/D"));
            Assert.Equal("", XmlQuery.ReadElement(Xml, "A/E"));
        }
    }
}
