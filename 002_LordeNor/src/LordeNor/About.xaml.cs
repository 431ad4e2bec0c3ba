using System;
using System.Reflection;
using System.Windows;

namespace LordeNor
{
    /// <summary>
    /// バージョン情報: the program's name, its version and the .NET runtime it runs on.
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();

            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            textName.Text = name.Name;
            textVersion.Text = "Version " + name.Version.ToString();
            textRuntime.Text = ".NET Framework " + Environment.Version.ToString();
        }
    }
}
