using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// Mono has no WPF, yet the UI's view models name windows (UILocator holds their factories),
    /// so loading their types needs PresentationFramework and PresentationCore. This hands Mono
    /// WPF's reference assemblies (copied to wpf-types/ by the test project) for their types only:
    /// no window is created or shown. Mono refuses to run an assembly marked as a reference
    /// assembly, so the mark's name is changed in the loaded copy.
    /// </summary>
    internal static class WpfTypesForMono
    {
        private static bool installed;

        /// <summary>
        /// Runs as the tests load, before any test touches a view model type (a failed load of
        /// WPF is not retried).
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Install()
        {
            if (installed || Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            installed = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var name = new AssemblyName(args.Name).Name;
                // xunit may run a shadow copy of the tests; CodeBase names the build output.
                var path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(WpfTypesForMono).Assembly.CodeBase).LocalPath), "wpf-types", name + ".dll");
                if (!File.Exists(path))
                {
                    return null;
                }
                var bytes = File.ReadAllBytes(path);
                Replace(bytes, "ReferenceAssemblyAttribute", "ReferenceAssemblyAttributX");
                return Assembly.Load(bytes);
            };
        }

        private static void Replace(byte[] bytes, string from, string to)
        {
            var pattern = Encoding.ASCII.GetBytes(from);
            var replacement = Encoding.ASCII.GetBytes(to);
            for (var i = 0; i + pattern.Length <= bytes.Length; i++)
            {
                var j = 0;
                while (j < pattern.Length && bytes[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    Buffer.BlockCopy(replacement, 0, bytes, i, replacement.Length);
                }
            }
        }
    }
}
