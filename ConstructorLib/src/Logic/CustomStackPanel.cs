/*
 * Stack panel used as an argument drop slot that toggles the label shown beside it. Adding or
 * removing a child whose exact type is ConstBlock (subclasses do not count) triggers HideLabel.
 * HideLabel collapses the first child of the parent Grid while the panel's first child is
 * non-null, and shows it again when the panel's only child is null. MakeReadOnly sets ReadOnly and
 * turns off dropping.
 */
using ConstructorLib.View.Contorols;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.Logic
{
    public class CustomStackPanel : StackPanel
    {
        public Provider DataProvider { get; set; }

        public bool ReadOnly { get; set; }


        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            //скрытие лейбла у стэк панели если заполняется блоком
            if (visualAdded != null && visualAdded.GetType().Equals(typeof(ConstBlock)))
            {
                HideLabel(visualAdded);
            }

            if (visualRemoved != null && visualRemoved.GetType().Equals(typeof(ConstBlock)))
            {
                HideLabel(visualRemoved);
            }

            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }

        protected void HideLabel(DependencyObject visualAdded)
        {
            // Assumes the panel sits in a Grid whose first child is the label.
            if (this.Children.Count > 0 && this.Children[0] != null)
                (this.Parent as Grid).Children[0].Visibility = Visibility.Collapsed;
            if (this.Children.Count == 1 && this.Children[0] == null)
                (this.Parent as Grid).Children[0].Visibility = Visibility.Visible;
        }

        public void MakeReadOnly()
        {
            ReadOnly = true;
            AllowDrop = false;
        }

    }
}
