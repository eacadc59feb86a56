/// <summary>
/// Holds the string names of tracked events as compile-time constants for the game's event logging.
/// They cover game start and flow, mode choice and first-time play, per-mode scores and results,
/// ads and video playback, skin and no-ads purchases, and lifetime and daily play counts. Network
/// state and exit and pause events are named here too. Because these are const, their values are
/// copied into calling code when it is built, so changing a value needs that code rebuilt.
/// </summary>
public class EventConst {
	public const string OPEN_GAME = "open_game";
	public const string FIRST_CLICK = "first_click";
	public const string ENTER_GAME = "enter_game";
	public const string CHOOSEN_TEAM = "choose_team";
	public const string TIME_OUT = "time_out";
	public const string INTERSTITIAL_AD_SHOW = "interstitial_ad_show";
	public const string INTERSTITIAL_AD_ACTION="interstitial_ad_action";

	public const string WATCH_VIDEO = "watch_video";

	public const string SHOW_SKIN_PAGE = "show_skins_page";
	public const string BUY_ALL_SKINS = "buy_all_skins";
	public const string BUY_NO_ADS = "buy_no_ads";


	public const string PLAY_VIDEO_TOTAL = "play_video_total";
	public const string PLAY_VIDEO_MAPS = "play_video_maps";
	public const string PLAY_VIDEO_PLATFORM = "play_video_platform";
	public const string PLAY_VIDEO_PLATFORM_RESULT = "play_video_platform_result";

	public const string CLASSIC_SCORE = "classic_score";
	public const string PVP_SCORE = "pvp_score";
	public const string CHALLENGE_SCORE = "challenge_score";
	public const string ADVENTURE_SCORE = "adventure_score";
	public const string SCORE_SHOW = "show_score_page";

	public const string FIRST_SOLO = "solo_first_time";
	public const string FIRST_SOLO_RESULT = "first_result_solo";

	public const string FIRST_PVP = "pvp_first_time";
	public const string FIRST_PVP_RESULT = "first_result_pvp";

	public const string FIRST_CHOOSE = "choose_mode_first_time";
	public const string FIRST_CHOOSE_AFTER_UNLOCK = "mode_after_unlock";

	public const string PLAY_GAME = "play_game_mode";
	public const string PLAY_GAME_IOS = "play_game";
	public const string RESULT_PVP = "pvp_result";
	public const string RESULT_CHALLENGE = "solo_challenge_result";
	public const string RESULT_ADVENTURE = "adventure_result";

	public const string GUIDE_COMPLETE = "show_guide";

	public const string Event_AD_FILL_RATE = "ad_fill_rate";

	public const string AD_PLATFORM = "ad_platform";

	public const string SHOW_AD = "show_ad";

	public const string LIFETIME_TOTAL_COUNT = "lifetime_play_games";
	public const string LIFETIME_SOLO_COUNT = "lifetime_play_solo";
	public const string LIFETIME_PVP_COUNT = "lifetime_play_pvp";
	public const string LIFETIME_CHALLENGE_COUNT = "lifetime_play_challenge";
	public const string LIFETIME_ADVENTURE_COUNT = "lifetime_play_challenge";
	public const string DAILY_TOTAL_COUNT = "daily_play_games";
	public const string DAILY_SOLO_COUNT = "daily_play_solo";
	public const string DAILY_PVP_COUNT = "daily_play_pvp";
	public const string DAILY_CHALLENGE_COUNT = "daily_play_challenge";
	public const string DAILY_ADVENTURE_COUNT = "daily_play_challenge";
	public const string NETWORK_STATE = "network_state";
	public const string RESULT_NETWORK_STATE="internet_when_result";

	public const string FETCH_VIDEO_ADS = "fetch_video_ads";
	public const string AD_LOAD_TIME = "ad_load_time";
	public const string AD_LOAD = "ad_load";

	public const string UNLOCK_PVP = "unlock_pvp";

	public const string EXIT_GAME = "exit_game";
	public const string PAUSE_GAME = " pause_game";
	public const string PLAY_CHALLENGE = " play_challenge";
	public const string PLAY_ADVENTURE = " play_challenge";
	public const string AD_TRACE = "ad_trace";

	public const string EVERY_PLAY_PER_VEDIO = "every_play_per_vedio";
	public const string INTERSTITIAL_AD_TRACE="interstitial_ad_trace";

}
