using UnityEngine;

namespace Widget
{
    /// <summary>
    /// One star of a star bar; a hidden star is inactive.
    /// </summary>
    public class Star : MonoBehaviour
    {
        public void show()
        {
            gameObject.SetActive(true);
        }

        public void hide()
        {
            gameObject.SetActive(false);
        }
    }
}
