/*
 * Holds a sprite renderer and the CoordData passed in through SetData.
 */
using LogicEngine;
using UnityEngine;

public class HexVisualObject : MonoBehaviour
{
    public SpriteRenderer Sprite;

    CoordData _data;

    public void SetData(CoordData data)
    {
        _data = data;

        Init();
    }

    void Init()
    {
    }
}
