/*
 * A templated control that browses the application's isolated storage as a folder tree and raises
 * FileSelected when a file row is tapped. UpdateFileTree rebuilds the visible list whenever the
 * private CurrentDirectory property or GestureType changes. CurrentDirectory is reloaded from the
 * storage root whenever FileExtention changes and when the template is applied. Rows are plain
 * Grids built in code, and each carries its tree node in DataContext so the tap handlers can go
 * down, go up or report the file. Nothing is shown until OnApplyTemplate has found the FileList
 * part.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GBAExtentionLib
{
    [TemplatePart(Name = FileList, Type = typeof(ListBox))]
    [TemplatePart(Name = CurrentFolderText, Type = typeof(TextBlock))]
    [TemplatePart(Name = RefreshButton, Type = typeof(Button))]
    public class DirectoryWatcher : Control
    {
        private const string FileList = "FileList";
        private const string CurrentFolderText = "CurrentFolderText";
        private const string RefreshButton = "RefreshButton";

        public DirectoryWatcher()
        {
            DefaultStyleKey = typeof(DirectoryWatcher);
        }


        /// <summary>
        /// This is a dependency property so that assigning a node, as the navigation handlers do,
        /// rebuilds the list through CurrentFileTreeChanged.
        /// </summary>
        private IsolatedStorageFileTree CurrentDirectory
        {
            get { return (IsolatedStorageFileTree)GetValue(CurrentDirectoryProperty); }
            set { SetValue(CurrentDirectoryProperty, value); }
        }

        public GestureMode GestureType
        {
            get { return (GestureMode)GetValue(GestureTypeProperty); }
            set { SetValue(GestureTypeProperty, value); }
        }

        public string FileExtention
        {
            get { return (string)GetValue(FileExtentionProperty); }
            set { SetValue(FileExtentionProperty, value); }
        }

        private static readonly DependencyProperty CurrentDirectoryProperty =
            DependencyProperty.Register("CurrentDirectory", typeof(IsolatedStorageFileTree),
                typeof(DirectoryWatcher), new PropertyMetadata(CurrentFileTreeChanged));

        /// <summary>
        /// Uses the same rebuild callback because the gesture choice is fixed into each row's event
        /// handlers, so existing rows must be regenerated.
        /// </summary>
        public static readonly DependencyProperty GestureTypeProperty =
            DependencyProperty.Register("GestureType", typeof(GestureMode), typeof(DirectoryWatcher),
                                        new PropertyMetadata(GestureMode.Tap, CurrentFileTreeChanged));

        public static readonly DependencyProperty FileExtentionProperty =
            DependencyProperty.Register("FileExtention", typeof(string), typeof(DirectoryWatcher),
                                        new PropertyMetadata(String.Empty, FileExtentionChanged));

        private ListBox _fileList;
        private TextBlock _currentFolderText;
        private Button _refreshButton;

        private readonly int _fontSize = 24;
        private readonly Brush _foregroundBrush = new SolidColorBrush(Colors.White);
        private readonly Thickness _margin = new Thickness(12);

        private static void CurrentFileTreeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DirectoryWatcher)obj).UpdateFileTree();
        }

        /// <summary>
        /// Any change of extension rescans the whole store from its root, which drops the current
        /// folder position.
        /// </summary>
        private static void FileExtentionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((DirectoryWatcher)obj).CurrentDirectory = IsolatedStorageExtentions.GetFileTree(string.Empty, ((DirectoryWatcher)obj).FileExtention);
        }

        private void UpdateFileTree()
        {
            // Before the template is applied there is no list to fill; OnApplyTemplate loads the
            // tree again later.
            if (_fileList == null) return;
            _fileList.Items.Clear();
            // The up-level row is always first, even when there is no directory to show.
            _fileList.Items.Add(GenerateItem(null));
            if (CurrentDirectory == null)
            {
                return;
            }
            // A tree whose node has no element is the storage root and gets the fixed root label;
            // otherwise the folder's full path is shown.
            if (_currentFolderText != null) _currentFolderText.Text = CurrentDirectory.NodeElement == null ? "根目录" : CurrentDirectory.NodeElement.FullName;
            foreach (var fileTreeNode in CurrentDirectory.Children)
            {
                _fileList.Items.Add(GenerateItem(fileTreeNode));
            }
        }

        private FrameworkElement GenerateItem(IsolatedStorageFileTree node)
        {
            // The background is fully transparent but not null, which makes the whole row
            // hit-testable, so taps beside the text still reach the grid's handlers.
            var grid = new Grid() { Background = new SolidColorBrush(Colors.Black) { Opacity = 0 }, MinWidth = 696 };
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            var image = new Image() { Width = _fontSize, Height = _fontSize };
            grid.Children.Add(image);
            Grid.SetColumn(image, 0);

            var textBlock = new TextBlock()
            {
                FontSize = _fontSize,
                Foreground = _foregroundBrush,
                Margin = _margin,
                TextTrimming = TextTrimming.WordEllipsis
            };
            grid.Children.Add(textBlock);
            Grid.SetColumn(textBlock, 1);
            // A null node is what UpdateFileTree passes for the leading up-level row.
            if (node == null || node.IsRootNode)
            {
                textBlock.Text = "...上一层";
                image.Source = new BitmapImage(new Uri("/GBAEmulator;component/Images/FolderUp.png", UriKind.Relative));
                // Only Tap and DoubleTap attach a handler; any other GestureMode value leaves the
                // row without one.
                switch (GestureType)
                {
                    case GestureMode.Tap:
                        grid.Tap += GoUpLevelTap;
                        break;
                    case GestureMode.DoubleTap:
                        grid.DoubleTap += GoUpLevelTap;
                        break;
                }
            }
            else
            {
                textBlock.Text = string.Format("{0}", node.NodeElement.Name);
                // The tap handlers read the node back from here.
                grid.DataContext = node;
                switch (GestureType)
                {
                    case GestureMode.Tap:
                        if (node.NodeType == IsolatedStorageFileNodeType.Directory)
                            grid.Tap += GoDownLevelTap;
                        else
                            grid.Tap += FileTap;
                        break;
                    case GestureMode.DoubleTap:
                        if (node.NodeType == IsolatedStorageFileNodeType.Directory)
                            grid.DoubleTap += GoDownLevelTap;
                        else
                            grid.DoubleTap += FileTap;
                        break;
                }
                // Only Directory nodes get the folder icon; every other node type gets the
                // game-file icon.
                image.Source = new BitmapImage(new Uri(string.Format("/GBAEmulator;component/Images/{0}.png", node.NodeType == IsolatedStorageFileNodeType.Directory ? "Folder" : "GameFile"), UriKind.Relative));
            }
            return grid;
        }

        private void FileTap(object sender, GestureEventArgs e)
        {
            // Reports the row's NodeElement, which for a file row is the IsolatedStorageFileInfo
            // created during the scan.
            if (FileSelected != null)
                FileSelected(this, new FileSelectorEvent { SelectedFile = ((IsolatedStorageFileTree)((FrameworkElement)sender).DataContext).NodeElement });
        }

        private void GoDownLevelTap(object sender, GestureEventArgs e)
        {
            // Assigning the tapped folder's subtree redraws the list with that folder's children;
            // the recursive scan already built the subtree, so no storage access happens here.
            CurrentDirectory = (IsolatedStorageFileTree)((FrameworkElement)sender).DataContext;
        }

        private void GoUpLevelTap(object sender, GestureEventArgs e)
        {
            // Moves to the parent only when one is set; otherwise a message box says this is the
            // top folder.
            if (CurrentDirectory.Parent != null)
            {
                CurrentDirectory = CurrentDirectory.Parent;
            }
            else
            {
                MessageBox.Show("It's TopMost Folder");
            }

        }

        public delegate void FileSelectedHandler(object sender, FileSelectorEvent e);

        public event FileSelectedHandler FileSelected;

        /// <summary>
        /// Each template part is optional: it is looked up with "as", and every later use checks it
        /// for null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _fileList = GetTemplateChild(FileList) as ListBox;
            _currentFolderText = GetTemplateChild(CurrentFolderText) as TextBlock;
            _refreshButton = GetTemplateChild(RefreshButton) as Button;
            if (_refreshButton != null)
                _refreshButton.Click += (sender, e) =>
                    {
                        // Rescans from the path of the folder currently shown, or from the store
                        // root when the current tree has no element or an empty path, so storage
                        // changes appear without going back to the top.
                        string currentDirectory = CurrentDirectory != null && CurrentDirectory.NodeElement != null && !string.IsNullOrEmpty(CurrentDirectory.NodeElement.FullName) ? CurrentDirectory.NodeElement.FullName : "";
                        CurrentDirectory = IsolatedStorageExtentions.GetFileTree(currentDirectory, FileExtention);
                    };
            // The tree is loaded last so that the parts above are already set when the
            // CurrentDirectory callback rebuilds the list.
            CurrentDirectory = IsolatedStorageExtentions.GetFileTree(string.Empty, FileExtention);
        }
    }
}
