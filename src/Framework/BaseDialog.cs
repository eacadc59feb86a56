using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The base of a dialog window; the dialog opens and closes itself through WindowUtil.
    /// </summary>
    public class BaseDialog : MonoBehaviour
    {
    }
}
