// Stand-in for Xamarin.Forms' XAML build step (XamlG): for each .xaml with an x:Class it writes the other
// part of the class: a field for each x:Name element and InitializeComponent(), which loads the .xaml
// (embedded in the assembly) through the Forms stand-in at run time.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace Xamarin.Forms.Build
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        const string FormsNs = "http://xamarin.com/schemas/2014/forms";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(f => f.Path.EndsWith(".xaml"))
                .Select((f, ct) => f.GetText(ct)?.ToString());
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) =>
            {
                if (pair.Left == null)
                    return;
                var root = XDocument.Parse(pair.Left).Root;
                var cls = (string)root.Attribute(XName.Get("Class", XNs));
                if (cls == null)
                    return;
                var dot = cls.LastIndexOf('.');
                var ns = cls.Substring(0, dot);
                var name = cls.Substring(dot + 1);
                var existing = pair.Right.GetTypeByMetadataName(cls);
                bool hasInit = existing != null && existing.GetMembers("InitializeComponent").Any();

                var sb = new StringBuilder();
                sb.AppendLine("namespace " + ns + " {");
                sb.AppendLine("  partial class " + name + " {");
                var names = new List<(string Name, string Type)>();
                foreach (var e in root.Descendants())
                {
                    var xname = (string)e.Attribute(XName.Get("Name", XNs));
                    if (xname == null)
                        continue;
                    names.Add((xname, TypeOf(e.Name)));
                    sb.AppendLine("    private " + TypeOf(e.Name) + " " + xname + ";");
                }
                // Unlike XamlG, which always writes InitializeComponent, this stub skips it when
                // the class already declares one.
                if (!hasInit)
                {
                    sb.AppendLine("    private void InitializeComponent() {");
                    sb.AppendLine("      global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(" + name + "));");
                    foreach (var n in names)
                        sb.AppendLine("      " + n.Name + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + n.Type + ">(this, \"" + n.Name + "\");");
                    sb.AppendLine("    }");
                }
                sb.AppendLine("  }");
                sb.AppendLine("}");
                spc.AddSource(cls + ".xaml.g.cs", sb.ToString());
            });
        }

        static string TypeOf(XName element)
        {
            var local = element.LocalName;
            var ns = element.NamespaceName;
            if (ns == FormsNs)
                return "global::Xamarin.Forms." + local;
            if (ns.StartsWith("clr-namespace:"))
                return "global::" + ns.Substring("clr-namespace:".Length).Split(';')[0] + "." + local;
            return "global::" + local;
        }
    }
}
