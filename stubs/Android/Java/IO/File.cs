// Stand-in for Java.IO.File: a path on this machine.
namespace Java.IO
{
    public class File : Lang.Object
    {
        public File(string pathname) { Path = pathname; }

        public virtual string Path { get; }
        public virtual string AbsolutePath => System.IO.Path.GetFullPath(Path);
    }
}
