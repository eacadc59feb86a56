/*
 * Shared star-bar fields. The counts and level are hidden from the inspector and set in code, and
 * Stars stays empty until a grid fills it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Widget
{
    public class StarsBar : MonoBehaviour
    {
        [HideInInspector]
        public int MaxCount;

        [HideInInspector]
        public int CurCount;

        [HideInInspector]
        public int GameLevel;

        protected List<Star> Stars=new List<Star>(); 


    }
}
