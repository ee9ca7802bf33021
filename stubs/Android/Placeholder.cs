// Stand-in of Android (see README): placeholder until the stand-in's families are written.
namespace Android.OS { public class Bundle { } }
namespace Android.App { public class Application { } }
namespace Android.Widget { public class Toast { } }
