/*
 * Stores game data as plain text files, one file per name, under the app's external files
 * directory, and creates settings, unlocked and missions subfolders there. Initialize must run
 * before any save or read, because it sets the base path that every other method joins names onto.
 */
using System;
using System.IO;
using Android.Content;
using Android.App;
using Android.OS;
using Microsoft.Xna.Framework;

namespace Faller_4{
	internal static class Database{
		private static string folder;
		private static string appAbsolutePath;
		public static void Initialize(){
			appAbsolutePath = (Game.Activity as Context).ApplicationContext.GetExternalFilesDir(string.Empty).AbsolutePath;

			// Names are appended to this prefix unchanged, so a name such as "missions/x" resolves
			// into that subfolder.
			folder = appAbsolutePath + "/";
			if (!Directory.Exists(appAbsolutePath))Directory.CreateDirectory(appAbsolutePath);
			
			string[] folders = { "settings", "unlocked", "missions" };
			
			for(int i = 0; i < folders.Length; i++){
				string FULLFolderName = folder + folders[i];
				if (!Directory.Exists(FULLFolderName))Directory.CreateDirectory(FULLFolderName);
			}
		}
		public static void SaveData(string name, string data){
			// Each save is written before SaveData returns, so saves to one name keep their order
			// and a GetData right after sees the new contents.
			File.WriteAllText(folder + name, data);
		}
		public static string GetData(string name){
			string file = folder + name;
			if (File.Exists(file)) return File.ReadAllText(file);
			// A missing file yields this marker string rather than null or an exception;
			// DoesDataExist is how callers tell the two cases apart.
			return "DATABASE_ERROR: " + name;
		}
		public static bool DoesDataExist(string name){ return File.Exists(folder + name); }
		
		/// <summary>
		/// Keeps any folder ending in "settings" and any top-level file ending in "version",
		/// matched by EndsWith. Other folders are emptied through DeleteDirectory and other files
		/// are deleted, then the counters in Stuff are zeroed.
		/// </summary>
		public static void ResetData(){
			string[] folders = Directory.GetDirectories(appAbsolutePath);
			for(int i = 0; i < folders.Length; i++){
				if (!folders[i].EndsWith("settings")) DeleteDirectory(folders[i]);
			}
			string[] files = Directory.GetFiles(appAbsolutePath);
			for(int i = 0; i < files.Length; i++){
				if (!files[i].EndsWith("version")) File.Delete(files[i]);
			}
			
			Stuff.Energy = 0;
			Stuff.PlanetsDestroyed = 0;
			Stuff.TimesPlayed = 0;
			Stuff.HumansKilled = 0;
		}

		/// <summary>
		/// Recursively deletes the files in a folder and in its subfolders, while the folders
		/// themselves are left in place.
		/// </summary>
		private static void DeleteDirectory(string folder){
			string[] files = Directory.GetFiles(folder);
			for(int i = 0; i < files.Length; i++) File.Delete(files[i]);
			
			string[] dir = Directory.GetDirectories(folder);
			for(int i = 0; i < dir.Length; i++) DeleteDirectory(dir[i]);
		}
	}
}
