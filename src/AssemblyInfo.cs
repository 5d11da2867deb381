using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using NorthernApex.Logger;

namespace CabineTrack.Talvonia.WarehouseRFIDVerification
{
    public partial class AppConfig
    {
        /// <summary>
        /// This class helps you get at high level properties in your
        /// application's main exe.
        /// 
        /// Note this assembly only gets your app's main assembly due to
        /// the way this assembly is loaded and thus doesn't contain
        /// information on other assemblies.
        /// </summary>
        public static class AssemblyInfo
        {
            /// <summary>
            /// Tracks the app's main executing assembly.
            /// </summary>
            private static Assembly MainExecutingAssembly;

            static string _Title = null;

            static AssemblyInfo()
            {
                MainExecutingAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            }

            /// <summary>
            /// Title of the of assembly based on Assembly Attributes
            /// </summary>
            public static string Title
            {
                get
                {
                    if (AssemblyInfo._Title == null)
                    {
                        AssemblyTitleAttribute assemblyInfo = (AssemblyTitleAttribute)
                            GetAssemblyAttribute(typeof(AssemblyTitleAttribute));

                        if (assemblyInfo != null)
                            _Title = assemblyInfo.Title;
                        else
                            _Title = "";
                    }

                    return _Title;
                }
            }

            static string _Description = null;

            /// <summary>
            /// Description of the of assembly based on Assembly Attributes
            /// </summary>
            public static string Description
            {
                get
                {
                    if (AssemblyInfo._Description == null)
                    {
                        AssemblyDescriptionAttribute assemblyInfo = (AssemblyDescriptionAttribute)
                            GetAssemblyAttribute(typeof(AssemblyDescriptionAttribute));

                        if (assemblyInfo != null)
                            _Description = assemblyInfo.Description;
                        else
                            _Description = "";
                    }

                    return _Description;
                }
            }

            static string _Copyright = null;

            /// <summary>
            /// Copyright of the of assembly based on Assembly Attributes
            /// </summary>
            public static string Copyright
            {
                get
                {
                    if (AssemblyInfo._Copyright == null)
                    {
                        AssemblyCopyrightAttribute assemblyInfo = (AssemblyCopyrightAttribute)
                            GetAssemblyAttribute(typeof(AssemblyCopyrightAttribute));

                        if (assemblyInfo != null)
                            _Copyright = assemblyInfo.Copyright;
                        else
                            _Copyright = "";
                    }
                    return _Copyright;
                }
            }

            static string _CompanyName = null;

            /// <summary>
            /// CompanyName of the of assembly based on Assembly Attributes
            /// </summary>
            public static string CompanyName
            {
                get
                {
                    if (AssemblyInfo._CompanyName == null)
                    {
                        AssemblyCompanyAttribute assemblyInfo = (AssemblyCompanyAttribute)
                            GetAssemblyAttribute(typeof(AssemblyCompanyAttribute));

                        if (assemblyInfo != null)
                            _CompanyName = assemblyInfo.Company;
                        else
                            _CompanyName = "";
                    }
                    return _CompanyName;
                }
            }

            static string _Trademark = null;

            /// <summary>
            /// Trademark of the of assembly based on Assembly Attributes
            /// </summary>
            public static string Trademark
            {
                get
                {
                    if (AssemblyInfo._Trademark == null)
                    {
                        AssemblyTrademarkAttribute assemblyInfo = (AssemblyTrademarkAttribute)
                            GetAssemblyAttribute(typeof(AssemblyTrademarkAttribute));

                        if (assemblyInfo != null)
                            _Trademark = assemblyInfo.Trademark;
                        else
                            _Trademark = "";
                    }

                    return _Trademark;
                }
            }

            static string _Product = null;

            /// <summary>
            /// Product of the of assembly based on Assembly Attributes
            /// </summary>
            public static string ProductName
            {
                get
                {
                    if (AssemblyInfo._Product == null)
                    {
                        AssemblyProductAttribute assemblyInfo = (AssemblyProductAttribute)
                            GetAssemblyAttribute(typeof(AssemblyProductAttribute));


                        if (assemblyInfo != null)
                            _Product = assemblyInfo.Product;
                        else
                            _Product = "";
                    }
                    return _Product;
                }
            }

            /// <summary>
            /// Retrieves the assembly version in a usable manner
            /// </summary>
            public static Version Version
            {
                get
                {
                    return MainExecutingAssembly.GetName().Version;
                }
            }

            /// <summary>
            /// Name of the main assembly
            /// </summary>
            public static string AssemblyName
            {
                get
                {
                    return MainExecutingAssembly.GetName().Name;
                }
            }

            /// <summary>
            /// Product name and version of the main assembly
            /// </summary>
            public static string FullName
            {
                get
                {
                    return string.Format("{0} {1}", ProductName, Version);
                }
            }

            /// <summary>
            /// Writes title, version and location of the main assembly to the log
            /// </summary>
            public static void LogAssemblyInformation()
            {
                Log.Write(LogLevel.Info, "{0} {1} started from {2}", Title, Version, MainExecutingAssembly.Location);
            }

            /// <summary>
            /// Returns the physical path of the executing directory.
            /// </summary>
            public static string DirectoryPath
            {
                get
                {
                    return Path.GetDirectoryName(MainExecutingAssembly.Location);
                }
            }

            /// <summary>
            /// Retrieves all loaded assemblies in the AppDomain
            /// <para>NOTE: Should be called from your main application so that your App's assembly is accessible</para>
            /// </summary>
            public static ReadOnlyCollection<Assembly> LoadedAssemblies
            {
                get
                {
                    var assemblies = new Collection<Assembly>();

                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        assemblies.Add(assembly);

                    return new ReadOnlyCollection<Assembly>(assemblies);
                }
            }

            /// <summary>
            /// Retrieves the first attribute of the given type on the main assembly
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            private static object GetAssemblyAttribute(Type type)
            {
                object[] attributes = MainExecutingAssembly.GetCustomAttributes(type, true);

                if (attributes.Length == 0)
                    return null;

                return attributes[0];
            }

            /// <summary>
            /// Returns simple stack trace with 
            /// </summary>
            public static string StackTrace
            {
                get
                {
                    return Environment.StackTrace;
                }
            }

            /// <summary>
            /// Working set of assembly
            /// </summary>
            public static long WorkingSet
            {
                get
                {
                    return Environment.WorkingSet;
                }
            }
        }
    }
}
