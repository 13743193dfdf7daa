/*
 * Keeps Global.setting3 in setting3.dat through BinaryFormatter, using a relative path resolved
 * against the current directory.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace AssemblyCSharp
{
	/// <summary>
	/// Global.setting3 をセーブフォルダの隣のファイルに保存・読み込みする。
	/// </summary>
	public class Setting3Save
	{
		protected static string FilePath { get { return "setting3.dat"; } }

		/// <summary>
		/// ファイルがない、または読めないときは今の設定のまま。
		/// </summary>
		public static void Load()
		{
			if (!File.Exists(FilePath)) {
				return;
			}
			try {
				using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read)) {
					BinaryFormatter bf = new BinaryFormatter();
					bf.Binder = new SaveBinder();
					// Reading goes through SaveBinder, so a file naming any other type throws; the
					// error is caught and logged, and the current settings stay as they are.
					Global.setting3 = (Setting3)bf.Deserialize(fs);
				}
			} catch (Exception e) {
				UnityEngine.Debug.Log(e.Message + "(" + FilePath + ")");
			}
		}

		public static void Save()
		{
			// FileMode.Create truncates any existing file before writing.
			using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write)) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, Global.setting3);
			}
		}
	}
}
