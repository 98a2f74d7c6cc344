// Stand-in for Mono.Android's Java.Lang.Throwable, as a bound Java object that bindings pass to and from Java.
namespace Java.Lang
{
    public class Throwable : Object { }
}
