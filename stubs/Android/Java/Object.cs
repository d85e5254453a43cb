// Stand-in for Java.Lang.Object (Mono.Android): the base of every Android type; Dispose() runs
// Dispose(true), which subclasses override to free what they hold.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
