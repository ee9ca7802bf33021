// Stand-in (no Android runs here): namespaces and types the app names only in `using` or
// `using static` directives, with no members used.
namespace Android.Print
{
    public sealed class PrintAttributes : Java.Lang.Object
    {
    }
}

namespace Android.Hardware
{
    // Namespace carrier.
    internal static class NamespaceCarrier { }
}

namespace Android.Renderscripts
{
    // Namespace carrier.
    internal static class NamespaceCarrier { }
}

namespace Java.Net
{
    // Namespace carrier (002 has a `using` of it).
    internal static class NamespaceCarrier { }
}

namespace Java.Security
{
    // Namespace carrier.
    internal static class NamespaceCarrier { }
}

namespace Java.Util.Jar
{
    // Only a `using static` target of the app (it also brings the namespace Java.Util).
    public class Attributes : Java.Lang.Object
    {
    }
}
