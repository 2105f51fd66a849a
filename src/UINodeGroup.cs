/*
 * Declares an empty serializable internal class with no members.
 */
using System;
using UnityEngine;


    [Serializable]
    internal class UINodeGroup
    {
    }
