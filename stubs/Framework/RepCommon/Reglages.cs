// Settings of the host's stand-in: NORTERO_<key> in the environment (dots as underscores), else the .config's appSettings.
using System;
using System.Configuration;

namespace RepCommon
{
    public static class Reglages
    {
        public static string Get(string Cle, string Defaut = null)
        {
            return Environment.GetEnvironmentVariable("NORTERO_" + Cle.Replace('.', '_')) ?? ConfigurationManager.AppSettings[Cle] ?? Defaut;
        }
    }
}
