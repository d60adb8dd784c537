/*
 * Code-behind for the main page; it only loads its XAML layout.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace GBAEmulator
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
