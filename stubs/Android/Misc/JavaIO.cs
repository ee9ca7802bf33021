// Stand-in of Java.IO and Java.Nio (no Android runs here): a File is its path; ByteBuffer is a type
// the Yandex binding names.
using System;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) => Path = pathname ?? throw new ArgumentNullException(nameof(pathname));

        public string Path { get; }
    }
}

namespace Java.Nio
{
    public abstract class ByteBuffer : Java.Lang.Object
    {
        protected ByteBuffer(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
