/*
 * Holds a single public Name string and has no behaviour.
 */
using LogicEngine;
using UnityEngine;



namespace LogicEngine
{
    public class MapUpdateStatus{
        public string Name;
    }
}
