/*
 * POST play_game operation whose route ends with the current user's id, read at construction; the
 * input sends level as text, game id and score.
 */
using GiftClient;

namespace NorsaRia.Scripts.Bridge.APIOperation
{
    public class PlayGameOperation : GiftAPIOperation
    {
        public PlayGameOperation()
        {
            method = "POST";
            route = "/game_center/play_game/" + Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id;
        }
    }

    public class PlayGameInput : GiftAPIInput
    {
        //form body
        public string game_level;
        public string game_id;
        public int score;
    }
}
