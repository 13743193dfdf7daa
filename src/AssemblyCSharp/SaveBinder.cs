/*
 * Limits which types BinaryFormatter may create when reading save and settings files. BindToType
 * resolves each requested name and throws SerializationException unless IsSaveType accepts it.
 * IsSaveType recurses through array element types and generic arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace AssemblyCSharp
{
	/// <summary>
	/// セーブと設定のファイルから作る型を、ゲームとエンジンの型、その List・Dictionary、基本型に限る。
	/// ほかの型が書かれたファイルは読まない。
	/// </summary>
	public class SaveBinder : SerializationBinder
	{
		/// <summary>
		/// The default int comparer's generic definition is listed so that a Dictionary's stored
		/// comparer type can also be bound.
		/// </summary>
		static readonly Type[] s_vtCollections = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition() };

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsSaveType(type)) {
				throw new SerializationException(typeName + " はセーブデータの型ではありません");
			}
			return type;
		}

		static bool IsSaveType(Type type)
		{
			if (type.IsArray) {
				return IsSaveType(type.GetElementType());
			}
			if (type.IsGenericType) {
				return s_vtCollections.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsSaveType);
			}
			// Non-generic types pass only when they come from the game's or the engine's assembly,
			// or are primitive, string or DateTime.
			return type.Assembly == typeof(SaveData).Assembly || type.Assembly == typeof(UnityEngine.KeyCode).Assembly
				|| type.IsPrimitive || type == typeof(string) || type == typeof(DateTime);
		}
	}
}
