using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Xaml;

namespace Sequence
{
    /// <summary>
    /// Reads a .dxaml diagram, but throws on what a saved diagram never holds and what could run
    /// code: types from outside WPF, System.Xaml and this program, the types that call methods or
    /// load more markup by themselves, and the x:FactoryMethod and x:Arguments directives.
    /// </summary>
    class DiagramXamlReader : XamlXmlReader
    {
        private static readonly Type[] refused =
        {
            typeof(ObjectDataProvider), typeof(ResourceDictionary), typeof(Frame), typeof(NavigationWindow)
        };

        public DiagramXamlReader(Stream stream)
            : base(stream, System.Windows.Markup.XamlReader.GetWpfSchemaContext())
        {
        }

        public override bool Read()
        {
            bool result = base.Read();
            if ((NodeType == XamlNodeType.StartObject && !IsAllowed(Type.UnderlyingType)) ||
                (NodeType == XamlNodeType.StartMember && (Member == XamlLanguage.FactoryMethod || Member == XamlLanguage.Arguments)))
                throw new XamlParseException("The diagram holds markup that is not allowed: " + (NodeType == XamlNodeType.StartObject ? Type.Name : Member.Name));
            return result;
        }

        private static bool IsAllowed(Type type)
        {
            if (type == null || Array.Exists(refused, t => t.IsAssignableFrom(type)))
                return false;
            string assembly = type.Assembly.GetName().Name;
            return assembly == "PresentationFramework" || assembly == "PresentationCore" || assembly == "WindowsBase" ||
                   assembly == "System.Xaml" || type.Assembly == typeof(DiagramXamlReader).Assembly;
        }
    }
}
