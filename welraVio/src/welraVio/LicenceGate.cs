namespace welraVio
{
    /// <summary>
    /// Licence check in front of switching and PTZ. It keeps the settings it was given and a
    /// session state, and passes only while that state holds a confirmed licence.
    /// </summary>
    internal sealed class LicenceGate
    {
        ClientConfig _config;
        SessionState _session = new SessionState();

        public LicenceGate(ClientConfig config)
        {
            _config = config;
            // Valid is the enum's member zero, so the state is set to NoContact until a licence
            // is confirmed.
            _session.SetLicence(LicenceStatus.NoContact);
        }

        /// <summary>
        /// True only while the licence is confirmed
        /// </summary>
        /// <returns></returns>
        public bool R()
        {
            return _session.GetLicence() == LicenceStatus.Valid;
        }
    }
}
