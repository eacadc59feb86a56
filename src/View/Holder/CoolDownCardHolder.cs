using System;
using NorsaRia.Scripts;
using UnityEngine;
using View.Wallet;

namespace View.Holder
{
	/// <summary>
	/// Shows a redeemed card's worth and a countdown to an end time stored in PlayerPrefs under the
	/// card's card_timestamp. The label is refreshed once per second of frame time, and
	/// doWhenCountFinish runs once when no time remains.
	/// </summary>
	public class CoolDownCardHolder : BaseCardHolder
	{
		public UILabel _labelCountDown;

		public System.Action doWhenCountFinish;

		private long endTimeStamp;
		private float m_deltaTime;
		private long cooldownRemainTime;
        bool CountFinish = false;

		private void Start()
		{
			worthLabel.text = _RedeemedCard.worth;
			currencyLabel.text =currencyDesc;

			// If the key is missing or its value is not a whole number, an error is reported and
			// endTimeStamp stays 0, so the remaining time is negative and the callback fires on
			// the first Update.
			if (PlayerPrefs.HasKey(_RedeemedCard.card_timestamp.ToString()))
			{
				var storedEndTime = PlayerPrefs.GetString(_RedeemedCard.card_timestamp.ToString());
				try
				{
					endTimeStamp = long.Parse(storedEndTime);
				}
				catch (Exception e)
				{
                    GiftCore.General.AppUnityBridge.Instance.reportError(e.StackTrace + " : " + storedEndTime);
				}
			}
			else
			{
                GiftCore.General.AppUnityBridge.Instance.reportError("No redeemed card's time stamp");
			}  
			// Sets cooldownRemainTime, which decides Update's branch from the first frame.
			setCoolDownLabel();
		}

		void setCoolDownLabel()
		{
			cooldownRemainTime = endTimeStamp - TimeUtils.GetTimeStamp();
			_labelCountDown.text = TimeUtils.GetTimeFormat(cooldownRemainTime / 1000f);
		}

		private void Update()
		{
			// Leftover frame time is carried over, so the one-second ticks do not drift.
			if (cooldownRemainTime > 0)
			{
				m_deltaTime += Time.deltaTime;
				if (m_deltaTime >= 1)
				{
					setCoolDownLabel();
					m_deltaTime -= 1;
				}
			}
			else
			{
                if (!CountFinish)
                {
                    CountFinish = true;
                    if (doWhenCountFinish != null)
                    {
                        doWhenCountFinish();
                    }
                }
			}
		}
	}
}
