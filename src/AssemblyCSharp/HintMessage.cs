/*
 * Shows a hint text in the shared "hintMessage" label along the bottom of the screen with a sound.
 * The caller counts the hint's life frame by frame and hides it with Destory.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class HintMessage
	{
		
		//ライフタイム
		private float m_lifeTime;
		//メッセージ
		private string m_sMessage;

		//動かすフレーム数カウント
		private int cnt;

		//メッセージをセットし、任意時間メッセージを表示し続ける
		public HintMessage(string sMessage, float lifeTime)
		{
			//ライフタイム
            m_lifeTime = lifeTime;
			//メッセージ
            m_sMessage = sMessage;
			
			NGUI2D.DrawUILabel("hintMessage", new Rect(10, Screen.height-40, Screen.width - 20, 35), m_sMessage, false);
            GameStartScript.GD.AudioSound.PlayAsSE("デン", true);
		}

		public float LifeTime
		{
			get
			{
				return m_lifeTime;
			}
		}

		//移動。戻り値 消すならtrue
		public bool Move()
		{
			// Lifetime is counted in Move calls; with lifeTime 90 the 90th call returns true.
			this.cnt++;
            return this.cnt >= LifeTime;
		}

		public void Destory()
		{
			UIWidget objectUIWidget = NGUI2D.GetObjectUIWidget("hintMessage");
			if (objectUIWidget != null)
			{
				objectUIWidget.gameObject.SetActive(false);
			}
		}
	}
}
