/*
 * Counts down to an end time, refreshing the time label and turning the pointer sprite a quarter
 * turn once per second of frame time. When no time remains, it clears the label and invokes
 * doWhenCountFinish once per SetCooldownTime call. Every frame it also moves the light sprite 10
 * units up or down, snapping it to the far end and turning it half a turn when it passes ±138.
 * Until SetCooldownTime is called the remaining time is zero, so the first Update already counts
 * as finished.
 */
using DG.Tweening;
using UnityEngine;

namespace NorsaRia.Scripts.View.HomeBox
{
	public class CooldownHolder : MonoBehaviour
	{
		public UILabel Desc;
		public UISprite Point;
		public UISprite Light;

		/// <summary>
		/// Invoked once per countdown, on the first Update after the remaining time is zero or
		/// less.
		/// </summary>
		public System.Action doWhenCountFinish;
		bool CountFinish = false;
		
		//真正需要倒计时的时间文字
		protected long endTimeStamp;
		private float m_deltaTime;
		protected long cooldownRemainTime;

		public long CooldownRemainTime
		{
			get { return cooldownRemainTime; }
		}

		/// <summary>
		/// time is added to GetTimeStamp, so it must be in the same unit; resetting CountFinish
		/// lets the callback fire again, and computing the remaining time at once keeps Update on
		/// the counting branch.
		/// </summary>
		public void SetCooldownTime( long time)
		{
			endTimeStamp = TimeUtils.GetTimeStamp() + time;
			CountFinish = false;
			ChangeDescText();
		}
		
		private int _curLightRotate = 0;
		private int _curPointRotate = 0;
		public GameObject TopRec;
		bool LightMoveUp = false;

		private void DoLightAnim()
		{
			// The light travels down until y reaches -138, then jumps to -228 and travels up until
			// y reaches 138, then jumps to 228; LightMoveUp keeps each jump from repeating while
			// the light is still past the limit.
			if ( Light.transform.localPosition.y <= -138 && LightMoveUp == false )
			{
				Light.transform.DOLocalMoveY( -228, 0, true );
				// The counter grows by 180 each time, so the z angle alternates 180, 0, 180.
				Light.transform.DOLocalRotate( new Vector3( 0, 0, ( (_curLightRotate += 180 ) % 360 ) ), 0 );
				LightMoveUp = true;
			}
			else if (Light.transform.localPosition.y >= 138 && LightMoveUp )
			{
				Light.transform.DOLocalMoveY(228, 0, true );
				Light.transform.DOLocalRotate( new Vector3( 0, 0, ( (_curLightRotate += 180 ) % 360 ) ), 0 );
				LightMoveUp = false;
			}
			// Moves a fixed 10 units per frame, so the speed follows the frame rate; z is set to
			// 0.
			Light.transform.localPosition = new Vector3( 0, LightMoveUp ? Light.transform.localPosition.y + 10 : Light.transform.localPosition.y - 10 );
		}
		
		void ChangeDescText()
		{
			cooldownRemainTime = endTimeStamp - TimeUtils.GetTimeStamp();
		
			// The remaining time is divided by 1000 before formatting; at zero or below the label
			// is blank.
			Desc.text = cooldownRemainTime > 0? TimeUtils.GetTimeFormat(cooldownRemainTime / 1000f) : string.Empty;
		}

		private void Update()
		{
			// Frame times add up until a full second has passed; subtracting 1 instead of
			// resetting keeps the leftover fraction, so ticks do not drift.
			if (cooldownRemainTime > 0)
			{
				m_deltaTime += Time.deltaTime;
				if (m_deltaTime >= 1)
				{
					ChangeDescText();
					ChangePointState();
					m_deltaTime -= 1;
				}
			}
			else
			{
				if (!CountFinish)
				{
					CountFinish = true;
					ChangeDescText();
					if (doWhenCountFinish != null)
					{
						doWhenCountFinish();
					}
				}
			}
			
			DoLightAnim();
		}

		private void ChangePointState()
		{
			// The counter drops by 90 per tick and C# modulo keeps the sign, so the angles run
			// -90, -180, -270, 0 and then repeat.
			Point.transform.DORotate(new Vector3(0, 0, ( (_curPointRotate -= 90 ) % 360 ) ), 0.9f ).SetEase(Ease.OutBack);
		}

		private void OnDisable()
		{
			// Pauses only tweens whose target is this holder's own transform.
			transform.DOPause();
		}
		
		/// <summary>
		/// Kills the bob before hiding, as ShowTopRec builds a new looping sequence each time it is
		/// called.
		/// </summary>
		public void HideTopRec()
		{
			DOTween.Kill(TopRec.transform);
			TopRec.SetActive( false );
		}

		/// <summary>
		/// Each call adds another endless 155 to 165 bob on TopRec.
		/// </summary>
		public void ShowTopRec()
		{
			TopRec.SetActive( true );
			Sequence seq = DOTween.Sequence();
			seq.Append( TopRec.transform.DOLocalMoveY(155, 1) )
				.Append(TopRec.transform.DOLocalMoveY(165, 1)).SetLoops(-1);
		}
	}
}
