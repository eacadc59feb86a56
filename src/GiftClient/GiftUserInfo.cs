namespace GiftClient
{
    /// <summary>The logged-in user as the game server gives it; ut "m" is a money user, "g" a good user.</summary>
    public class GiftUserInfo
    {
        public string user_id;
        public string ut;
        public int coins;
        public string country_code;
    }
}
