// The app's packaged resources as this stand-in reads them: the ids come from the app's generated Resource class
// (the assembly's [ResourceDesigner(IsApplication = true)], the ids aapt assigned), and the XML of layouts, menus and
// values from the app assembly's embedded copies ("res/layout/<name>.xml", "res/values/strings.xml" ...).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        static readonly ConcurrentDictionary<string, XDocument> documents = new ConcurrentDictionary<string, XDocument>();
        static Type designer;

        /// <summary>The app's Resource class (null while no app assembly is loaded).</summary>
        static Type Designer
        {
            get
            {
                if (designer != null)
                    return designer;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    var attribute = assembly.GetCustomAttributes<ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                    var type = attribute == null ? null : assembly.GetType(attribute.FullName);
                    if (type != null)
                        return designer = type;
                }
                return null;
            }
        }

        /// <summary>The resource class of a kind ("Layout", "Id", "String" ...), or null.</summary>
        static Type Kind(string kind) => Designer?.GetNestedType(kind);

        /// <summary>The name of a resource id of that kind, or null when the app has none such.</summary>
        public static string Name(string kind, int id) =>
            Kind(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == id)?.Name;

        /// <summary>The id of a named resource of that kind, or 0 when the app has none such.</summary>
        public static int Id(string kind, string name)
        {
            var field = Kind(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.IsLiteral ? (int)field.GetRawConstantValue() : 0;
        }

        /// <summary>The XML of a layout or menu resource ("layout", "menu"); NotFoundException when there is none.</summary>
        public static XDocument Xml(string folder, string kind, int id)
        {
            var name = Name(kind, id);
            var document = name == null ? null : Document("res/" + folder + "/" + name + ".xml");
            if (document == null)
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return document;
        }

        /// <summary>A string resource's text (strings.xml), or null.</summary>
        public static string String(string name) =>
            Document("res/values/strings.xml")?.Root?.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value;

        /// <summary>An attribute value as text: "@string/name" is looked up, anything else is kept.</summary>
        public static string Text(string value)
        {
            const string reference = "@string/";
            return value != null && value.StartsWith(reference) ? String(value.Substring(reference.Length)) ?? value : value;
        }

        static XDocument Document(string logicalName)
        {
            var app = Designer?.Assembly;
            if (app == null)
                return null;
            return documents.GetOrAdd(logicalName, n =>
            {
                using (var stream = app.GetManifestResourceStream(n))
                    return stream == null ? null : XDocument.Load(stream);
            });
        }
    }
}
