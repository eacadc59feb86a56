/*
 * Empty MonoBehaviour with an explicit parameterless constructor and no behavior of its own.
 */
using UnityEngine;

namespace Widget
{
    public class Player : MonoBehaviour
    {
        public Player()
        {
        }
    }
}
