/*
 * Exposes account data and remote configuration as JSON strings, and relays login outcomes and
 * account actions by passing a method name and arguments to _platformHelper.CallNative. The
 * underscore-prefixed methods take no result; each one posts a GiftAppLaunchControl notification
 * with an empty argument array. Reads come from the GiftUserInfoCache and GiftConfigCache
 * singletons, so the values reflect whatever those caches hold at the moment of the call.
 */
using SylaLio.GiftAds;
using GiftCore;
using GiftCore.GiftConfig;
using GiftClient;
using LitJson;
using GiftCore.General;
using GiftCore.Account;

public class GiftAccountBridge : BaseBridge<GiftAccountBridge>
{
	protected override string getBridgeName()
	{
		return "com.examplestudio.bridge.GiftAccountBridge";
	}

	//由Unity主动获取信息
	public string UserInfo()
	{
		// Serializes the cached current user; a null result is swapped for an empty string, so the
		// caller always receives a non-null string.
		string json = JsonMapper.ToJson(Singleton<GiftUserInfoCache>.Instance.CurrentUser);
		return (json == null) ? string.Empty : json;
	}

	public string RemoteConfig()
	{
		string config = ConfigInfoSentToNative();
		return (config == null) ? string.Empty : config;
	}

	public static string ConfigInfoSentToNative()
	{
		// Builds one JSON object in which ow_config is stored as a JSON string value. The
		// switchers, UI params, misc and IAP configs are serialized and then parsed back, so they
		// nest as objects. native_ads_config is assigned directly.
		GiftRemoteConfig remoteConfig = Singleton<GiftConfigCache>.Instance.RemoteConfig;
		JsonData jsonData = new JsonData ();
		jsonData ["native_ads_config"] = remoteConfig.native_ads_config;
		jsonData ["ow_config"] = JsonMapper.ToJson (remoteConfig.ow_config);

		GiftSwitcherConfig switchers_config = remoteConfig.switchers_config;
		string switchersJson = JsonMapper.ToJson (switchers_config);
		jsonData ["switchers_config"] = JsonMapper.ToObject (switchersJson);

		GiftUIParamsConfig ui_params_config = remoteConfig.ui_params_config;
		string uiParamsJson = JsonMapper.ToJson (ui_params_config);
		jsonData ["ui_params_config"] = JsonMapper.ToObject (uiParamsJson);

		GiftMiscConfig misc_config = remoteConfig.misc_config;
		string miscJson = JsonMapper.ToJson (misc_config);
		jsonData ["misc_config"] = JsonMapper.ToObject (miscJson);

		GiftIAPConfig iap_config = remoteConfig.iap_config;
		string iapJson = JsonMapper.ToJson (iap_config);
		jsonData ["iap_config"] = JsonMapper.ToObject (iapJson);

        return jsonData.ToJson();
	}

	public void OnGameStart(Callback callback)
	{
		// Unlike the other outgoing calls, this one passes a null argument list and supplies a
		// callback.
		_platformHelper.CallNative("OnCreate", null, callback);
	}

	public void LoginSucceed(string user, string config)
	{
		_platformHelper.CallNative("LoginSucceed", new object[]
		{
			user,
			config
		});
	}

	public void ReloginSucceed(string user, string config)
	{
		_platformHelper.CallNative("ReloginSucceed", new object[]
		{
			user,
			config
		});
	}

	/// <summary>
	/// code goes into the argument array as a boxed int, not as a string.
	/// </summary>
	public void LoginFail(int code, string message)
	{
		_platformHelper.CallNative("LoginFail", new object[]
		{
			code,
			message
		});
	}

	public void _OnTryLoginAgain(string param)
	{
		Singleton<NotificationController>.Instance.SendNotification(GiftAppLaunchControl.TRY_LOGIN_AGAIN, new object[0]);
	}

	public void _OnLoadingAdsShowingCompleted()
	{
		Singleton<NotificationController>.Instance.SendNotification(GiftAppLaunchControl.LOADING_ADS_COMPLETED, new object[0]);
	}

	public void _OnFinishStartSpin()
	{
		Singleton<NotificationController>.Instance.SendNotification(GiftAppLaunchControl.FINISH_STARTER_SPIN, new object[0]);
	}

	public void DeleteUser()
	{
		_platformHelper.CallNative("DeleteUser");
	}
}
