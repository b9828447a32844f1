// The ids as the Android build writes them (aapt: Resources/, Properties/AndroidManifest.xml).
namespace Torlefen.Mobile.Container.Android
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int ic_launcher = 0x7f020000;
        }

        public partial class Id
        {
            public const int webView1 = 0x7f040000;
        }

        public partial class Layout
        {
            public const int activity_main = 0x7f030000;
        }
    }
}
