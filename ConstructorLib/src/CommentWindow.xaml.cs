using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib
{
  /// <summary>
  /// Логика взаимодействия для CommentWindow.xaml
  /// Окно задания комментария к переменным
  /// </summary>
    public partial class CommentWindow : Window
    {
        public CommentWindow()
        {
            InitializeComponent();
        }
        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window when it was opened with ShowDialog, which
            // then returns true to the caller.
            this.DialogResult = true;
        }
        /// <summary>
        /// Both properties read the one text box, so the name and the value always come back as the
        /// same text.
        /// </summary>
        public string VariableName => forComment.Text;
        public string VariableValue => forComment.Text;

    }
}
