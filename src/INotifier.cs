/*
 * Declares a contract for receiving an integer message with accompanying data.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using C1.Win;

namespace C1.Web.C1Command
{
    internal interface INotifier
    {
        void Notify(int message, object data);
    }
}
