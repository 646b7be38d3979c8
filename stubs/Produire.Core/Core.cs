// Stand-in for the Produire runtime's Produire.Core: only what PApplication.cs calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Produire
{
	/// <summary>
	/// Caches one instance per type in GetStaticObject, and records imported assemblies and global
	/// objects. On an unhandled exception it passes the message to the notifier type, then exits
	/// with code 1, so SetMessageNotifierName must be called before any exception arrives.
	/// PConverter returns the value as is, or converts it through IConvertible, then an op_Implicit
	/// on the value's own type, then a constructor of the target type.
	/// </summary>
	public interface IProduireClass { }
	public interface IProduireGlobalClass { }
	public enum CompareTypes { Equal }

	public static class RuntimeHelper
	{
		public static void InitApp() { Console.OutputEncoding = new UTF8Encoding(false); }
	}

	public class ConstructScopeIL
	{
		public readonly string Name;
		public readonly RdrCallSite Binder;
		public readonly object Owner;
		public ConstructScopeIL(string name, RdrCallSite binder, object owner) { Name = name; Binder = binder; Owner = owner; }
	}

	public class GlobalScopeIL : ConstructScopeIL
	{
		public GlobalScopeIL(string name, RdrCallSite binder, object owner) : base(name, binder, owner) { }
	}

	public class ConsoleMessageNotifier
	{
		public void Notify(string message) { Console.WriteLine(message); }
	}

	public class RdrCallSite
	{
		public readonly List<Assembly> Imported = new List<Assembly>();
		public readonly List<object> GlobalObjects = new List<object>();
		readonly Dictionary<Type, object> staticObjects = new Dictionary<Type, object>();
		Type notifier;

		public void ImportSelf() { Imported.Add(Assembly.GetCallingAssembly()); }
		public void AddGlobalObject(object obj) { GlobalObjects.Add(obj); }
		public T GetStaticObject<T>()
		{
			object obj;
			if (!staticObjects.TryGetValue(typeof(T), out obj)) staticObjects[typeof(T)] = obj = Activator.CreateInstance<T>();
			return (T)obj;
		}
		public void SetMessageNotifierName(string name) { notifier = Type.GetType(name, true); }
		public void SetUnhandledException()
		{
			AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
			{
				notifier.GetMethod("Notify").Invoke(Activator.CreateInstance(notifier), new object[] { ((Exception)e.ExceptionObject).Message });
				Environment.Exit(1);
			};
		}
		public static object GetIndexerValue(object obj, object key) { return ((IDictionary)obj)[key]; }
	}

	public static class PConverter
	{
		public static T CastTo<T>(object value) { return (T)Convert(value, typeof(T)); }
		public static T ConvertTo<T>(object value) { return CastTo<T>(value); }
		public static object CreateValue(object value) { return value; }
		public static bool Compare(object left, object right, CompareTypes type) { return Equals(left, right); }

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible) return System.Convert.ChangeType(value, type);
			MethodInfo op = value.GetType().GetMethods().FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type);
			return op != null ? op.Invoke(null, new[] { value }) : Activator.CreateInstance(type, value as object[] ?? new[] { value });
		}
	}
}

namespace Produire.TypeModel
{
	public class PluginManager
	{
		public static readonly List<Assembly> Loaded = new List<Assembly>();
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list) { return list; }
		public static void LoadBaseLibrary() { Loaded.Add(typeof(PluginManager).Assembly); }
		public void LoadAsStandard(Assembly assembly, string fileName) { Loaded.Add(assembly); }
	}
}

namespace Produire.CoreLibrary
{
	public class ファイル操作
	{
		public object 読み込む(string path, object encoding) { return File.ReadAllText(path, encoding as Encoding ?? Encoding.UTF8); }
	}

	public class 基本フォルダ
	{
		public object 今の位置 { get { return Environment.CurrentDirectory + Path.DirectorySeparatorChar; } }
	}

	public class コンソール
	{
		public void 表示(object value) { Console.WriteLine(value); }
	}

	public class 基本
	{
		public void 終了() { Environment.Exit(0); }
	}
}
