/*
 * Records launch and onboarding milestones by calling an injected EventLogger with an event id, a
 * key and a value. Most Log methods report only once per install: they check a PlayerPrefs flag
 * named after the method, skip the event if the flag exists, and set it after logging. When
 * EventLogger is null they return before touching the flag, so the milestone can still be reported
 * later. DidStartLaunch stamps the UTC start time that the login timing methods subtract from.
 */
using Facebook.Unity;
using GiftCore.Account;
using System;
using UnityEngine;

namespace GiftCore.Launch
{
	public class Gift3LaunchEventHelper : Singleton<Gift3LaunchEventHelper>
	{
		public LogLaunchEvent EventLogger;

		private DateTime startLaunchTime;

		public void LogEnterRootPage()
		{
			if (this.EventLogger == null)
			{
				return;
			}
			// The flag is written only after the event is logged, and Save persists it at once so
			// a restart does not repeat the event.
			if (!PlayerPrefs.HasKey("LogEnterRootPage"))
			{
				LogTutorialStep("Did Enter Root Page");
				PlayerPrefs.SetInt("LogEnterRootPage", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogBeginLaunch()
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogBeginLaunch"))
			{
				LogTutorialStep("Begin Launch");
				PlayerPrefs.SetInt("LogBeginLaunch", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogLaunch(string to)
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogLaunch"))
			{
				// LogLaunch and LogFinishStarterSpin each emit two events: first the specific one
				// carrying the caller's value, then a tutorial_step entry.
				this.EventLogger("finish_launch", "resultinfo", to);
				LogTutorialStep("Did Finish Launch");
				PlayerPrefs.SetInt("LogLaunch", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogEnterStarterSpin()
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogEnterStarterSpin"))
			{
				LogTutorialStep("Enter Spin");
				PlayerPrefs.SetInt("LogEnterStarterSpin", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogFinishStarterSpin(string to)
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogFinishStarterSpin"))
			{
				this.EventLogger("finish_starter_spin", "resultinfo", to);
				LogTutorialStep("Finish Spin");
				PlayerPrefs.SetInt("LogFinishStarterSpin", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogAfterRelogin(string to)
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogAfterRelogin"))
			{
				this.EventLogger("after_relogin", "resultinfo", to);
				PlayerPrefs.SetInt("LogAfterRelogin", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogAppsflyerCategory(string category)
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogAppsflyerCategory"))
			{
				this.EventLogger("appsflyer", "category", category);
				PlayerPrefs.SetInt("LogAppsflyerCategory", 1);
				PlayerPrefs.Save();
			}
		}

		public void LogUserModeChange(string oldUserMode, string newUserMode)
		{
			if (this.EventLogger == null)
			{
				return;
			}
			if (!PlayerPrefs.HasKey("LogUserModeChange"))
			{
				// Only the first mode change per install is reported, formatted as "old->new".
				this.EventLogger("user_mode_change", "userinfo", oldUserMode + "->" + newUserMode);
				PlayerPrefs.SetInt("LogUserModeChange", 1);
				PlayerPrefs.Save();
			}
		}

		private void LogTutorialStep(string step)
		{
			this.EventLogger("tutorial_step", "resultinfo", step);
		}

		public void DidStartLaunch()
		{
			this.startLaunchTime = DateTime.UtcNow;
		}

		public void CheckFBAnalytics()
		{
			// If the SDK is already initialized, the app is activated at once; otherwise
			// ActivateApp is passed as the init-complete callback.
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
			}
			else
			{
				FB.Init(FB.ActivateApp, null, null);
			}
		}

		public void LogLoginDidSuccess()
		{
			if (this.EventLogger == null)
			{
				return;
			}
			// DidStartLaunch must run first; otherwise the span is measured from DateTime's
			// default value. 2.5 seconds becomes "00:00:02.5000000". No PlayerPrefs flag gates
			// this method, so it fires on every call.
			TimeSpan elapsed = DateTime.UtcNow - this.startLaunchTime;
			this.EventLogger("did_login_success", "time_since_launch", Convert.ToString(elapsed));
		}

		public void LogReloginDidSuccess()
		{
			if (this.EventLogger == null)
			{
				return;
			}
			TimeSpan elapsed = DateTime.UtcNow - this.startLaunchTime;
			this.EventLogger("did_relogin_success", "time_since_launch", Convert.ToString(elapsed));
		}
	}
}
