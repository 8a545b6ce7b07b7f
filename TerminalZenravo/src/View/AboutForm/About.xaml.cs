/*
 * Shows the about window, whose two link labels each open their own displayed text through the
 * shell "open" verb, so a web address or file path on a label goes to its default handler. A
 * failed start is shown in a message box with the full exception text, so the error does not
 * escape the mouse handler.
 */
namespace TerminalZenravo.View.AboutForm
{
	using System;
	using System.Diagnostics;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Логика взаимодействия для About.xaml
	/// </summary>
	public partial class About : Window
	{

		public About()
		{
			InitializeComponent();
		}

		#region Mouse Event
		/// <summary>
		/// The label is highlighted while the pointer moves over it, and a wheel turn switches it
		/// to the darker brush.
		/// </summary>
		private void label5_MouseMove(object sender, MouseEventArgs e)
		{
			label5.Background = Brushes.LightSkyBlue;
		}

		private void label5_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			label5.Background = Brushes.CadetBlue;
		}

		private void label5_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				System.Diagnostics.Process pros = new System.Diagnostics.Process();
				ProcessStartInfo ps = new ProcessStartInfo();
				ps.Verb = "open";
				// The target is the label's displayed content, so changing that text in XAML
				// changes what gets opened.
				ps.FileName = (sender as Label).Content.ToString();
				pros.StartInfo = ps;
				pros.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void label6_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				System.Diagnostics.Process pros = new System.Diagnostics.Process();
				ProcessStartInfo ps = new ProcessStartInfo();
				ps.Verb = "open";
				ps.FileName = (sender as Label).Content.ToString();
				pros.StartInfo = ps;
				pros.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		#endregion

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}
	}
}
