namespace GiftClient
{
    /// <summary>Logs in: a known user_id gets its user back, none makes a new user.</summary>
    public class LoginOperation : GiftAPIOperation
    {
        public LoginOperation()
        {
            method = "POST";
            route = "/user/login";
        }
    }

    /// <summary>The device as native describes it, the cached user, and a user type set in debug mode.</summary>
    public class LoginInput : GiftAPIInput
    {
        public string user_id;
        public string device_id;
        public string country_code;
        public string app_version;
        public string ut;
    }

    public class LoginOutput
    {
        public GiftUserInfo user;
        public GiftRemoteConfig remote_config;
    }
}
