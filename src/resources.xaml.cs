/*
 * Mouse handlers declared in the shared resource dictionary, each opening a web page in the
 * default browser through Process.Start.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Rebar_Split
{
    public partial class Resources : ResourceDictionary
    {
        void FrataingLink(object sender, MouseButtonEventArgs e) => Process.Start("https://www.structural-addins.example");
        void AddInLink(object sender, MouseButtonEventArgs e) => Process.Start("https://www.structural-addins.example");
    }
}
