/*
 * Tests how App keeps its JSON configuration, where its data folder lies and how it builds the SQL
 * connection string. The tests share App.Configuration and the one configuration file, so each one
 * that changes settings puts the old values back in a finally block. One test starts a child
 * AppDomain with its own XDG_CONFIG_HOME, so that App's static constructor runs there against a
 * truncated file. The probe inside that domain reports only exception type names, and the parent
 * process checks those names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>The JSON configuration, the data folder and the connection string, through App.</summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Station.Ensure() runs before each one.
        /// </summary>
        public ConfigurationTests()
        {
            Station.Ensure();
        }

        /// <summary>
        /// The configuration file this process's App reads and writes; the child-domain test builds
        /// its own path instead.
        /// </summary>
        private static string ConfigFile => Path.Combine(App.GetDataFolder(), App.ApplicationConfigFileName);

        [Fact]
        public void Configuration_IsSavedAndReadBack_WithTheSqlPasswordEncryptedInTheFile()
        {
            AppConfig config = App.Configuration;
            // These values are kept so that the finally block can write them back to the shared
            // file.
            string oldPassword = config.SQLPassword, oldWarehouse = config.Warehouse;
            try
            {
                config.SQLPassword = "Pa55;word!";
                config.Warehouse = "7";
                Assert.True(config.Write());

                string text = File.ReadAllText(ConfigFile);
                JObject json = JObject.Parse(text);
                Assert.Equal("7", (string)json["Warehouse"]);
                // The stored password must be present but must not appear in plain text anywhere
                // in the file.
                Assert.False(string.IsNullOrEmpty((string)json["SQLPassword"]));
                Assert.DoesNotContain("Pa55;word!", text);

                // A configuration loaded from the file gets the password back in plain text.
                var loaded = new AppConfig();
                // Initialize() on a fresh instance loads from the same file that config.Write()
                // just produced.
                loaded.Initialize();
                Assert.Equal("Pa55;word!", loaded.SQLPassword);
                Assert.Equal("7", loaded.Warehouse);

                // Read() takes up what another instance saved.
                loaded.Warehouse = "8";
                loaded.Write();
                // Read() refreshes an existing instance in place and returns true on success.
                Assert.True(config.Read());
                Assert.Equal("8", config.Warehouse);
                Assert.Equal("Pa55;word!", config.SQLPassword);
            }
            finally
            {
                config.SQLPassword = oldPassword;
                config.Warehouse = oldWarehouse;
                config.Write();
            }
        }

        /// <summary>
        /// A broken file makes App's static constructor move it aside under a name built from the hidden
        /// string table (App.cs:32-34). That name is "", so the target is the data folder itself, File.Move
        /// (App.cs:37) throws inside the catch, and App can't be used at all in that AppDomain.
        /// </summary>
        [Fact]
        public void BrokenConfigurationFile_StopsAtTheHiddenBackupName()
        {
            string parentConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // This is the data folder relative to the parent's config home, so the same layout can
            // be rebuilt under a new root. For example, /r/config/A/B with
            // XDG_CONFIG_HOME=/r/config gives A/B. XDG_CONFIG_HOME must be set and must be a
            // prefix of the data folder.
            string relativeDataFolder = App.GetDataFolder().Substring(parentConfigHome.Length + 1);
            string configHome = Path.Combine(Station.Root, "broken-" + Guid.NewGuid().ToString("N"));
            string dataFolder = Path.Combine(configHome, relativeDataFolder);
            string brokenFile = Path.Combine(dataFolder, App.ApplicationConfigFileName);
            Directory.CreateDirectory(dataFolder);
            // The JSON is cut off after its first member, so it can't be parsed.
            File.WriteAllText(brokenFile, "{ \"Warehouse\": \"7\", ");

            AppDomain child = null;
            string[] outcome;
            try
            {
                // Environment variables belong to the whole process, so the child domain sees this
                // value. The test relies on ApplicationData following it, as the DataFolder test
                // checks.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                child = AppDomain.CreateDomain("broken-config", null, new AppDomainSetup
                {
                    ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                    ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
                });
                // AppProbe derives from MarshalByRefObject, so UseAppTwice runs inside the child
                // domain and only the string array crosses back.
                var probe = (AppProbe)child.CreateInstanceAndUnwrap(typeof(AppProbe).Assembly.FullName, typeof(AppProbe).FullName);
                outcome = probe.UseAppTwice();
            }
            finally
            {
                // Restored even when the probe fails, so later tests in this process still find
                // their own data folder.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", parentConfigHome);
                if (child != null)
                {
                    AppDomain.Unload(child);
                }
            }

            // The runtime remembers a failed type initializer, so the second access fails with the
            // same exception types as the first.
            Assert.Equal(new[] { "TypeInitializationException: IOException", "TypeInitializationException: IOException" }, outcome);
            // Nothing was moved aside: the broken file is still there, alone.
            Assert.Equal(new[] { brokenFile }, Directory.GetFiles(dataFolder));
            Assert.Equal("{ \"Warehouse\": \"7\", ", File.ReadAllText(brokenFile));
        }

        /// <summary>Runs in the child AppDomain, where App's static constructor has not run yet.</summary>
        public sealed class AppProbe : MarshalByRefObject
        {
            public string[] UseAppTwice()
            {
                var seen = new List<string>();
                // Two passes show whether the first failure is repeated.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        seen.Add("loaded " + App.Configuration.Warehouse);
                    }
                    catch (Exception e)
                    {
                        // Records the outer and inner exception type names. With no inner
                        // exception, the text after the colon is empty.
                        seen.Add(e.GetType().Name + ": " + e.InnerException?.GetType().Name);
                    }
                }
                return seen.ToArray();
            }
        }

        [Fact]
        public void DataFolder_IsCompanyAndProductUnderTheUsersApplicationData_AndHoldsTheConfiguration()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Station.Root/config is the application data folder that the tests expect.
            Assert.Equal(Path.Combine(Station.Root, "config"), appData);
            Assert.Equal(Path.Combine(appData, "CabineTrack", "WarehouseRFIDVerification"), App.GetDataFolder());
            Assert.True(File.Exists(ConfigFile));
        }

        [Fact]
        public void ConnectionString_UsesWindowsLoginWhenTrusted_ElseTheSqlUserAndPassword()
        {
            AppConfig config = App.Configuration;
            var old = Tuple.Create(config.SQLDataSource, config.SQLInitialCatalog, config.SQLIntegratedSecurity, config.SQLUser, config.SQLPassword);
            try
            {
                // The password holds ';' and '=', so reading it back through
                // SqlConnectionStringBuilder checks that those characters were quoted correctly.
                config.SQLDataSource = @"db-host\SQLExpress";
                config.SQLInitialCatalog = "core_db";
                config.SQLUser = "station";
                config.SQLPassword = "pw;with=signs";

                config.SQLIntegratedSecurity = true;
                var trusted = new SqlConnectionStringBuilder(App.GetConnectionString());
                Assert.True(trusted.IntegratedSecurity);
                // With integrated security on, the user and password are left out, so the builder
                // gives empty strings.
                Assert.Equal("", trusted.UserID);
                Assert.Equal("", trusted.Password);
                Assert.Equal(@"db-host\SQLExpress", trusted.DataSource);
                Assert.Equal("core_db", trusted.InitialCatalog);
                Assert.Equal(5, trusted.ConnectTimeout);
                Assert.Equal("WarehouseRFIDVerification", trusted.ApplicationName);

                config.SQLIntegratedSecurity = false;
                var login = new SqlConnectionStringBuilder(App.GetConnectionString());
                Assert.False(login.IntegratedSecurity);
                Assert.Equal("station", login.UserID);
                Assert.Equal("pw;with=signs", login.Password);
                Assert.Equal(@"db-host\SQLExpress", login.DataSource);
                Assert.Equal("core_db", login.InitialCatalog);
            }
            finally
            {
                // Only the in-memory values are restored here; nothing is written back to the
                // file.
                config.SQLDataSource = old.Item1;
                config.SQLInitialCatalog = old.Item2;
                config.SQLIntegratedSecurity = old.Item3;
                config.SQLUser = old.Item4;
                config.SQLPassword = old.Item5;
            }
        }
    }
}
