/*
 * Game id, level and score, which Gift3Network copies into the play_game input.
 */
using GiftCore;

namespace Bridge.Data
{
    public class PlayGameRequest : BaseRequest
    {
        public string game_id;
        public int game_level;
        public int score;
    }
}
