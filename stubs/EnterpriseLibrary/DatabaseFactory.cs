// Stand-in for Enterprise Library Data's DatabaseFactory (Microsoft.Practices.EnterpriseLibrary.Data):
// builds a Database on the connection strings of the application's configuration file.
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>The default database: dataConfiguration's defaultDatabase, else the
        /// connection string named "default", else the first one the application defines.</summary>
        public static Database CreateDatabase()
        {
            return CreateDatabase(DefaultDatabaseName());
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
                throw new InvalidOperationException("The connection string \"" + name + "\" is not in the configuration.");
            // Always builds a SqlDatabase, whatever providerName the connection string names,
            // unlike Enterprise Library, which picks the Database type from that provider.
            return new SqlDatabase(settings.ConnectionString);
        }

        static string DefaultDatabaseName()
        {
            DatabaseSettings section = null;
            try { section = ConfigurationManager.GetSection(DatabaseSettings.SectionName) as DatabaseSettings; }
            catch (ConfigurationErrorsException) { }
            if (section != null && !string.IsNullOrEmpty(section.DefaultDatabase))
                return section.DefaultDatabase;

            ConnectionStringSettingsCollection all = ConfigurationManager.ConnectionStrings;
            if (all["default"] != null)
                return "default";
            foreach (ConnectionStringSettings s in all)
            {
                string source = s.ElementInformation.Source;
                if (source != null && source.EndsWith("machine.config", StringComparison.OrdinalIgnoreCase))
                    continue;
                return s.Name;
            }
            throw new InvalidOperationException("No default database is configured.");
        }
    }
}
