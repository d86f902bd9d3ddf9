/*
 * Declares a contract for supplying an assembly treated as the caller.
 */
using System.Reflection;

namespace C1.Win
{
    internal interface ICallingAssemblyProvider
    {
        Assembly GetCallingAssembly();
    }
}
