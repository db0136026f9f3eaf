/*
 * Starts the app so its resources are loaded, then builds every page type the assembly registers
 * through XamlResourceIdAttribute. It collects the XAML parse errors instead of stopping at the
 * first one, so one failing assert lists every broken page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace BraroVan.Tests.App
{
    public class PageXamlTests
    {
        /// <summary>
        /// Launcher.Launch is given a condition that holds once the app has set its MainPage. The
        /// pages below are built after that point.
        /// </summary>
        static Application StartApp() => Support.Launcher.Launch(app => app.MainPage != null);

        [Fact]
        public void EveryXamlLoadsWithTheAppsResources()
        {
            StartApp();
            var assembly = typeof(BraroVan.App).Assembly;
            // App itself and abstract types are left out. Distinct is there because several
            // attributes can name the same type.
            var types = assembly.GetCustomAttributes<XamlResourceIdAttribute>().Select(a => a.Type)
                .Where(t => t != null && !t.IsAbstract && t != typeof(BraroVan.App)).Distinct().ToList();
            Assert.NotEmpty(types);
            var failures = new List<string>();
            foreach (var type in types)
            {
                // The constructor with the fewest parameters. Types with no public constructor are
                // skipped.
                var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
                if (ctor == null)
                    continue;
                // Value-type parameters get their default value and reference types get null, so a
                // constructor can still fail for reasons unrelated to XAML.
                var args = ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                try
                {
                    ctor.Invoke(args);
                }
                catch (TargetInvocationException e)
                {
                    // Walks the inner exceptions to the first XamlParseException. Any other
                    // constructor failure is ignored, so only XAML errors count as failures.
                    for (Exception x = e.InnerException; x != null; x = x.InnerException)
                        if (x is XamlParseException)
                        {
                            failures.Add(type.FullName + ": " + x.Message);
                            break;
                        }
                }
            }
            Assert.Empty(failures);
        }
    }
}
