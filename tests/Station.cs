using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CabineTrack.Talvonia.WarehouseRFIDVerification;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WarehouseRFIDVerification.Tests
{
    /// <summary>
    /// Points the stand-ins at a temporary folder (configuration, log, reader field file, core service,
    /// light port) before the program's App is first used, and offers the few UI helpers the tests share.
    /// </summary>
    internal static class Station
    {
        public const string ReaderSerial = "SIMRG900";
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "wrv-tests-" + Guid.NewGuid().ToString("N"));
        public static string FieldFile => Path.Combine(Root, "field.txt");
        public static string CoreFolder => Path.Combine(Root, "core");

        static Station()
        {
            Directory.CreateDirectory(Root);
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            };
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("WRV_LOG_FOLDER", Root);
            Environment.SetEnvironmentVariable("MXE_FIELD_FILE", FieldFile);
            Environment.SetEnvironmentVariable("CWS_CORE_FOLDER", CoreFolder);
            Environment.SetEnvironmentVariable("TL50_PORT", "3");
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            foreach (string file in Directory.GetFiles(Path.Combine(sample, "core"), "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(CoreFolder, file.Substring(Path.Combine(sample, "core").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            SampleTags = File.ReadAllLines(Path.Combine(sample, "field.txt"))
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#") && !l.StartsWith("reader")).ToArray();
            Field();
            App.Configuration.RG900_SerialNumber = ReaderSerial;
        }

        /// <summary>The tag lines of stubs/sample/field.txt (TID and user data).</summary>
        public static string[] SampleTags { get; private set; }

        /// <summary>Makes sure the environment is set; every test class calls it first.</summary>
        public static void Ensure() { }

        /// <summary>Writes the simulated reader's field file with these tag lines.</summary>
        public static void Field(params string[] tagLines)
        {
            File.WriteAllLines(FieldFile, new[] { "reader " + ReaderSerial }.Concat(tagLines));
        }

        /// <summary>Runs the UI message loop until the condition holds or the time is up.</summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMs = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static T Get<T>(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(method.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Answers the modal windows opened while the action runs: each new form is handed to answer,
        /// which fills and closes it. Returns the captions and texts of the message boxes that were shown.
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> answer = null)
        {
            var seen = new List<string>();
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (known.Add(form))
                    {
                        if (form.GetType().Name.Contains("MessageBox"))
                        {
                            // Mono draws the message itself: it is a string field of its message box form.
                            seen.Add(form.Text + ": " + string.Join(" ", form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(form)).Where(v => v != null)));
                            form.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            (answer ?? (f => f.DialogResult = DialogResult.Cancel))(form);
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }
    }
}
