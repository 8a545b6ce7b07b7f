/*
 * Hosts a user control with two list boxes and buttons whose code-behind keeps no state: the
 * constructor only builds the XAML-defined content, and every double-click and button handler
 * returns at once, so moving elements between the lists has no effect in this code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using DralaTec.Model;
using DralaTec.SourceData;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UCTwoListSource.xaml
    /// </summary>
    public partial class UCTwoListSource
    {
        public UCTwoListSource()
        {
            InitializeComponent();
        }

        private void LbxInitialSource_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void LbxSourceAdd_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void BtnDelAllElements_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnAddElement_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDelElement_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnAddAllElements_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
