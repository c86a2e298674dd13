/*
 * A wizard page that assembles a Microsoft SQL Server connection string from the server name in
 * the inherited choice list and the settings of an embedded AuthenticationControl. A string passed
 * to the constructor is parsed into these controls through the _ConnectionString setter. When that
 * string is absent or invalid, the page falls back to a detected local server with integrated
 * security. The getter rebuilds the string from the controls on top of the stored base string. A
 * LocatorOfServers fills the server list, and on validation the string goes to a lazily created
 * ProcessConnectToDatabaseServer page.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Threading;

using Foss.FUIS.Wizard;

namespace GarneNo.net.Wizard.Pages
{
    partial class ConnectingDatabaseServerPage : ChoiceElement
    {
        #region Поля

        /// <summary>
        /// The last value handed to the _ConnectionString setter, with empty stored as null; the
        /// setter skips all work when it gets the same value again.
        /// </summary>
        string _LastInstalledConnectionString;

        /// <summary>
        /// Normalized string from the last successful parse; every key in it other than server and
        /// authentication is carried into each rebuilt string.
        /// </summary>
        string _BaseConnectionString;

        /// <summary>
        /// The string given to the constructor; it is re-parsed on each ShowPage, but acted on only
        /// when it differs from _LastParsedConnectionString.
        /// </summary>
        string _ExistConnectionString;

        /// <summary>
        /// Last constructor string that _ParseExistConnectionString acted on, stored before it is
        /// applied.
        /// </summary>
        string _LastParsedConnectionString;

        Control _AuthenticationControl;

        /// <summary>
        /// The same object as _AuthenticationControl, seen through its interface for validation and
        /// the StateChanged event.
        /// </summary>
        IAuthenticationUIControl _IAuthenticationControl;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        string _ConnectionString
        {
            get
            {
                // Rebuilt on every read, so the result always reflects the current text box and
                // authentication control.
                return _GetServerConnectionString(_BaseConnectionString, SelectedItem, _AuthenticationControl);
            }
            set
            {
                // Пустые - на null заменить
                if (string.IsNullOrEmpty(value))
                {
                    value = null;
                }

                // Если ничего не изменилось - то выйти
                if (_LastInstalledConnectionString == value)
                {
                    return;
                }

                // Оригинальная строка
                string origConnectionString = value;
                // Распарсить строку подключения
                string serverName;
                // This call may throw ApplicationException for bad authentication parameters. In
                // that case the server name, base string and last value below stay as they were,
                // and _ParseExistConnectionString catches the exception. The original input, not
                // the normalized one, is stored, so the equality check above compares like with
                // like.
                value = _SetServerConnectionString(ref value, out serverName, _AuthenticationControl);
                // Положить имя сервера
                SelectedItem = serverName;
                // Положить базовую строку
                _BaseConnectionString = value;
                // Положить последнее внесённое значение
                _LastInstalledConnectionString = origConnectionString;
                // Обновить состояние кнопок навигации
                _UpdateNextButtonState();
            }
        }

        #region Операции со строкой подключения

        /// <summary>
        /// Получить строку подключения из данных элемента управления
        /// </summary>
        /// <param name="originalConnectionString">Базовая строка подключения</param>
        /// <param name="serverName">Имя сервера</param>
        /// <param name="authenticationUIControl">Контрол авторизации</param>
        /// <returns></returns>
        string _GetServerConnectionString(string originalConnectionString, string serverName, Control authenticationUIControl)
        {
            // The cast holds because the constructor always supplies an AuthenticationControl.
            // Example: base "Server=a;Integrated Security=true;Database=d", server "b", checkbox
            // cleared, login "u" and password "p" give server=b, database=d, user id=u and
            // password=p. StringDictionary keeps keys lower-cased and in no fixed order, so the
            // output does too.
            AuthenticationControl authenticationControl = (AuthenticationControl)authenticationUIControl;

            // Если не задана базовая строка подключения, значит начать создавать её
            StringDictionary parsedConnectionString;
            if (string.IsNullOrEmpty(originalConnectionString))
            {
                parsedConnectionString = new StringDictionary();
            }
            else
            {
                // Базовую строку разобрать
                parsedConnectionString = ConnectionStringManagement.Parse(originalConnectionString);
            }

            // Установить параметры в соответствие
            parsedConnectionString["Server"] = serverName;
            // Integrated and SQL authentication exclude each other, so choosing one mode removes
            // the keys of the other.
            if (authenticationControl._UseIntegratedSecurityCheckbox.Checked)
            {
                parsedConnectionString["Integrated Security"] = "true";
                parsedConnectionString.Remove("User ID");
                parsedConnectionString.Remove("Password");
            }
            else
            {
                parsedConnectionString.Remove("Integrated Security");
                parsedConnectionString["User ID"] = authenticationControl.Login;
                parsedConnectionString["Password"] = authenticationControl.Password;
            }

            // Отдать пересобранную строку
            return ConnectionStringManagement.Compile(parsedConnectionString);
        }

        /// <summary>
        /// Задать параметры подключения в контроле аутентификации
        /// </summary>
        /// <param name="connectionString">Строка подключения; может быть null - тогда начинается разбор локального сервера</param>
        /// <param name="serverName">Имя сервера</param>
        /// <param name="authenticationUIControl">Контрол авторизации</param>
        /// <returns>Возвращает базовую строку подключения</returns>
        string _SetServerConnectionString(ref string connectionString, out string serverName, Control authenticationUIControl)
        {
            // Fills the authentication control and returns the normalized string that becomes the
            // base string. A null input stays null and selects integrated security on the server
            // found by _DetectLocalSQLServer.
            AuthenticationControl authenticationControl = (AuthenticationControl)authenticationUIControl;

            if (connectionString == null)
            {
                serverName = _DetectLocalSQLServer();
                authenticationControl._UseIntegratedSecurityCheckbox.Checked = true;
            }
            else
            {
                string server = null;
                bool useIntegratedSecurity = false;
                string login = null;
                string password = null;

                // Нормализовать строку подключения
                connectionString = ManageConnectionString.Normalize(connectionString);

                // Получить параметры из строки
                string[] parameterValues = ConnectionStringManagement.GetParameterValues(connectionString,
                    new string[] { "Server", "Integrated Security", "User ID", "Password"});
                // Values come back in the order the names were asked for, with null for an absent
                // key; lookup ignores case, so "server" also matches.
                server = parameterValues[0];

                // Интегрированная безопасность определяется несколькими способами
                string integratedSecurity=parameterValues[1];
                if(integratedSecurity!=null)
                {
                    integratedSecurity=integratedSecurity.ToLower();
                }

                // The value is lower-cased first, so "SSPI" or "True" count as integrated. A
                // missing key counts as not integrated, and any other text, such as "1", throws.
                switch (integratedSecurity)
                {
                    case "sspi":
                    case "yes":
                    case "true":
                        useIntegratedSecurity = true;
                        break;
                    case "no":
                    case "false":
                    case null:
                        useIntegratedSecurity = false;
                        break;
                    default:
                        throw new ApplicationException(string.Format(Resource.ErrorInParameterText, "Integrated Security"));
                }

                // Если не использована интегрированная безопасность, то должны быть заданы данные авторизации
                login = parameterValues[2];
                password = parameterValues[3];
                // SQL authentication needs both the login and the password keys; an empty value
                // such as "Password=" still passes, because only null is rejected.
                if (!useIntegratedSecurity)
                {
                    if (login == null || password == null)
                    {
                        throw new ApplicationException(Resource.ErrorInAuthenticationParametersText);
                    }
                }

                // Если настройки правильные, то положить им значения
                serverName= server;
                // The controls are set only after every check has passed, so a rejected string
                // leaves them untouched.
                authenticationControl._UseIntegratedSecurityCheckbox.Checked=useIntegratedSecurity;
                if(!useIntegratedSecurity)
                {
                    authenticationControl.Login=login;
                    authenticationControl.Password=password;
                }

            }

            return connectionString;
        }

        /// <summary>
        /// Получить сетевое имя локального SQL-сервера
        /// </summary>
        /// <returns>Либо "(local)" либо реальное имя запущенного сервера</returns>
        string _DetectLocalSQLServer()
        {
            // Kept when no SQL Server service is found or when the chosen service name has no '$'
            // part.
            string result = "(local)";

            ServiceController curRunningSqlService = null;

            // Перебрать список сервисов с целью узнать запущена ли служба или нет
            ServiceController[] controllers;
            try
            {
                controllers = ServiceController.GetServices();
            }
            catch (NotImplementedException)
            {
                // Mono has no list of services: no local SQL Server is known there.
                controllers = new ServiceController[0];
            }
            List<ServiceController> availableSqlService = new List<ServiceController>();
            // Scans for names containing MSSQLSERVER or MSSQL$ and stops at the first running
            // match. Matches seen before it, running or not, are collected in service order as
            // fallbacks.
            for (int i = 0; i < controllers.Length; i++)
            {
                ServiceController controller = controllers[i];

                string name = controller.ServiceName;
                if (name.Contains("MSSQLSERVER") || name.Contains("MSSQL$"))
                {
                    availableSqlService.Add(controller);
                    if (controller.Status != ServiceControllerStatus.Running)
                    {
                        continue;
                    }
                    else
                    {
                        curRunningSqlService = controller;
                        break;
                    }
                }
            }

            // Если нет запущенного экземпляра, но есть доступные - взять первый
            if (curRunningSqlService == null && availableSqlService != null && availableSqlService.Count > 0)
            {
                // When no instance is running, the first matching service is used even though it
                // is stopped.
                curRunningSqlService = availableSqlService[0];
            }

            // Если сервис найден, то проверить его наименование
            if (curRunningSqlService != null)
            {
                // Example: "MSSQL$INST" splits into "MSSQL" and "INST", giving "(local)\INST";
                // "MSSQLSERVER" has no '$' and keeps "(local)".
                string[] serviceNames = curRunningSqlService.ServiceName.Split('$');
                if (serviceNames.Length > 1)
                {
                    result = "(local)\\" + serviceNames[1];
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Разобрать существующую строку подключения
        /// </summary>
        void _ParseExistConnectionString()
        {
            // The string is remembered before it is applied, so a string that fails once is not
            // parsed again on later ShowPage calls. Any failure falls back to setting null, which
            // selects the detected local server with integrated security. ThreadAbortException is
            // rethrown so the general catch does not swallow it.
            try
            {
                // Получить строчку подключения
                string connectionString = _ExistConnectionString;

                // Пустые - на null заменить
                if (string.IsNullOrEmpty(connectionString))
                {
                    connectionString = null;
                }

                // Если ничего не изменилось - то выйти
                if (connectionString == _LastParsedConnectionString)
                {
                    return;
                }

                // Запомнить эту строку
                _LastParsedConnectionString = connectionString;

                // Обработать строку подключения
                _ConnectionString = connectionString;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception)
            {
                _ConnectionString = null;
            }
        }

        void _ResetConnectionString()
        {
            // Set to string.Empty rather than null. Both comparisons turn empty input into null,
            // so after a reset the next parse and the next setter call always run, even for a null
            // string.
            _LastInstalledConnectionString = _LastParsedConnectionString = string.Empty;
        }
        #endregion

        #region Конструктор
        /// <summary>
        /// Order matters here. The authentication control and its interface must exist before
        /// _ParseExistConnectionString, whose setter casts and fills the control and then validates
        /// it. The locator is created last.
        /// </summary>
        public ConnectingDatabaseServerPage(string connectionString)
        {
            SuspendLayout();
            InitializeComponent();
            _ExistConnectionString = connectionString;

            Foss.FUIS.ErrorProviderLayout.SetInternalLayout(_ErrorProvider, new Control[] { _SelectedItemTextBox });
            _ResetConnectionString();
            _AuthenticationControl = new AuthenticationControl();
            _IAuthenticationControl = _AuthenticationControl as IAuthenticationUIControl;
            // Если контрол не поддерживает необходимый интерфейс - бросить исключение
            if (_IAuthenticationControl == null)
            {
                // Checked at run time: AuthenticationControl must implement
                // IAuthenticationUIControl, or the page cannot be built.
                throw new ApplicationException(string.Format(Resource.NotSupportedInterfaceText,
                    "mserver.net.configurator.Pages.IAuthenticationUIControl"));
            }

            // Any change in the authentication control re-evaluates the Next button.
            _IAuthenticationControl.StateChanged += new EventHandler(_IAuthenticationControl_StateChanged);

            // Nested inside the SuspendLayout above; the two ResumeLayout calls below close both
            // of them.
            SuspendLayout();
            const int dx = 6;
            const int dy = 19;

            _AuthenticationControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _AuthenticationControl.Location = new System.Drawing.Point(dx, dy);
            // Example: a group box 300 wide puts the control at (6, 19) with width 288. A control
            // 100 high makes the box 128 high (100 + 19 + 9, using integer division).
            _AuthenticationControl.Width = _AuthenticationParametersGroupBox.Width - dx * 2;
            _AuthenticationParametersGroupBox.Height =
                _AuthenticationControl.Height + dy + dy / 2;
            _AuthenticationParametersGroupBox.Controls.Add(_AuthenticationControl);

            ResumeLayout();
            ResumeLayout();

            // Разобрать строку подключения
            _ParseExistConnectionString();

            _InitializeSearchServers();
        }
        #endregion
        void _IAuthenticationControl_StateChanged(object sender, EventArgs e)
        {
            _UpdateNextButtonState();
        }

        #region Инкапсуляция поиска серверов
        void _InitializeSearchServers()
        {
            // Its completion event may arrive on another thread, which is why
            // _UpdateStateOfFoundTheServers checks InvokeRequired.
            _LocatorOfServers = new LocatorOfServers();
            _LocatorOfServers.ChangedCompletingTheSearch += new EventHandler(_LocatorOfServers_ChangedCompletingTheSearch);
        }

        void _LocatorOfServers_ChangedCompletingTheSearch(object sender, EventArgs e)
        {
            _UpdateStateOfFoundTheServers();
        }

        void _DeleteSearchOfServers()
        {
            _LocatorOfServers.ChangedCompletingTheSearch -= _LocatorOfServers_ChangedCompletingTheSearch;
            // The handler is unhooked before the reference is dropped, so the locator no longer
            // calls into this page.
            _LocatorOfServers = null;
        }

        void _UpdateStateOfFoundTheServers()
        {
            // Marshals to the UI thread with a synchronous Invoke, then mirrors the locator state:
            // a finished search shows its result, and anything else shows the fetching state.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(_UpdateStateOfFoundTheServers));
            }
            else
            {
                // Если поиск завершён - положить результат
                if (_LocatorOfServers.IsSearchCompleted)
                {
                    SetListOfReceivedItems(_LocatorOfServers.ResultOfSearch);
                }
                else
                {
                    GettingListOfElementsStarted();
                }
            }
        }

        LocatorOfServers _LocatorOfServers;

        void _SearchOfServers()
        {
            _LocatorOfServers.Search();
        }
        #endregion

        #region Процессы
        ProcessConnectToDatabaseServer _ProcessConnectToDatabaseServerPage;

        #endregion

        #region Обработчики событий

        /// <summary>
        /// A finished search that already has a result array, or one still running, is left alone.
        /// Each showing also re-parses the constructor string, which does nothing when it is
        /// unchanged, and refreshes the list and the Next button.
        /// </summary>
        void Connect_ShowPage(object sender, Page.ShowEventArgs e)
        {
            // Запустить процесс поиска серверов (если он ещё не идёт: при возврате на страницу поиск может продолжаться)
            if (_LocatorOfServers != null && _LocatorOfServers.IsSearchCompleted && _LocatorOfServers.ResultOfSearch == null)
            {
                _LocatorOfServers.Search();
            }

            _ParseExistConnectionString();
            _UpdateStateOfFoundTheServers();
            _UpdateNextButtonState();
        }

        /// <summary>
        /// Страница процесса попытки соединения с сервером
        /// </summary>
        public ProcessConnectToDatabaseServer ProcessConnectToDatabaseServerPage
        {
            get
            {
                if (_ProcessConnectToDatabaseServerPage == null)
                {
                    // Created once on first access and reused, so ValidatePage always sets the
                    // string on the same page object.
                    _ProcessConnectToDatabaseServerPage = new ProcessConnectToDatabaseServer("Microsoft SQL");
                }

                return _ProcessConnectToDatabaseServerPage;
            }
        }

        /// <summary>
        /// Never sets e.Cancel; it only hands over the current string and sets the process page as
        /// the sequence.
        /// </summary>
        void Connect_ValidatePage(object sender, CancelEventArgs e)
        {
            // Положить строку подключения процессу подключения
            ProcessConnectToDatabaseServerPage.ConnectionString = _ConnectionString;

            // Сделать операцию последовательностью
            SetSequence(new Object[] { ProcessConnectToDatabaseServerPage });
        }

        // Запуск поиска серверов
        private void _UpdatingListOfItemsButton_Click(object sender, EventArgs e)
        {
            // The base ChoiceElement wires its own handler to the same Click and runs it first,
            // switching the list to the fetching state; this handler starts the locator search.
            _SearchOfServers();
        }
        #endregion

        bool _ValidateAuthenticationParameters()
        {
            // Validation is delegated to the authentication control, which receives the current
            // server name.
            return _IAuthenticationControl.ValidateAuthenticationSettings(SelectedItem);
        }

        /// <summary>
        /// The error mark on the server box is updated even when there is no master. Next is
        /// enabled only when the server name is non-empty and the authentication settings validate.
        /// </summary>
        void _UpdateNextButtonState()
        {
            // Проверка введённого имени сервера
            bool isServerNameValid = !string.IsNullOrEmpty(SelectedItem);
            string errorText;
            if (isServerNameValid)
            {
                errorText = null;
            }
            else
            {
                errorText = Resource.ServerNameShouldBeFilledText;
            }
            _ErrorProvider.SetError(_SelectedItemTextBox, errorText);

            // Проверка параметров авторизации
            bool isAuthenticationParametersValid = _ValidateAuthenticationParameters();

            // Если мастер не задан - то ничего не делать
            if (HasNoMaster)
            {
                return;
            }

            // Изменить состояние кнопки навигации
            Master.NextEnabled = isServerNameValid && isAuthenticationParametersValid;
        }

        private void _SelectedItemTextBox_TextChanged(object sender, EventArgs e)
        {
            // The base page handles the same TextChanged to refresh its arrow button; this handler
            // adds the Next-button check.
            _UpdateNextButtonState();
        }

        private void _ТекстовоеПолеПользователя_TextChanged(object sender, EventArgs e)
        {
            _UpdateNextButtonState();
        }

        private void Connect_ResetPage(object sender, EventArgs e)
        {
            // Only clears the remembered strings, so the next ShowPage re-parses the constructor
            // string and overwrites the controls.
            _ResetConnectionString();
        }
    }

    /// <summary>
    /// Static helpers that split connection strings on ';' and '=' into a StringDictionary, whose
    /// keys match regardless of case and come back lower-cased and in no fixed order.
    /// </summary>
    public static class ConnectionStringManagement
    {
        #region Парсинг/склейка строки подключения

        /// <summary>
        /// Null or empty input throws ArgumentException. Trailing ';' characters are cut, so
        /// "a=1;b=2;" yields two pairs, but "a=1;;b=2" or a value containing '=' does not split
        /// into exactly two parts and throws. Keys are trimmed, values are kept verbatim, and a
        /// repeated key keeps its last value.
        /// </summary>
        public static StringDictionary Parse(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentException(Resource.ConnectionStringToDatabaseServerEmptyText, "connectionString");
            }

            // Отсечь хвосты
            connectionString = connectionString.TrimEnd(new char[] { ';' });

            // Интересующие параметры
            string[] parameters = connectionString.Split(';');

            StringDictionary result = new StringDictionary();
            foreach (string pair in parameters)
            {
                string[] parameter = pair.Split('=');

                // Если количество элементов в параметре кроме как двух, то ошибка
                if (parameter.Length != 2)
                {
                    throw new ArgumentException(string.Format(
                        Resource.ErrorConnectToDatabaseServerText, pair));
                }

                // Установить ключ и значение в сборку
                string key = parameter[0];
                string value = parameter[1];

                // Отрезать пробелы
                key = key.Trim();

                result[key] = value;
            }

            return result;
        }

        public static void Validate(string connectionString)
        {
            // Relies on Parse throwing for a bad string; the parsed result is discarded.
            Parse(connectionString);
        }

        public static string Compile(StringDictionary dictionary)
        {
            return _Compile(dictionary);
        }

        /// <summary>
        /// Writes each entry as key=value; and drops the final ';', so an empty collection gives an
        /// empty string. It accepts any sequence of DictionaryEntry, so GetDisplayForm can pass an
        /// ordered list.
        /// </summary>
        static string _Compile(System.Collections.IEnumerable dictionary)
        {
            StringBuilder result = new StringBuilder();
            foreach (System.Collections.DictionaryEntry entry in dictionary)
            {
                result.AppendFormat("{0}={1};", entry.Key, entry.Value);
            }
            return result.ToString().TrimEnd(';');
        }

        /// <summary>
        /// Goes through Parse and Compile, so the other keys come back lower-cased and possibly
        /// reordered; removing an absent name changes nothing else.
        /// </summary>
        public static string RemoveParameter(string connectionString, string parameterName)
        {
            StringDictionary dictionary = Parse(connectionString);
            dictionary.Remove(parameterName);
            return Compile(dictionary);
        }

        public static string RemoveParameters(string connectionString, params string[] parameterNames)
        {
            StringDictionary dictionary = Parse(connectionString);
            for (int i = 0; i < parameterNames.Length; i++)
            {
                dictionary.Remove(parameterNames[i]);
            }
            return Compile(dictionary);
        }

        /// <summary>
        /// Дополнить строку подключения значением параметра
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="parameterName">Имя параметра</param>
        /// <param name="parameterValue">Значение параметра</param>
        /// <returns>Новая строка подключения</returns>
        public static string SetParameterValue(string connectionString, string parameterName, string parameterValue)
        {
            StringDictionary dictionary = Parse(connectionString);
            dictionary[parameterName] = parameterValue;
            return Compile(dictionary);
        }

        /// <summary>
        /// Получить значение параметра
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="parameterName">Наименование параметра</param>
        /// <returns>Значение параметра или нулевая ссылка если параметр не обнаружен</returns>
        public static string GetParameterValue(string connectionString, string parameterName)
        {
            return Parse(connectionString)[parameterName];
        }

        /// <summary>
        /// Получить значения параметров
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="parameterNames">Имена параметров</param>
        /// <returns>Вернёт значения в том же порядке, как с входной коллекции параметров</returns>
        public static string[] GetParameterValues(string connectionString, params string[] parameterNames)
        {
            StringDictionary dictionary = Parse(connectionString);
            string[] result = new string[parameterNames.Length];
            for (int i = 0; i < parameterNames.Length; i++)
            {
                result[i] = dictionary[parameterNames[i]];
            }
            return result;
        }

        /// <summary>
        /// Получить строку подключения, состоящую из соответствующих параметров и значений
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="leaveNotCoveredParameters">Оставить неперечисленные параметры</param>
        /// <param name="parameterNames">Параметры, интересующие конечного пользователя</param>
        /// <returns></returns>
        public static string GetDisplayForm(string connectionString, bool leaveNotCoveredParameters, params string[] parameterNames)
        {
            // Example: "Server=s;Password=p;Database=d" with the names Server and Database gives
            // "Server=s;Database=d". With leaveNotCoveredParameters set, it gives
            // "Server=s;Database=d;password=p". Listed names keep the caller's spelling and order,
            // skip when absent, and the remaining keys follow in dictionary order.
            StringDictionary dictionary = Parse(connectionString);

            List<System.Collections.DictionaryEntry> entries = new List<System.Collections.DictionaryEntry>(dictionary.Count);

            // Отобрать необходимые и добавить в список
            for (int i = 0; i < parameterNames.Length; i++)
            {
                string parameterName = parameterNames[i];
                object value = dictionary[parameterName];

                // Добавить необходимые, если найдено
                if (value != null)
                {
                    entries.Add(new System.Collections.DictionaryEntry(parameterName, value));

                    // Удалить параметр, чтобы не добавить его повторно
                    if (leaveNotCoveredParameters)
                    {
                        // Removed only when the remaining keys are appended below; otherwise the
                        // dictionary is not read again.
                        dictionary.Remove(parameterName);
                    }
                }
            }

            // Если нужно оставить остальные - добавить и их
            if (leaveNotCoveredParameters)
            {
                foreach (System.Collections.DictionaryEntry entry in dictionary)
                {
                    entries.Add(entry);
                }
            }

            return _Compile(entries);
        }
        #endregion
    }
}
