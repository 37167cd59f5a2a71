/*
 * Builds the request that opens a user session: the constructor fills fixed client details plus
 * the running assembly's version and the operating system version, GetIpAddress supplies an
 * address fetched from outside text services, and the request goes as an HTTP POST to
 * "userSessions" with CreateSessionResponse as its reply.
 */
using BrireTo.DW.REST.API.Enums;
using BrireTo.DW.REST.API.Responses;
using System;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;

namespace BrireTo.DW.REST.API.Requests
{
    [DataContract]
    internal class CreateSessionRequest : REST.Items.Request<CreateSessionResponse>
    {
        [DataMember(Name = "username")] public string Username;
        [DataMember(Name = "password")] public string Password;
        [DataMember(Name = "appTypeID")] public string AppTypeId;
        [DataMember(Name = "appVersion")] public string AppVersion;
        [DataMember(Name = "languageID")] public string LanguageId;
        [DataMember(Name = "osType")] public string OsType;
        [DataMember(Name = "osVersion")] public string OsVersion;
        [DataMember(Name = "scrRes")] public string ScrRes;
        [DataMember(Name = "ipAddress")] public string IpAddress;

        /// <summary>
        /// Username and Password are left for the caller to set; passing false for lookupIpAddress
        /// skips every network call for the address.
        /// </summary>
        public CreateSessionRequest(bool lookupIpAddress) : base(HttpMethod.Post)
        {
            AppTypeId = "2000";
            // Read once here from the assembly that contains this class.
            AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LanguageId = "en_US";
            OsType = "Windows";
            OsVersion = Environment.OSVersion.Version.ToString();
            ScrRes = "1920x1080";
            IpAddress = GetIpAddress(lookupIpAddress);
        }

        /// <summary>
        /// Tries each service in order and returns the first reply that parses as an IP address,
        /// rewritten through IPAddress.ToString; a network error or an unparsable reply throws, is
        /// swallowed, and moves on to the next service.
        /// </summary>
        private string GetIpAddress(bool lookup)
        {
            string[] ipServices = {
                                      "https://api.ipify.org/",
                                      "http://bot.whatismyipaddress.com/",
                                      "https://wtfismyip.com/text",
                                  };
            
            // When no network interface is up, or the lookup is off, the lookups are skipped and the
            // fallback address is returned at once.
            bool available = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            if (!available || !lookup) return "1.1.1.1";
            
            // One client serves every attempt and is disposed when the loop ends or returns.
            using (HttpClient client = new HttpClient())
            {
                foreach (string ipService in ipServices)
                {
                    try
                    {
                        // Result blocks the calling thread until the reply arrives.
                        return System.Net.IPAddress.Parse(client.GetStringAsync(ipService).Result).ToString();
                    }
                    catch
                    {}
                }
            }

            // Reached only when every service failed, giving the same fixed address as the skip
            // case.
            return "1.1.1.1";
        }

        public override ApiMessageType Type => ApiMessageType.CreateSession;

        protected override string[] PathParameters => new[]
                                                      {
                                                          "userSessions"
                                                      };
    }
}
