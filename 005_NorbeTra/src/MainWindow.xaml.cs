/*
 * Main window of a certificate manager. It lists certificates from a CertificateStorage in a
 * sortable ListView and runs routed commands (open, new, update, trust, delete, export, import,
 * refresh) against the selected certificate. Selection changes store the selected item in
 * currentCertificate, which the certificate commands and their CanExecute handlers read.
 * Operations that change or reload certificates go through ExecuteLongAction. It runs the
 * operation and a storage reload on a thread-pool thread, one run at a time, then swaps the list
 * source on the UI thread. Window placement is read from the application settings at construction
 * and written back when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace NorbeTra
{
  /// <summary> 
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Copies the method name and the full exception text to the clipboard, shows the text in a
    /// message box captioned with the window's Name, then shuts the application down unless
    /// isShutdown is false. Command handlers pass false, so a failed action leaves the window open.
    /// The constructor, Window_Loaded and the CanExecute handlers use the default, so a failure
    /// there ends the program.
    /// </summary>
    private void HandleException(
      Exception ex,
      string method,
      bool isShutdown = true
    )
    {
      Clipboard.SetData(DataFormats.UnicodeText, method + "\n" + ex.ToString());
      MessageBox.Show(ex.ToString(), Name, MessageBoxButton.OK, MessageBoxImage.Hand);
      if (isShutdown)
        Application.Current.Shutdown();
    }
    /// <summary>
    /// Holds the loaded certificates. Load and Certificates are called only from the background
    /// work in ExecuteLongAction.
    /// </summary>
    private CertificateStorage certificateStorage = new CertificateStorage();

    /// <summary>
    /// Shared gate for every ExecuteLongAction run: each run takes it with WaitOne and releases it
    /// with Set.
    /// </summary>
    private System.Threading.AutoResetEvent autoResetEvent = new System.Threading.AutoResetEvent(true);

    /// <summary>
    /// Taken from the window resources in Window_Loaded. Sort and the reload in ExecuteLongAction
    /// use it, so they depend on Loaded having run first.
    /// </summary>
    private System.Windows.Data.CollectionViewSource CertificateViewSource;

    public MainWindow()
    {
      try
      {
        InitializeComponent();
        // Placement is applied in the constructor, before the window is shown.
        RestoreWindowPosition();
        Title = string.Format("Диспетчер сертификатов DormeNo- {0}\\{1}", Properties.Settings.Default.StoreLocation, Properties.Settings.Default.StoreName);
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Opens the item straight from the list's selection rather than from currentCertificate.
    /// Nothing happens when the selection is not an ICertificate.
    /// </summary>
    private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        var cert = CertificateListView.SelectedItem as ICertificate;
        if (cert != null)
          cert.Show();
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// A saved height or width of zero means no position has been stored yet, and the XAML defaults
    /// are kept. Any failure is swallowed, so unreadable settings cannot stop the window from
    /// opening.
    /// </summary>
    private void RestoreWindowPosition()
    {
      try
      {
        var windowPosition = Properties.Settings.Default.WindowPosition;
        if (windowPosition.Height != 0 && windowPosition.Width != 0)
        {
          Top = windowPosition.Top;
          Left = windowPosition.Left;
          WindowState = Properties.Settings.Default.WindowState;
          // Size is applied only to a manually sized window. With SizeToContent set, WPF sizes the
          // window from its content.
          if (SizeToContent == SizeToContent.Manual)
          {
            Width = windowPosition.Width;
            Height = windowPosition.Height;
          }
        }
      }
      catch { }
    }

    private void SaveWindowPosition()
    {
      // RestoreBounds is the normal-state rectangle even while the window is maximized or
      // minimized, so the saved size stays usable. The state itself is stored separately and
      // reapplied by RestoreWindowPosition.
      Properties.Settings.Default.WindowPosition = RestoreBounds;
      Properties.Settings.Default.WindowState = WindowState;
      Properties.Settings.Default.Save();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        CertificateViewSource = (System.Windows.Data.CollectionViewSource)FindResource(nameof(CertificateViewSource));
        // An empty list gives the view source a View before the first background load finishes;
        // Sort calls View.Refresh.
        CertificateViewSource.Source = new List<ICertificate>();
        // A null action makes the first load call Load with an empty name.
        ExecuteLongAction(null);
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void CertificateListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        // A cleared selection sets this to null, which disables every command whose CanExecute
        // checks it.
        currentCertificate = CertificateListView.SelectedItem as ICertificate;
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void CertificateListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        var cert = CertificateListView.SelectedItem as ICertificate;
        if (cert != null)
          cert.Show();
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// The certificate the command handlers act on. It is written on the UI thread by selection
    /// changes and on a background thread by Import.
    /// </summary>
    ICertificate currentCertificate;

    private void Open_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        if (currentCertificate != null)
          currentCertificate.Show();
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void Open_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        e.CanExecute = (currentCertificate != null);
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void New_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        if (currentCertificate !=null && MessageBox.Show(string.Format("После создания нового сертификата всем абонентам узла {0} понадобится выполнить команду Доверить\n\n" +
          "Вы хотите создать новый сертификат?", currentCertificate.Name),
          Name, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
        {
          // Runs only after the operator confirms, because every subscriber of the node must then
          // run Trust again. The confirmed certificate is kept, as a reload may change the selection.
          var certificate = currentCertificate;
          ExecuteLongAction(() =>
          {
            // Runs on the background thread, before the reload that follows reads
            // currentCertificate.Name.
            certificate.New();
          });
        }
      }

      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
      }
    }

    private void Update_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        if (currentCertificate != null)
        {
          // Starts at Yes so that, when no dialog is shown, the update proceeds.
          MessageBoxResult res = MessageBoxResult.Yes;
          // Asks for confirmation only when more than 30 days remain. The suggested date is
          // NotAfter minus 20 days, so for an expiry of 31.12 the dialog suggests 11.12. Within 30
          // days the update runs without asking.
          if ((currentCertificate.NotAfter - DateTime.Now).TotalDays > Certificate.WarningDays)
            res = MessageBox.Show(string.Format("Срок действия сертификата заканчивается {0}.\nРекомендуемая дата замены сертификата {1}.\n\n" +
              "Вы хотите заменить сертификат прямо сейчас?", currentCertificate.ExpirationDate, (currentCertificate.NotAfter - new TimeSpan(20, 0, 0, 0)).ToString("d")),
              Name, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
          if (res == MessageBoxResult.Yes)
          {
            // Kept in a local for the same reason as in New_Execute: the reload may change
            // currentCertificate.
            var certificate = currentCertificate;
            ExecuteLongAction(() =>
            {
              certificate.Update();
            });
          }
        }
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
      }
    }

    private void New_Update_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        // New and Update are offered only for a private certificate.
        e.CanExecute = (currentCertificate != null) && currentCertificate.IsPrivate;
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void Trusted_Execute(object sender, RoutedEventArgs e)
    {
      try
      {
        // The operator must compare the shown thumbprint with the subscriber by other means before
        // trusting it. Only Yes starts SetTrusted.
        if (currentCertificate != null && MessageBox.Show(string.Format("Будет установлен сертификат для абонента {0}.\n" +
          "Автоматически невозможно проверить, что сертификат действительно получен от {0}.\n" +
          "Прежде чем продолжить, свяжитесь с {0} и убедитесь, что отпечаток его сертиката имеет значение:\n\n{1}" +
          "\n\nВы хотите установить этот сертикат?", currentCertificate.Name, currentCertificate.Thumbprint),
          "Предупреждение", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
        {
          var certificate = currentCertificate;
          ExecuteLongAction(() =>
              {
                certificate.SetTrusted();
              });
        }
      }

      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
      }
    }

    private void Delete_Execute(object sender, RoutedEventArgs e)
    {
      try
      {
        if (currentCertificate != null)
        {
          MessageBoxResult res;
          // Private certificates get a warning about the node certificate being recreated on
          // restart. Any other certificate gets a warning that the node will accept whatever
          // certificate the subscriber sends on the first exchange.
          if (currentCertificate.IsPrivate)
          {
            res = MessageBox.Show(string.Format("Будет удален приватный сертификат узла {0}.\n" +
              "Новый сертикат будет создан после перезапуска узла {0}.\n" +
              "Всем абонентам узла {0} потребуется выполнить действие Доверять.\n\nВы хотите удалить этот сертикат?",
              currentCertificate.Name), Name, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
          }
          else
          {
            res = MessageBox.Show(string.Format("После удаления сертификата узел будет доверять любому сертификату,\n" +
              "полученному от абонента {0}, при первом обмене.\n\n" +
              "Вы хотите удалить этот сертикат?", currentCertificate.Name), Name, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
          }
          if (res == MessageBoxResult.Yes)
          {
            var certificate = currentCertificate;
            ExecuteLongAction(() =>
            {
              certificate.Delete();
            });
          }
        }
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
      }
    }
    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = currentCertificate != null;
    }
    private void Trusted_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        // Trust is offered only for certificates in the untrusted store. Export is offered only
        // for the trusted store.
        e.CanExecute = (currentCertificate != null) && currentCertificate.IsUntrustedStore;
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }
    private void Exit_Execute(object sender, RoutedEventArgs e)
    {
      // Ends the process at once with exit code 0 instead of closing the window.
      Environment.Exit(0);
    }

    private void About_Execute(object sender, RoutedEventArgs e)
    {
      About dlg = new About();
      // Modal: this window is blocked until the About dialog closes.
      dlg.ShowDialog();
    }

    private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // Refresh needs a selection because its non-null action makes ExecuteLongAction read
      // currentCertificate.Name.
      e.CanExecute = (currentCertificate != null);
    }

    private void Refresh_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      // An empty action, not null, so the reload passes the current certificate's name to Load.
      // Refresh_All passes null and loads with an empty name.
      ExecuteLongAction(() => { });
    }
    private void Refresh_All_Execute(object sender, ExecutedRoutedEventArgs e)
    {
      ExecuteLongAction(null);
    }
    private void Export_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        // The success message appears only when Export returns true.
        if (currentCertificate != null && currentCertificate.Export())
        {
          MessageBox.Show("Экспорт успешно выполнен", Name, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
      }
      catch (System.Security.Cryptography.CryptographicException)
      {
        // A CryptographicException is shown as "export forbidden" and does not go through
        // HandleException, so nothing is copied to the clipboard.
        MessageBox.Show("Экспорт сертификата запрещен", Name, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
      }
    }

    private void Export_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      try
      {
        e.CanExecute = (currentCertificate != null) && currentCertificate.IsTrustedStore;
      }
      catch (Exception ex)
      {
        HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
      }
    }

    private void Import_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      var dlg = new Microsoft.Win32.OpenFileDialog();
      dlg.Filter = "Файлы сертификатов (*.pfx)|*.pfx";
      // ShowDialog returns bool?, and only an explicit true starts the import.
      if (dlg.ShowDialog() == true)
      {
        ExecuteLongAction(() =>
        {
          // Runs on the background thread. Assigning currentCertificate here makes the following
          // Load use the imported certificate's name.
          currentCertificate = Certificate.Import(dlg.FileName);
        });
      }
    }
    /// <summary> 
    /// Запрещаем сжимать столбец до 0 - нельзя будет больше восстановить 
    /// </summary>
    private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      GridViewColumnHeader header = (GridViewColumnHeader)sender;
      // Dragging a column narrower than 20 pixels, for example to 5, sets it back to 20.
      if (e.NewSize.Width < 20)
      {
        e.Handled = true;
        header.Column.Width = 20;
      }
    }

    private GridViewColumnHeader _lastHeaderClicked = null;
    private ListSortDirection _lastDirection = ListSortDirection.Ascending;

    private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
    {
      // Clicks whose original source is not a column header are ignored.
      GridViewColumnHeader headerClicked =
              e.OriginalSource as GridViewColumnHeader;
      ListSortDirection direction;

      if (headerClicked != null)
      {
        // The padding header fills the space right of the last column and has no column to sort.
        if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
        {
          // A different header always starts ascending. Clicking the same header again flips the
          // direction: ascending, descending, ascending.
          if (headerClicked != _lastHeaderClicked)
          {
            direction = ListSortDirection.Ascending;
          }
          else
          {
            if (_lastDirection == ListSortDirection.Ascending)
            {
              direction = ListSortDirection.Descending;
            }
            else
            {
              direction = ListSortDirection.Ascending;
            }
          }

          // The header's Name is used as the sort property path, so each sortable header must be
          // named after a property of the listed items.
          String header = headerClicked.Name;
          Sort(header, direction);

          if (direction == ListSortDirection.Ascending)
          {
            // The arrow templates come from the window resources. A missing key yields null, which
            // leaves the plain header.
            headerClicked.Column.HeaderTemplate =
              Resources["HeaderTemplateArrowUp"] as DataTemplate;
          }
          else
          {
            headerClicked.Column.HeaderTemplate =
              Resources["HeaderTemplateArrowDown"] as DataTemplate;
          }

          // Remove arrow from previously sorted header 
          if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
          {
            _lastHeaderClicked.Column.HeaderTemplate = null;
          }

          // Remembered so the next click can decide whether to flip the direction.
          _lastHeaderClicked = headerClicked;
          _lastDirection = direction;
        }
      }
    }

    private void Sort(string sortBy, ListSortDirection direction)
    {
      // Only one sort key is ever active. It is kept on the view source, which sets it on the new
      // view of each reload too.
      CertificateViewSource.SortDescriptions.Clear();
      SortDescription sortDescription = new SortDescription(sortBy, direction);
      CertificateViewSource.SortDescriptions.Add(sortDescription);
      // Applies the new sort to the current view at once.
      CertificateViewSource.View.Refresh();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
      // Placement is saved on every close of the window.
      SaveWindowPosition();
    }

    /// <summary>
    /// Runs action and then a reload of certificateStorage on a thread-pool thread via the
    /// delegate's BeginInvoke, so the UI stays responsive. UI changes are sent back with
    /// Dispatcher.Invoke. A null action means a plain reload with an empty name. A non-null action
    /// reloads with the current certificate's name.
    /// </summary>
    private void ExecuteLongAction(Action action)
    {
      new Action(() =>
      {
        try
        {
          // Starts with the event signalled, so the first call passes at once. Each later call
          // waits until the previous one calls Set, which makes reloads run one after another. Set
          // runs in the finally block, even when the exception handler throws.
          autoResetEvent.WaitOne();
          //Синхронно
          Dispatcher.Invoke(new Action(() =>
          {
            // The wait cursor is set synchronously, so it shows before the work starts.
            Mouse.OverrideCursor = Cursors.Wait;
          }));
          action?.Invoke();
          // currentCertificate is read after action has run, so a change made by action, such as
          // an import, is seen here.
          certificateStorage.Load(action == null ? "" : currentCertificate.Name);
          var certificates = certificateStorage.Certificates;
          //Синхронно
          Dispatcher.Invoke(new Action(() =>
          {
            // The index is read before the source is swapped, so the previous position can be
            // restored on the new list.
            var selectedIndex = CertificateListView.SelectedIndex;
            CertificateViewSource.Source = certificates;
            // An index of 5 with 4 certificates loaded becomes 3. With an empty list it becomes
            // -1, which clears the selection.
            if (selectedIndex >= certificates.Count)
              selectedIndex = certificates.Count - 1;
            CertificateListView.SelectedIndex = selectedIndex;
          }));
        }
        catch (Exception ex)
        {
          // Errors are reported on the UI thread with isShutdown false, so a failed operation
          // leaves the application running.
          Dispatcher.Invoke(new Action(() =>
          {
            HandleException(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, false);
          }));
        }
        finally
        {
          //Синхронно
          Dispatcher.Invoke(new Action(() =>
          {
            // The cursor is reset before Set, so this run cannot clear the wait cursor of the next
            // run waiting on the gate.
            Mouse.OverrideCursor = null;
          }));
          autoResetEvent.Set();
        }
      }).BeginInvoke(null, null);
    }
  }
}
