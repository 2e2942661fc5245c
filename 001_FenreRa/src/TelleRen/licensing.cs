/*
 * Checks a product license once per instance against a remote HTTP service and logs the result and
 * version status. Validate calls ValidateLicense, which reads the key from settings.ini, sends a
 * GET through the host's internal HTTP native and polls responseDictionary for the returned token.
 * Response, registered in the constructor for the host's HTTP response event, fills that
 * dictionary and in the same call parses the body and sets valid, which Validate then returns.
 * Only the first ValidateLicense call sends a request; later calls return null with errorMsg set
 * to "redundance".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CitizenFX.Core;
using CitizenFX.Core.Native;
using Config.Reader;

namespace TelleRen
{
    public class licensing : BaseScript
    {
        /// <summary>
        /// Set on the first ValidateLicense call before the request is sent, so a second call never
        /// sends another, even if the first one failed.
        /// </summary>
        public bool isValidated = false;
        public string errorMsg = "";
        public string currentVersion = "";
        /// <summary>
        /// Keyed by request token; Response adds entries and ValidateLicense removes the one it
        /// waited for.
        /// </summary>
        public Dictionary<int, Dictionary<string, object>> responseDictionary = new Dictionary<int, Dictionary<string, object>>();
        private Config.Reader.iniconfig config = new Config.Reader.iniconfig(ResourceName, "settings.ini");
        public static string ResourceName = API.GetCurrentResourceName();
        /// <summary>
        /// Written by Response, and by Validate on failure; it is the value Validate returns.
        /// </summary>
        public bool valid = false;
        /// <summary>
        /// The instance the host created, which receives the host's HTTP responses.
        /// </summary>
        public static licensing Instance { get; private set; }

        public licensing()
        {
            Instance = this;
            // Every HTTP response the host delivers to this script passes through Response, not
            // only validation replies.
            EventHandlers["__cfx_internal:httpResponse"] += new Action<int, int, string, dynamic>(Response);
        }
        public class ValidationData
        {
            public string Success { get; set; }
            public string Error { get; set; }
            public string CurrentVersion { get; set; }
        }

        public async Task<bool> Validate(int ProductId)
        {
            Dictionary<string, object> x = await ValidateLicense(ProductId);
            // A "redundance" result is not logged and leaves valid as the earlier call set it.
            if (x == null && errorMsg != "redundance")
            {
                Debug.WriteLine("^3" + ResourceName + "^0license validation ^1failed: " + errorMsg + "^0");
                valid = false;
            }
            return valid;
        }

        public void Response(int token, int status, string text, dynamic header)
        {
            try
            {
                Dictionary<string, object> data = new Dictionary<string, object>()
                {
                    ["headers"] = header,
                    ["status"] = status,
                    ["content"] = text
                };
                // Stored before parsing, so the polling loop in ValidateLicense sees the token
                // even when the body is not valid JSON.
                responseDictionary[token] = data;

                currentVersion = API.GetResourceMetadata(API.GetCurrentResourceName(), "version", 0);
                ValidationData response = JsonConvert.DeserializeObject<ValidationData>(text);
                // A missing or "false" Success means failure; any other Success value, such as
                // "true", counts as success.
                if ((response.Success == "false" && response != null) || response.Success == null)
                {
                    Debug.WriteLine("^3" + ResourceName + " ^0license validation ^1failed: " + response.Error + "^0");
                    valid = false;
                }
                else if (response.Success != "false")
                {
                    Debug.WriteLine("^3" + ResourceName + " ^0license validated ^2successfully^0. Thank you.");
                    valid = true;
                    double latest = 0.0;
                    if (response.CurrentVersion != null && response.CurrentVersion != "")
                    {
                        double.TryParse(response.CurrentVersion, out latest);
                    }
                    // The numeric comparison runs only when both versions parse to non-zero
                    // doubles: latest "1.2" against current "1.1" reports an update, and "1.10"
                    // against "1.1" counts as equal.
                    if (latest != 0)
                    {
                        double current = 0.0;
                        double.TryParse(currentVersion, out current);

                        if (current != 0)
                        {
                            if (latest != current)
                            {
                                if ((latest < current))
                                {
                                    Debug.WriteLine("^3" + ResourceName + " v" + currentVersion + " ^1is newer than the latest version? That seems hinky.^0");
                                    return;
                                }
                                else if ((current < latest))
                                {
                                    Debug.WriteLine("^3" + ResourceName + " ^1UPDATE AVAILABLE. Update to the latest version FREE at scripts-store.example to get the latest features and updates.^0");
                                    return;
                                }
                            }
                            else
                            {
                                Debug.WriteLine("^3" + ResourceName + " v" + currentVersion + " ^2is up to date.^0");
                                return;
                            }
                        }
                    }
                    // Reached when either version did not parse to a non-zero number, such as
                    // "1.2.0"; the raw strings must then match exactly, and any other non-null
                    // CurrentVersion is reported as an update.
                    if (response.CurrentVersion != null && response.CurrentVersion == currentVersion)
                    {
                        Debug.WriteLine("^3" + ResourceName + " v" + currentVersion + " ^2is up to date.^0");
                    }
                    else
                    {
                        if (response.CurrentVersion != null)
                        {
                            Debug.WriteLine("^3" + ResourceName + " ^1UPDATE AVAILABLE. Update to the latest version FREE at scripts-store.example to get the latest features and updates.^0");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Also reached when the body deserializes to null, since reading Success then
                // throws.
                Debug.WriteLine("^3" + ResourceName + " ^0license validation ^1failed: Data Response Error (probably a malformed key)^0");
                valid = false;
            }

        }

        private async Task<Dictionary<string, object>> ValidateLicense(int ProductId)
        {
            if (!isValidated)
            {
                isValidated = true;
                try
                {
                    // Falls back to "xx" when the licensing section has no key1 entry; the key is
                    // trimmed before it goes into the query string.
                    var key = config.GetStringValue("licensing", "key1", "xx");
                    var requestData = new request<string, string, string, Dictionary<string, string>>(
                    "https://api.licensing.example/api/Validate?productId=" + ProductId.ToString() + "&key=" + key.Trim(), "GET", "",
                        new Dictionary<string, string>() { { "Content-Type", "application/json" } });

                    // 100 checks 100 ms apart give the response about 10 seconds to arrive before
                    // "Timed Out" is returned.
                    int timeout = 100;
                    string json = JsonConvert.SerializeObject(requestData);
                    // The native returns a token that the matching httpResponse event carries back
                    // to Response.
                    int token = API.PerformHttpRequestInternal(json, json.Length);
                    while (!responseDictionary.ContainsKey(token) && timeout > 0)
                    {
                        timeout--;
                        await Delay(100);
                    }
                    if (timeout == 0)
                    {
                        errorMsg = "Timed Out";
                        return null;
                    }

                    Dictionary<string, object> res = responseDictionary[token];
                    // Removed so the dictionary does not keep the entry once it has been read.
                    responseDictionary.Remove(token);
                    return res;


                }
                catch (Exception ex)
                {
                    // Any exception while building or sending the request sets errorMsg to its
                    // message, which Validate then logs.
                    errorMsg = ex.Message;
                    return null;
                }
            }
            else
            {
                errorMsg = "redundance";
                return null;
            }


        }


    }
}
