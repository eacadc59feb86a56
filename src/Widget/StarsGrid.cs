/*
 * Prefab component listing its Star objects, which star bars take over after instantiating it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Widget
{
    public class StarsGrid : MonoBehaviour
    {
        public List<Star> Stars;
    }
}
