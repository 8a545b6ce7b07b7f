/*
 * Loads and saves pattern and robot lists as XML files in a data folder under a base path. Each
 * public method first creates two folders if they are missing. It then goes on only when the given
 * key matches the key cached by the static constructor, and otherwise returns null or does
 * nothing. Loads deserialize a List through a reader that refuses DTDs and copy it into an
 * ObservableCollection, while saves serialize straight to the file. Pattern loads swallow errors
 * and return an empty collection, robot loads rethrow, and both saves report failures in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using ModulLevelCandle.Models;
using DralaTec.Model;
using static App.Startup.Bootstrapper;

namespace ModelSerialization
{
	internal partial class XmlModelStore
	{
		/// <summary>
		/// Both keys come from localized string lookups in the static constructor and are compared
		/// against the caller's argument with ordinal string equality.
		/// </summary>
		public static object PatternFileKey;
		public static object RobotFileKey;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object LoadPatterns(object fileName, object basePath)
		{
			// Paths are joined by plain concatenation, so "C:\App" and "Data" give "C:\AppData"
			// and separators must come from the arguments. Both folders are created even when the
			// key check below then rejects the call.
			string rootFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15122));
			if (!DirectoryExists(rootFolder))
			{
				CreateDirectory(new DirectoryInfo(rootFolder));
			}
			string dataFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15140));
			if (!DirectoryExists(dataFolder))
			{
				CreateDirectory(new DirectoryInfo(dataFolder));
			}
			// For patterns the file name doubles as the key, so only the one expected file name
			// can be loaded or saved.
			if (!StringEquals(fileName, PatternFileKey))
			{
				return null;
			}
			try
			{
				if (FileExists(CombinePath(dataFolder, fileName)))
				{
					XmlSerializer serializer = new XmlSerializer(GetTypeOf(typeof(List<PatternModel>).TypeHandle));
					List<PatternModel> patterns;
					using (StreamReader reader = new StreamReader((string)CombinePath(dataFolder, fileName)))
					{
						patterns = (List<PatternModel>)DeserializeFrom(serializer, reader);
					}
					ObservableCollection<PatternModel> result = new ObservableCollection<PatternModel>();
					// Copying item by item keeps the deserialized order, and a file holding an
					// empty list yields an empty collection.
					for (int i = 0; i < GetPatternCount(patterns); i++)
					{
						result.Add(patterns[i]);
					}
					return result;
				}
				return new ObservableCollection<PatternModel>();
			}
			catch (Exception)
			{
				// Malformed XML, a DTD, an unreadable file or a bad cast all end here, and the
				// caller cannot tell them from a missing file.
				return new ObservableCollection<PatternModel>();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SavePatterns(object fileName, object patterns, object basePath)
		{
			string rootFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15122));
			if (!DirectoryExists(rootFolder))
			{
				CreateDirectory(new DirectoryInfo(rootFolder));
			}
			string dataFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15140));
			if (!DirectoryExists(dataFolder))
			{
				CreateDirectory(new DirectoryInfo(dataFolder));
			}
			if (!StringEquals(fileName, PatternFileKey))
			{
				return;
			}
			try
			{
				XmlSerializer serializer = new XmlSerializer(GetTypeOf(typeof(List<PatternModel>).TypeHandle));
				// The StreamWriter creates the file or overwrites any existing one.
				StreamWriter writer = new StreamWriter((string)CombinePath(dataFolder, fileName));
				try
				{
					SerializeTo(serializer, writer, patterns);
				}
				finally
				{
					if (writer != null)
					{
						DisposeObject(writer);
					}
				}
			}
			catch (Exception ex)
			{
				// The caller only sees a message box and cannot tell from the method's result that
				// the save failed.
				ShowSaveError(ex, "паттерны");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object LoadRobots(object fileKey, object basePath, object fileName)
		{
			string rootFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15122));
			if (!DirectoryExists(rootFolder))
			{
				CreateDirectory(new DirectoryInfo(rootFolder));
			}
			string dataFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15140));
			if (!DirectoryExists(dataFolder))
			{
				CreateDirectory(new DirectoryInfo(dataFolder));
			}
			// Unlike the pattern methods, the key and the file name are separate arguments, so the
			// file that is read is chosen independently of the key.
			if (!StringEquals(fileKey, RobotFileKey))
			{
				return null;
			}
			try
			{
				if (FileExists(CombinePath(dataFolder, fileName)))
				{
					XmlSerializer serializer = new XmlSerializer(GetTypeOf(typeof(List<BaseRobotModel>).TypeHandle));
					List<BaseRobotModel> robots;
					using (StreamReader reader = new StreamReader((string)CombinePath(dataFolder, fileName)))
					{
						robots = (List<BaseRobotModel>)DeserializeFrom(serializer, reader);
					}
					ObservableCollection<BaseRobotModel> result = new ObservableCollection<BaseRobotModel>();
					for (int i = 0; i < GetRobotCount(robots); i++)
					{
						// Each load gives every robot a fresh Guid that replaces whatever the file
						// held, so Guids are not stable across loads.
						AssignRobotGuid(robots[i], NewGuid());
						result.Add(robots[i]);
					}
					return result;
				}
				return new ObservableCollection<BaseRobotModel>();
			}
			catch (Exception)
			{
				// Callers must handle read and XML errors themselves; only the missing-file case
				// returns an empty collection.
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SaveRobots(object fileKey, object robots, object basePath, object fileName)
		{
			string rootFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15122));
			if (!DirectoryExists(rootFolder))
			{
				CreateDirectory(new DirectoryInfo(rootFolder));
			}
			string dataFolder = (string)CombinePath(basePath, LocalizedStrings.Messages.TdVvQKh4Ar(15140));
			if (!DirectoryExists(dataFolder))
			{
				CreateDirectory(new DirectoryInfo(dataFolder));
			}
			if (!StringEquals(fileKey, RobotFileKey))
			{
				return;
			}
			try
			{
				XmlSerializer serializer = new XmlSerializer(GetTypeOf(typeof(List<BaseRobotModel>).TypeHandle));
				StreamWriter writer = new StreamWriter((string)CombinePath(dataFolder, fileName));
				try
				{
					// The robots argument must be a List<BaseRobotModel>, or something the
					// serializer accepts for that type. Otherwise the failure is shown below.
					SerializeTo(serializer, writer, robots);
				}
				finally
				{
					if (writer != null)
					{
						DisposeObject(writer);
					}
				}
			}
			catch (Exception ex)
			{
				// Shown rather than thrown: the robot window's handlers and the module's save at
				// exit do not catch it.
				ShowSaveError(ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowSaveError(Exception ex, string what = "роботов")
		{
			// The Russian text reads "Cannot save", then the item name and the exception message.
			// The default names robots, and SavePatterns passes its own word.
			System.Windows.MessageBox.Show("Не удается сохранить " + what + ": " + ex.Message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public XmlModelStore()
		{
			InitializeRuntime();
			RegisterInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static XmlModelStore()
		{
			InitializeRuntime();
			// Set before any static member runs. If a lookup yields null, StringEquals matches
			// only a null argument.
			PatternFileKey = LocalizedStrings.Messages.TdVvQKh4Ar(15194);
			RobotFileKey = LocalizedStrings.Messages.TdVvQKh4Ar(15230);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CombinePath(object first, object second)
			=> string.Concat((string)first, (string)second);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path)
			=> Directory.Exists((string)path);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CreateDirectory(object directory)
		{
			((DirectoryInfo)directory).Create();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringEquals(object left, object right)
			=> (string)left == (string)right;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FileExists(object path)
			=> File.Exists((string)path);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeOf(RuntimeTypeHandle handle)
			=> Type.GetTypeFromHandle(handle);
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DeserializeFrom(object serializer, object reader)
		{
			// Prohibit makes any DTD raise an XmlException, and the null resolver stops external
			// entities or schemas from being fetched.
			XmlReaderSettings settings = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Prohibit,
				XmlResolver = null
			};
			using (XmlReader xmlReader = XmlReader.Create((TextReader)reader, settings))
			{
				// XmlSerializer wraps most XML errors in InvalidOperationException, which
				// LoadPatterns swallows and LoadRobots rethrows.
				return ((XmlSerializer)serializer).Deserialize(xmlReader);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetPatternCount(object patterns)
			=> ((List<PatternModel>)patterns).Count;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SerializeTo(object serializer, object writer, object value)
		{
			((XmlSerializer)serializer).Serialize((TextWriter)writer, value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object disposable)
		{
			((IDisposable)disposable).Dispose();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Guid NewGuid()
			=> Guid.NewGuid();
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AssignRobotGuid(object robot, Guid guid)
		{
			((BaseRobotModel)robot).GuidRobotItem = guid;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetRobotCount(object robots)
			=> ((List<BaseRobotModel>)robots).Count;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			App.Startup.Bootstrapper.Warmup();
		}
	}
}
