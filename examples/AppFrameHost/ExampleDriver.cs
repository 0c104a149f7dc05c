using System;
using System.Reflection;

namespace AppFrameHost
{
    /// <summary>
    /// A run of the example driven by a test (tests/StandardUIJoinTests.cs): the environment variable
    /// APPFRAMEHOST_DRIVER names an assembly and a type in it ("ASSEMBLY|TYPE"); before the start, an instance of the
    /// type is made on the program's thread, from where it drives the program through its message loop. Without the
    /// variable nothing happens.
    /// </summary>
    internal static class ExampleDriver
    {
        /// <summary>Makes the driver the environment names, if any.</summary>
        public static void Load()
        {
            string driver = Environment.GetEnvironmentVariable("APPFRAMEHOST_DRIVER");
            if (!string.IsNullOrEmpty(driver))
            {
                string[] parts = driver.Split('|');
                Activator.CreateInstance(Assembly.LoadFrom(parts[0]).GetType(parts[1], true));
            }
        }
    }
}
