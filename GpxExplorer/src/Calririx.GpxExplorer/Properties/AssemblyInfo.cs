using System.Reflection;
using System.Windows;

// The default styles of ColorPicker, EnumPicker and MapRotationPicker are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: AssemblyVersion("1.0.*")]
