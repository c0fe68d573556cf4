// Stand-in for Xamarin.CommunityToolkit (not served here): the 2020 toolkit XAML schema and the namespaces the app imports.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

// The app imports Xamarin.CommunityToolkit.Extensions without naming anything from it; this keeps the namespace.
namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceAnchor
    {
    }
}
