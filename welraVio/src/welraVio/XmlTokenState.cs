namespace welraVio
{
    /// <summary>
    /// Where PrintMessagePayload stands: in text, inside an opening tag or inside a closing tag
    /// </summary>
    enum XmlTokenState
    {
        Body,
        Open,
        Close
    }
}
