/*
 * Declares a contract for objects that report a string identifier.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win
{
    internal interface IIdentifiable
    {
        string GetIdentifier();
    }
}
