using System.Collections.Generic;
using BSKUtil;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// The teams of the team table, by their order and with their logos, and the team the player
    /// chose, kept in PlayerPrefs.
    /// </summary>
    public class TeamManager : Singleton<TeamManager>
    {
        private const string TEAM_KEY = "ChosenTeamName";

        public Dictionary<int, string> TeamNameDic = new Dictionary<int, string>();
        public Dictionary<string, Sprite> TeamImgDic = new Dictionary<string, Sprite>();

        public TeamManager()
        {
            foreach (TTeanmModel team in CSVModelManager.Instance.GetTTeamModels())
            {
                TeamNameDic.Add(TeamNameDic.Count, team.Name);
                TeamImgDic.Add(team.Name, ResourceUtils.GetSprite("Team/" + team.Name));
            }
        }

        public string CurrentTeamName
        {
            get { return PlayerPrefs.GetString(TEAM_KEY, ""); }
            set { PlayerPrefs.SetString(TEAM_KEY, value); PlayerPrefs.Save(); }
        }

        public Sprite CurrentTeamSprite
        {
            get
            {
                Sprite sprite;
                return TeamImgDic.TryGetValue(CurrentTeamName, out sprite) ? sprite : null;
            }
        }
    }
}
