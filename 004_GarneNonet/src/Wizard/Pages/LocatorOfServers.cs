/*
 * Finds SQL Server instance names on a background worker. It tries SMO enumeration first and falls
 * back to running "osql -L" and parsing its output. Search starts the worker. DoWork raises
 * ChangedCompletingTheSearch as the search begins, runs the lookup and returns the array through
 * e.Result. RunWorkerCompleted stores that array in _ResultOfSearch and raises the same event
 * again. Handlers use IsSearchCompleted to tell the two raises apart, and may read ResultOfSearch
 * only once the worker is idle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Data.Sql;
using Microsoft.SqlServer.Management.Smo;

namespace GarneNo.net.Wizard.Pages
{
	class LocatorOfServers : System.ComponentModel.Component
	{
		private EventHandler _ChangedCompletingTheSearch;
		private String[] _ResultOfSearch;
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker _BackgroundWorker;
		// вначале инициализация полей
		public LocatorOfServers()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Registers with the container, so disposing the container also disposes this component.
		/// </summary>
		public LocatorOfServers(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}
		/// <summary>
		/// Calling this while a search is still running makes RunWorkerAsync throw
		/// InvalidOperationException, because the worker is busy.
		/// </summary>
		public void Search()
		{
			_BackgroundWorker.RunWorkerAsync();
		}
		public Boolean IsSearchCompleted
		{
			get
			{
				return !_BackgroundWorker.IsBusy;
			}
		}
		private void _MakeSureThatTheSearchIsCompleted()
		{
			if (!IsSearchCompleted)
			{
				throw new InvalidOperationException();
			}
		}
		public event EventHandler ChangedCompletingTheSearch
		{
			add
			{
				_ChangedCompletingTheSearch += value;
			}
			remove
			{
				_ChangedCompletingTheSearch -= value;
			}
		}
		/// <summary>
		/// Raised twice per search: on the worker thread as the search starts, and from
		/// RunWorkerCompleted at the end.
		/// </summary>
		protected void GenerationChangeTheSearchIsComplete(EventArgs e)
		{
			if (_ChangedCompletingTheSearch != null)
			{
				_ChangedCompletingTheSearch(this, e);
			}
		}
		private void _BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_ResultOfSearch = (String[])e.Result;
			GenerationChangeTheSearchIsComplete(System.EventArgs.Empty);
		}
		/// <summary>
		/// Null until the first search completes; throws InvalidOperationException while a search
		/// is running.
		/// </summary>
		public String[] ResultOfSearch
		{
			get
			{
				_MakeSureThatTheSearchIsCompleted();
				return _ResultOfSearch;
			}
		}

		private void _BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			GenerationChangeTheSearchIsComplete(System.EventArgs.Empty);					// сообщ НЗТ: поиск запущен !!!
			e.Result = PerformingSearch();
		}
		/// <summary>
		/// Tries SMO, then osql, then returns an empty array, so a failed search still completes
		/// with a non-null result; ThreadAbortException is rethrown instead of triggering the next
		/// fallback.
		/// </summary>
		private Object PerformingSearch()
		{
			try
			{
				return _SMOMethod();
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception)
			{
				try
				{
					return _OSQLMethod();
				}
				catch (ThreadAbortException)
				{
					throw;
				}
				catch (Exception)
				{
					return new String[0];
				}
			}
		}
		private String[] _OSQLMethod()
		{
			//Установка параметров для запуска процесса
			ProcessStartInfo pStartInf = new ProcessStartInfo(); //создание переменной pStartInf

			pStartInf.FileName = "osql";					//pStartInf класса ProcessStartInfo пространства имен
															//System.Diagnostics, позволяющие задать параметры для запуска процесса

			pStartInf.Arguments = "-L";               // для выполнения процесса
			pStartInf.WindowStyle = ProcessWindowStyle.Hidden;
			pStartInf.CreateNoWindow = true;
			pStartInf.RedirectStandardOutput = true;
			pStartInf.UseShellExecute = false;
			//Запуск процесса

			String outputFromProgram;                // переменная хранит результат консол извода от запущенной программы
			// Standard output is read to the end before WaitForExit, so the child cannot stall on
			// a full output pipe while this thread waits for it to exit.
			using (Process process = Process.Start(pStartInf))	// процесс запущен
			{
				outputFromProgram = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
			}

			// The first output line is skipped. The second must read "servers:" once trimmed and
			// lowered, or an ApplicationException is thrown, which PerformingSearch turns into an
			// empty result. Every later line is trimmed and kept unless it is "(local)". For
			// example, the lines "", "Servers:", "  DB1", "  (local)" yield just DB1.
			List<String> result = new List<String>();
			if (!String.IsNullOrEmpty(outputFromProgram))
			{
				StringReader reader = new StringReader(outputFromProgram);
				Int32 lineIndex = 0;
				while (true)
				{
					String line = reader.ReadLine();
					if (line == null)
					{
						break;
					}
					if (lineIndex == 0)
					{
					}
					else
					{
						String str = line.Trim();
						if (lineIndex == 1)
						{
							if (str.ToLowerInvariant() != "servers:")
							{
								throw new ApplicationException(Resource.UnknownFormatForCommandoutput);
							}
						}
						else
						{
							if (str.ToLowerInvariant() != "(local)") result.Add(str);
						}
					}
					lineIndex++;
				}
			}
			return result.ToArray();
		}
		private String[] _SMOMethod()
		{
			// The dictionary works as a set, so a name the enumeration reports more than once ends
			// up as a single key.
			Dictionary<String, Object> names = new Dictionary<String, Object>();
			foreach (System.Data.DataRow row in SmoApplication.EnumAvailableSqlServers().Rows)
			{
				names[row["Name"].ToString()] = null;
			}
			return new List<String>(names.Keys).ToArray();
		}
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			_BackgroundWorker = new System.ComponentModel.BackgroundWorker();
			_BackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_BackgroundWorker_DoWork);
			_BackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_BackgroundWorker_RunWorkerCompleted);
		}
	}
}
