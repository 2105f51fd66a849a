/*
 * A serializable two-float vector supporting scaling by a float on either side, component-wise
 * addition and value equality; Equals compares each component with float.Equals, so NaN components
 * count as equal.
 */
using System;

namespace LogicEngine {

[Serializable]
public struct stVector2 : IEquatable<stVector2>
{
	public float x;
	public float y;
    public stVector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    public static stVector2 operator *(stVector2 vector, float val)
    {
        return new stVector2((vector.x * val), (vector.y * val));
    }

    public static stVector2 operator *(float val, stVector2 vector)
    {
        return new stVector2((vector.x * val), (vector.y * val));
    }

    public static stVector2 operator +(stVector2 vector1, stVector2 vector2)
    {
        return new stVector2((vector1.x + vector2.x), (vector1.y + vector2.y));
    }

    public bool Equals(stVector2 other)
    {
        return x.Equals(other.x) && y.Equals(other.y);
    }

    public override bool Equals(object obj)
    {
        if (obj is stVector2)
        {
            var val = (stVector2)obj;
            return Equals(val);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Multiplying x's hash by 397 before the XOR makes (1, 2) and (2, 1) usually hash
        // differently.
        return (x.GetHashCode() * 397) ^ y.GetHashCode();
    }
}

}
