// Resource ids of the app's Android resources, in the form the Xamarin.Android build generates them.
namespace SyvaNix.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int emailLoginCustom = 0x7f0b0000;
        }
    }
}
