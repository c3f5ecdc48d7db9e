/*
 * Fetches license status, info and version once, at construction, from a JiraRestClient built with
 * "o2j", then compares the license version with the running assembly's version. IsLicenseValid and
 * IsAddinNewerThanPlugin apply the same status test ("1" or "2") and split on the version
 * comparison, so for either of those statuses exactly one of them returns true.
 */
using System;
using System.Reflection;
using outlook2jira.RemoteClient;

namespace outlook2jira
{
    internal class LicenseManager
    {
        public String licenseStatus { get; set; }

        public String licenseInfo { get; set; }

        public String licenseVersion { get; set; }
        public LicenseManager()
        {
            // Any failure while fetching the license is rethrown, so construction succeeds only
            // after the remote lookup has filled all three properties.
            try
            {
                GetLicense();
            }
            catch (Exception)
            {
                throw;
            }            
        }

        public bool IsLicenseValid()
        {
            var isMacthed = IsPluginVersionGreaterOrEqual();
            if (licenseStatus.Equals("1") || licenseStatus.Equals("2"))
            {
                if (isMacthed)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsPluginVersionGreaterOrEqual()
        {
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            int pluginVersion, addinVersion;
            // Both versions become integers by joining their parts as digits, with Revision left
            // out: assembly 1.2.3 gives 123, and a license version "1.2.3" gives 123 once dots are
            // removed, so the two compare equal and the method returns true.
            pluginVersion = int.Parse(assemblyVersion.Major.ToString() + assemblyVersion.Minor + assemblyVersion.Build);
            addinVersion = int.Parse(licenseVersion.Replace(".", ""));

            return addinVersion >= pluginVersion;
        }

        public String GetAddinVersion() 
        {
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return assemblyVersion;
        }

        public bool IsAddinNewerThanPlugin()
        {
            var isMacthed = IsPluginVersionGreaterOrEqual();
            if ((licenseStatus.Equals("1") || licenseStatus.Equals("2")) && !isMacthed )
            {
                return true;
            }
            return false;
        }

        private void GetLicense()
        {
            try
            {
                IJiraRemoteClient issueTypes = new outlook2jira.RemoteClient.JiraRestClient("o2j");
                License license = issueTypes.GetLicenseInfo();
                licenseStatus = license.Status;
                licenseInfo = license.Info;
                licenseVersion = license.Version;
            }
            catch (Exception)
            {
                throw;
            }

        }

    }
}
