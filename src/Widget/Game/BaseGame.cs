/*
 * Base for a map game entry. Subclasses supply Play, Active and End, and this class holds the
 * GameInfo passed to SetGameInfo. A click plays a sound and sends a notification that carries this
 * entry. RefreshUi reads star counts from GameInfo, so SetGameInfo must run first. Its first call
 * builds a RotateStars widget 165 units above this entry, and later calls only re-show the
 * collected stars.
 */
using DG.Tweening;
using Module;
using UnityEngine;
using View.Data;

namespace Widget.Game
{
    
    [System.Serializable]
    public abstract class BaseGame : MonoBehaviour
    {
        public abstract void Play();

        public abstract void Active();

        public abstract void End();

        public int GameLevel;

        protected GameInfo GameInfo;
        private RotateStars _rotateStars;


        public void SetGameInfo(GameInfo gameInfoParam)
        {
            GameInfo = gameInfoParam;
        }

        public GameInfo GetCurGameInfo()
        {
            return GameInfo;
        }

        private void Start()
        {
            InitInStart();
            // Assigning replaces any earlier click handler on this object instead of adding to it.
            UIEventListener.Get(this.gameObject).onClick = delegate (GameObject go)
            {
                UIFrameWork.AudioController.Instance.SoundPlay("game_btn");
                Singleton<NotificationController>.Instance.SendNotification(28027u,this);
            }; 
        }

        protected virtual void InitInStart()
        {
            
        }

        public void RefreshUi(Transform parentTransform)
        {
            if (null == _rotateStars)
            {
                var rotate =
                    Instantiate(Resources.Load<GameObject>("Prefabs/Widget/RotateStars"), parentTransform);
                rotate.transform.localPosition = this.transform.localPosition + new Vector3(0, 165);
                _rotateStars = rotate.GetComponent<RotateStars>();
                // Both counts are set in the same frame as Instantiate, so they are in place
                // before the widget's own Start picks its grid from MaxCount.
                _rotateStars.MaxCount = GameInfo.star_count;
                _rotateStars.CurCount = GameInfo.collected_star;
            }
            else
            {
                // Shows stars up to the new count and hides none, so stars already shown above
                // that count stay visible.
                _rotateStars.initFixedStars( GameInfo.collected_star);
            }
        }

        public RotateStars GetRotateStars()
        {
            return _rotateStars;
        }
    }

}
