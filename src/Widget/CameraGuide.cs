/*
 * Keeps the highlight panel one depth above the guide panel and logs clicks on the two buttons.
 */
using NorsaRia.Scripts;
using UIFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Widget
{
    public class CameraGuide : MonoBehaviour
    {
        public UIPanel highLightPanel;
        public UIPanel guidePanel;

        // Use this for initialization
        void Start()
        {
            // For example, a guide depth of 5 gives the highlight a depth of 6.
            highLightPanel.depth = guidePanel.depth + 1;
        }

        public void otherButtonClick()
        {
            Debug.Log("otherButtonClick");
        }

        public void guideButtonClick()
        {
            Debug.Log("guideButtonClick");
        }
    }
}
