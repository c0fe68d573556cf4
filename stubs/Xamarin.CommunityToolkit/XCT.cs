// Stand-in for Xamarin.CommunityToolkit's XCT initializer (not served here): nothing to set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
