/*
 * Unity component carrying a circle Radius (default 10) and a gizmo flag that is static, so every
 * instance shares it.
 */
using UnityEngine;

namespace VALSAFEN.Map
{
    public class CircleObject : MonoBehaviour
    {
        public static bool AllwaysShowGizmos = false;
        bool _allwaysShowGizmos
        {
            get
            {
                return AllwaysShowGizmos;
            }
            set
            {
                AllwaysShowGizmos = value;
            }
        }
        public float Radius = 10;
    }
}
