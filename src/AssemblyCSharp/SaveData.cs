/*
 * Serializable record of one save slot. The save menu treats a SaveDate of DateTime.MinValue as an
 * empty slot.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AssemblyCSharp
{
	[Serializable]
	public class SaveData {
		public int SaveNo;
		public DateTime SaveDate;
		public Global GlobalData;
		public float CameraPositionX;
		public float CameraPositionY;
		public float CameraPositionZ;
		public float BaseCameraY;
		public Mas CursorPosition;
		public StageData StageDataContent;
	}
}
