/*
 * Event data holding the outcome of a licence check: two flags, a numeric code and a status value,
 * each read and written through a get/set method pair with no validation.
 */
namespace welraVio
{
    using System;

    /// <summary>
    /// Fields start as false, zero and Valid, the first enum member, until a setter runs, so an
    /// instance nobody has set reports a valid status.
    /// </summary>
    internal sealed class LicenceEventArgs : EventArgs
    {
        private bool enabled;
        private bool confirmed;
        private int statusCode;
        private LicenceStatus status;

        public LicenceEventArgs()
        {
        }

        public bool GetEnabled()
        {
            return enabled;
        }

        public void SetEnabled(bool value)
        {
            enabled = value;
        }

        public bool GetConfirmed()
        {
            return confirmed;
        }

        public void SetConfirmed(bool value)
        {
            confirmed = value;
        }

        public int GetStatusCode()
        {
            return this.statusCode;
        }

        public void SetStatusCode(int value)
        {
            statusCode = value;
        }

        public LicenceStatus GetStatus()
        {
            return this.status;
        }

        public void SetStatus(LicenceStatus value)
        {
            this.status = value;
        }
    }
}
