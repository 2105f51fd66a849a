/*
 * A serializable record of a placed circle's 2D position and radius, with the radius copied from a
 * CircleObject.
 */
using System;
using UnityEngine;

[Serializable]
public class MapCircleObject
{
    [SerializeField]
    public Vector2 Pos;
    [SerializeField]
    public float Radius;

    public MapCircleObject(Vector2 pos, VALSAFEN.Map.CircleObject circleObject)
    {
        Pos = pos;
        Radius = circleObject.Radius;
    }
}
