/*
 * Holds plain data. Three classes map snake_case JSON keys to properties through Newtonsoft.Json's
 * `JsonProperty` attributes, and two classes are get/set holders. `HikClient.InitLicence` fills a
 * `ClientConfig` and passes it to `LicenceGate`. No class validates or converts values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharp.Net;
using Crestron.SimplSharp.CrestronXml;

namespace welraVio
{
    /// <summary>
    /// `ExpiresAt` is nullable, so a missing or null expires_at stays null instead of 0.
    /// </summary>
    sealed class AuthToken
    {
        string _o_auth_id;
        string _access_token;
        long? _expires_at;
        string _region;
        [JsonProperty("o_auth_id")]
        public string OAuthId { get { return this._o_auth_id; } set { this._o_auth_id = value; } }

        [JsonProperty("access_token")]
        public string AccessToken { get { return this._access_token; } set { this._access_token = value; } }

        [JsonProperty("expires_at")]
        public long? ExpiresAt { get { return this._expires_at; } set { this._expires_at = value; } }

        [JsonProperty("region")]
        public string Region { get { return this._region; } set { this._region = value; } }
    }

    /// <summary>
    /// `ValidTo` is nullable, while `Count` is a plain int, so a missing count reads as 0.
    /// </summary>
    sealed class LicenceInfo
    {
        long? _valid_to;
        int _count;
        [JsonProperty("valid_to")]
        public long? ValidTo { get { return this._valid_to; } set { this._valid_to = value; } }

        [JsonProperty("count")]
        public int Count { get { return this._count; } set { this._count = value; } }
    }

    /// <summary>
    /// error_code maps to a string, and data nests a `LicenceInfo` that stays null when the key is
    /// absent.
    /// </summary>
    sealed class LicenceReply
    {
        string _message;
        string _error_code;
        LicenceInfo _data;
        [JsonProperty("message")]
        public string Message { get { return this._message; } set { this._message = value; } }

        [JsonProperty("error_code")]
        public string ErrorCode { get { return this._error_code; } set { this._error_code = value; } }

        [JsonProperty("data")]
        public LicenceInfo Data { get { return this._data; } set { this._data = value; } }
    }

    /// <summary>
    /// `HikClient` sets all five values before handing the object to `LicenceGate`; the setters
    /// store exactly what they receive.
    /// </summary>
    sealed class ClientConfig
    {
        string _vendor;
        string _productCode;
        string _appName;
        bool _enabled;
        bool _cached;

        public string GetVendor() { return _vendor; }
        public void SetVendor(string value) { _vendor = value; }

        public string GetProductCode() { return _productCode; }
        public void SetProductCode(string value) { _productCode = value; }

        public string GetAppName() { return _appName; }
        public void SetAppName(string value) { _appName = value; }

        public bool IsEnabled() { return _enabled; }
        public void SetEnabled(bool value) { _enabled = value; }

        public bool IsCached() { return this._cached; }
        public void SetCached(bool value) { this._cached = value; }
    }

    /// <summary>
    /// `_tokens` stays null until `SetTokens` is called, and `GetTokens` returns the list instance
    /// itself. The two dates default to `DateTime.MinValue`.
    /// </summary>
    sealed class SessionState
    {
        LicenceStatus _licence;
        int _retryCount;
        bool _connected;
        DateTime _validFrom;
        DateTime _validUntil;
        List<AuthToken> _tokens;

        public LicenceStatus GetLicence() { return _licence; }
        public void SetLicence(LicenceStatus value) { _licence = value; }

        public int GetRetryCount() { return _retryCount; }
        public void SetRetryCount(int value) { _retryCount = value; }

        public bool IsConnected() { return this._connected; }
        public void SetConnected(bool value) { this._connected = value; }

        public DateTime GetValidFrom() { return this._validFrom; }
        public void SetValidFrom(DateTime value) { this._validFrom = value; }

        public DateTime GetValidUntil() { return this._validUntil; }
        public void SetValidUntil(DateTime value) { this._validUntil = value; }

        public List<AuthToken> GetTokens() { return this._tokens; }
        public void SetTokens(List<AuthToken> value) { this._tokens = value; }
    }
}
