using NorthernApex.RFID.ThingMagic;
using Singletons;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using Westwind.Utilities.Configuration;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
	public static class App
	{
		#region Constructors
		
		/// <summary>
		/// If Initialize throws, the settings file is moved aside and a fresh AppConfig is loaded,
		/// so a bad file does not stop startup. An exception thrown inside the catch makes every
		/// later use of App throw TypeInitializationException.
		/// </summary>
		static App()
		{
			Configuration = new AppConfig();
			try
			{
				Configuration.Initialize();
			}
			catch (Exception e)
			{
				// The cast requires the provider to be the JSON file provider; any other provider
				// throws InvalidCastException here.
				string configFile = ((JsonFileConfigurationProvider<AppConfig>)Configuration.Provider).JsonConfigurationFile;
				string backupFile = Path.Combine(
					Path.GetDirectoryName(configFile),
					string.Format(StringTable.ReadString(807), StringTable.ReadString(904), DateTime.Now));
				// The move comes before the second Initialize so that it no longer reads the file
				// that failed. File.Move throws if the backup name already exists.
				File.Move(configFile, backupFile);
				Configuration = new AppConfig();
				Configuration.Initialize();
				LogMessage.LogError(StringTable.ReadString(999), e);
			}
		}

		#endregion Constructors
		#region Properties

		/// <summary>
		/// Gets this app's config.
		/// </summary>
		public static AppConfig Configuration { get; set; }

		/// <summary>
		/// Name of the JSON settings file in the data folder.
		/// </summary>
		public const string ApplicationConfigFileName = "WarehouseRFIDVerification.json";

		#endregion Properties

		#region ==================== PRIVATE ====================

		private static string _dataFolder = null;

		/// <summary>
		/// Computed on first call and cached. Only the path is built; nothing here creates the
		/// folder.
		/// </summary>
		internal static string GetDataFolder()
		{
			if (_dataFolder == null)
			{
				_dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				_dataFolder = Path.Combine(_dataFolder, string.Concat(Application.CompanyName, StringTable.ReadString(804)));
				_dataFolder = Path.Combine(_dataFolder, string.Concat(Application.ProductName, StringTable.ReadString(804)));
			}
			return _dataFolder;
		}

		internal static string GetConnectionString()
		{
			return (CreateSqlConnectionString(
						Configuration.SQLInitialCatalog,
						Configuration.SQLDataSource,
						Configuration.SQLIntegratedSecurity,
						Configuration.SQLUser,
						Configuration.SQLPassword));
		}

		/// <summary>
		/// Creates SQL connection string with values
		/// </summary>
		/// <param name="Database">Name of SQL database.</param>
		/// <param name="Instance">Name of SQL server instance.</param>
		/// <param name="Trusted">Do we use windows ID instead of SQL account.</param>
		/// <param name="Uid">SQL User ID.</param>
		/// <param name="Pwd">SQL User Pwd.</param>
		/// <returns></returns>
		private static string CreateSqlConnectionString(
		string Database, string Instance, bool Trusted, string Uid, string Pwd)
		{
			SqlConnectionStringBuilder scsb;

			scsb = new SqlConnectionStringBuilder();
			scsb["application name"] = Application.ProductName;
			// In seconds, so an unreachable server fails after 5 seconds instead of the default
			// 15.
			scsb.ConnectTimeout = 5;
			scsb.DataSource = Instance;
			scsb.InitialCatalog = Database;

			// Uid and Pwd are used only when Trusted is false.
			if (Trusted)
			{
				scsb.IntegratedSecurity = true;
			}
			else
			{
				scsb.IntegratedSecurity = false;
				scsb.UserID = Uid;
				scsb.Password = Pwd;
			}

			return (scsb.ToString());
		}

		#endregion ==================== PRIVATE ====================
	}
}
