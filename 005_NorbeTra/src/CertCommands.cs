/*
 * Defines eleven certificate and window commands as shared static RoutedUICommand instances. The
 * static constructor creates each one once, with a Russian display text, an English command name,
 * this class as owner and exactly one keyboard shortcut. UI elements reach them through the
 * read-only static properties, so every binding to a command such as Open uses the same object and
 * the same gesture.
 */
using System.Windows;
using System.Windows.Input;

namespace NorbeTra
{
  public class CertCommands
  { 
    /// <summary>
    /// These backing fields are assigned only by the static constructor, which has run before any
    /// property below is first read.
    /// </summary>
    static RoutedUICommand _open;
    static RoutedUICommand _new;
    static RoutedUICommand _update;
    static RoutedUICommand _delete;
    static RoutedUICommand _trusted;
    static RoutedUICommand _exit;
    static RoutedUICommand _about;
    static RoutedUICommand _refresh;
    static RoutedUICommand _refreshAll;
    static RoutedUICommand _export;
    static RoutedUICommand _import;

    /// <summary>
    /// The static constructor runs once, before the first access to any member, so all commands
    /// exist before anything binds to them.
    /// </summary>
    static CertCommands()
    {
      // A fresh InputGestureCollection is built for each command. Reusing one collection would let
      // gestures pile up, and a later command would also answer to earlier shortcuts.
      InputGestureCollection inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.O, ModifierKeys.Control, "Ctrl + O"));
      _open = new RoutedUICommand("Открыть", "Open", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.N, ModifierKeys.Control, "Ctrl + N"));
      _new = new RoutedUICommand("Создать", "New", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.U, ModifierKeys.Control, "Ctrl + U"));
      _update = new RoutedUICommand("Заменить", "Update", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.D, ModifierKeys.Control, "Ctrl + D"));
      _delete = new RoutedUICommand("Удалить", "Delete", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      // From here on no display string is passed, so the shortcut text is left to the gesture's
      // default formatting of its key and modifiers.
      inputs.Add(new KeyGesture(Key.T, ModifierKeys.Control));
      _trusted = new RoutedUICommand("Доверять", "Trust", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.F4, ModifierKeys.Alt));
      _exit = new RoutedUICommand("Выход", "Exit", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.F1, ModifierKeys.None));
      _about = new RoutedUICommand("О программе", "About", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      // Refresh is Ctrl+F5 while RefreshAll below is plain F5, so the Control modifier is the only
      // thing that tells the two apart.
      inputs.Add(new KeyGesture(Key.F5, ModifierKeys.Control));
      _refresh = new RoutedUICommand("Обновить", "Refresh", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.F5, ModifierKeys.None));
      _refreshAll = new RoutedUICommand("Обновить Все", "RefreshAll", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.E, ModifierKeys.Control));
      _export = new RoutedUICommand("Экспорт", "Export", typeof(CertCommands), inputs);

      inputs = new InputGestureCollection();
      inputs.Add(new KeyGesture(Key.I, ModifierKeys.Control));
      _import = new RoutedUICommand("Импорт", "Import", typeof(CertCommands), inputs);
    }


    public static RoutedUICommand Open{get{return _open;}}
    public static RoutedUICommand New{get{return _new;}}
    public static RoutedUICommand Update{get{return _update;}}
    public static RoutedUICommand Delete{get {return _delete;}}
    public static RoutedUICommand Trusted{get {return _trusted;}}
    public static RoutedUICommand Exit { get { return _exit; } }
    public static RoutedUICommand About { get { return _about; } }
    public static RoutedUICommand Refresh { get { return _refresh; } }
    public static RoutedUICommand RefreshAll { get { return _refreshAll; } }
    public static RoutedUICommand Export { get { return _export; } }
    public static RoutedUICommand Import { get { return _import; } }
  }
}
