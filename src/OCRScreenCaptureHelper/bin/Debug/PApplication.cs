/*
 * Reads Config.json from the current location, captures a screen rectangle, filters it and saves
 * it as AOM_OCR.jpg. The static constructor of メイン種類 loads six library assemblies from embedded
 * resources and answers AssemblyResolve requests from those same resources. Main initialises the
 * runtime and builds 広域種類, whose constructor calls MakeBinder to register the libraries and then
 * caches library objects in static fields. MainCode fills コンフィグ, and 画面読み取り器 then reads both the
 * cached objects and コンフィグ to capture and filter the image.
 */
using System;
using System.Reflection;
using System.Resources;
using Produire;
namespace Produire
{
	class ParticleFields{
		static ParticleFields()
		{
		}
	}
}
namespace OCRScreenCaptureHelper
{
	class メイン種類
	{
		/// <summary>
		/// Maps assembly full names to loaded assemblies; a null value marks a name that was
		/// requested but not loaded from resources.
		/// </summary>
		public static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> list = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>();
		/// <summary>
		/// Resources are looked up by assembly display name, and each object is cast to byte[] to
		/// be loaded as an assembly image.
		/// </summary>
		static ResourceManager rm = new ResourceManager("OCRScreenCaptureHelper.PApplication", typeof(メイン種類).Assembly);
		static メイン種類(){
			//static constructor
			{
				Assembly asm;
				// If a resource is missing, GetObject gives null and Assembly.Load then throws,
				// which fails the type initializer.
				asm = Assembly.Load((byte[])rm.GetObject("utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
				asm = Assembly.Load((byte[])rm.GetObject("Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
				// The handler is attached after the first two loads, so resolve requests raised
				// from here on, including any from the remaining four libraries, go through
				// Resolve.
				AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OCRScreenCaptureHelper.メイン種類.Resolve);
				asm = Assembly.Load((byte[])rm.GetObject("Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
				asm = Assembly.Load((byte[])rm.GetObject("utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
				asm = Assembly.Load((byte[])rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
				asm = Assembly.Load((byte[])rm.GetObject("Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
				list[asm.FullName] = asm;
			}
		}
		/// <summary>
		/// On the first request for a name, it stores null under that name before loading, so a
		/// nested request for the same name returns null instead of recursing. A failed load leaves
		/// the null in place, so later requests skip the retry. The loaded assembly is stored under
		/// its own FullName, so if that differs from args.Name, null is still returned.
		/// </summary>
		static Assembly Resolve(object sender,ResolveEventArgs args){
			string name = args.Name;
			if(!list.ContainsKey(name)){
				list[name] = null;
				try{
					Assembly asm = Assembly.Load((byte[])rm.GetObject(name));
					list[asm.FullName] = asm;
				}
				catch{
				}
			}
			return list[name];
		}
	/// <summary>
	/// Stays null until MakeBinder finishes, after which later calls return at once.
	/// </summary>
	internal static Produire.RdrCallSite binder;
		public static void MakeBinder(){
			if(binder != null)return;
			// The dictionary is replaced by what GetResourceAssemblies returns, and the lookups
			// below need keys with PublicKeyToken=null; a missing key makes the indexer throw
			// KeyNotFoundException.
			list = Produire.TypeModel.PluginManager.GetResourceAssemblies(list);
			// A new delegate over the same static method compares equal to the attached one, so
			// this detaches Resolve.
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
			Produire.TypeModel.PluginManager.LoadBaseLibrary();
			Produire.TypeModel.PluginManager loader = new Produire.TypeModel.PluginManager();
			loader.LoadAsStandard(list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"utopiat.Host.dll");
			loader.LoadAsStandard(list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"Produire.Core.dll");
			loader.LoadAsStandard(list["Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Produire.Data.dll");
			loader.LoadAsStandard(list["utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"utopiat.Control.dll");
			loader.LoadAsStandard(list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Produire.WinControl.dll");
			loader.LoadAsStandard(list["Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Produire.PGraphics.dll");
			binder = new Produire.RdrCallSite();
			binder.ImportSelf();
			binder.SetMessageNotifierName("Produire.ConsoleMessageNotifier, Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
			binder.SetUnhandledException();
		}
		
		/// <summary>
		/// The runtime is initialised before 広域種類 is built, because its constructor sets up the
		/// binder and fetches library objects.
		/// </summary>
		[STAThread]
		public static void Main(){
			Produire.RuntimeHelper.InitApp();
			広域種類 global = new 広域種類();
			global.MainCode();
		}
		
	}
	class 広域種類 : Produire.IProduireGlobalClass{

		Produire.ConstructScopeIL _scope;
		/// <summary>
		/// Set by MainCode and read by 画面読み取り器 through indexer lookups, so it must be assigned
		/// before any capture.
		/// </summary>
		internal static object コンフィグ;
		internal static string 画像ファイル名;
		/// <summary>
		/// These statics are filled by the 広域種類 constructor; 画面読み取り器 uses スクリーンショット and 画像効果
		/// directly.
		/// </summary>
		public static Produire.PGraphics.スクリーンショット スクリーンショット;
		public static Produire.PGraphics.ImageEffect 画像効果;
		public static Produire.Data.JSON形式 JSON形式;
		public static Produire.CoreLibrary.ファイル操作 ファイル操作;
		public static Produire.CoreLibrary.基本フォルダ 基本フォルダ;
		public static Produire.CoreLibrary.コンソール コンソール;
		public static Produire.CoreLibrary.基本 基本;
		
		public 広域種類(){
			// The binder must be set up before the static objects are requested below.
			メイン種類.MakeBinder();
			メイン種類.binder.AddGlobalObject(this);
			_scope = new Produire.GlobalScopeIL("OCRCapture"
			,メイン種類.binder
			,this);
			
			スクリーンショット = メイン種類.binder.GetStaticObject<Produire.PGraphics.スクリーンショット>();
			画像効果 = メイン種類.binder.GetStaticObject<Produire.PGraphics.ImageEffect>();
			JSON形式 = メイン種類.binder.GetStaticObject<Produire.Data.JSON形式>();
			ファイル操作 = メイン種類.binder.GetStaticObject<Produire.CoreLibrary.ファイル操作>();
			基本フォルダ = メイン種類.binder.GetStaticObject<Produire.CoreLibrary.基本フォルダ>();
			コンソール = メイン種類.binder.GetStaticObject<Produire.CoreLibrary.コンソール>();
			基本 = メイン種類.binder.GetStaticObject<Produire.CoreLibrary.基本>();
		}
		
		public void MainCode(){
			// The folder string and the file name are joined directly, with no separator added.
			string 設定ファイル = Produire.PConverter.CastTo<string>(基本フォルダ.今の位置) + "Config.json";
			string json_string = Produire.PConverter.CastTo<string>(ファイル操作.読み込む( 設定ファイル , null ));
			コンフィグ = JSON形式.読み取る( json_string );
			画像ファイル名 = Produire.PConverter.CastTo<string>(基本フォルダ.今の位置) + "AOM_OCR.jpg";
			// This runs only after コンフィグ is set, because the capture reads its settings from it.
			Produire.WinControl.プロデル画像 画面 = Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>((メイン種類.binder.GetStaticObject< 画面読み取り器>()) .画面キャプチャーする());
			画面.保存( 画像ファイル名 );
			コンソール.表示(画像ファイル名);
			基本.終了();
		}
	}
	public class 画面読み取り器 : Produire.IProduireClass{

		Produire.ConstructScopeIL _scope;
		
		public 画面読み取り器(){
			メイン種類.MakeBinder();
			_scope = new Produire.ConstructScopeIL("OCRCapture"
			,メイン種類.binder
			,this);
			
		}
		
		/// <summary>
		/// Captures the CapturePos rectangle, then applies brightness, contrast and gamma from the
		/// config in that order. Grayscale and then sharpening follow only when their flags compare
		/// equal to true. Each filter converts the image to Bitmap and converts its result back.
		/// </summary>
		public virtual Produire.WinControl.プロデル画像 画面キャプチャーする() {
			Produire.WinControl.プロデル画像 img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.スクリーンショット.取り込む((Produire.PConverter.CastTo<System.Drawing.Rectangle>(Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CapturePos"))))));
			img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.画像効果.明るく(Produire.PConverter.ConvertTo<System.Drawing.Bitmap>((img)) , (Produire.PConverter.CastTo<int>(Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CaptureImage_Brightness"))))));
			img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.画像効果.コントラスト調整(Produire.PConverter.ConvertTo<System.Drawing.Bitmap>((img)) , (Produire.PConverter.CastTo<int>(Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CaptureImage_Contrast"))))));
			// Gamma is read as a double, while brightness and contrast are read as int.
			img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.画像効果.ガンマ補正(Produire.PConverter.ConvertTo<System.Drawing.Bitmap>((img)) , (Produire.PConverter.CastTo<double>(Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CaptureImage_Gamma"))))));
			if (Produire.PConverter.Compare(Produire.PConverter.CreateValue( Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CaptureImage_Grayscale")),  Produire.PConverter.CreateValue( true),  Produire.CompareTypes.Equal)){
				img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.画像効果.グレイスケール化(Produire.PConverter.ConvertTo<System.Drawing.Bitmap>((img) ))));
			}
			if (Produire.PConverter.Compare(Produire.PConverter.CreateValue( Produire.RdrCallSite.GetIndexerValue(広域種類.コンフィグ, "CaptureImage_Vivid")),  Produire.PConverter.CreateValue( true),  Produire.CompareTypes.Equal)){
				img = Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(Produire.PConverter.CastTo<Produire.WinControl.プロデル画像>(広域種類.画像効果.鮮明化(Produire.PConverter.ConvertTo<System.Drawing.Bitmap>((img) ))));
			}
			return Produire.PConverter.ConvertTo<Produire.WinControl.プロデル画像>(img);
		}
	}
}
