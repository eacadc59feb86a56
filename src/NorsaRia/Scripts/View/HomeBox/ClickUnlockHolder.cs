using DG.Tweening;
using UnityEngine;

namespace NorsaRia.Scripts.View.HomeBox
{
	public class ClickUnlockHolder : MonoBehaviour
	{
		public UISprite Bg1;
		public UISprite Bg2;
		public UISprite Bg3;
		public GameObject TopRec;

		private void OnDisable()
		{
			DOTween.Kill(TopRec.transform);
		}

		void OnEnable()
		{
			doAnim();
		}
		
		/// <summary>
		/// Bobs between y 155 and 165 forever; OnDisable kills it, and enabling again starts a new
		/// sequence.
		/// </summary>
		void doAnim()
		{
			Sequence seq = DOTween.Sequence();
			seq.Append(TopRec.transform.DOLocalMoveY(155, 1))
				.Append(TopRec.transform.DOLocalMoveY(165, 1)).SetLoops(-1);
		}
	}
}
