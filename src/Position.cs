/*
 * A grid coordinate, with index as the column and height as the row, compared by value and added
 * component by component.
 */
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public struct Position
{
    public int index;

    public int height;

    public Position(int index, int height)
    {
        this.index = index;
        this.height = height;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", index, height);
    }

    /// <summary>
    /// Two positions are equal when both index and height match. For example, (2, 3) equals (2, 3)
    /// but not (3, 2).
    /// </summary>
    public override bool Equals(object obj)
    {
        Position position = (Position)obj;
        if (this.index == position.index && this.height == position.height)
        {
            return true;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator ==(Position positionA, Position positionB)
    {
        return positionA.Equals(positionB);
    }

    public static bool operator !=(Position positionA, Position positionB)
    {
        return !positionA.Equals(positionB);
    }

    /// <summary>
    /// Adds component by component. For example, (2, 3) + (1, 0) gives (3, 3).
    /// </summary>
    public static Position operator +(Position positionA, Position positionB)
    {
        return new Position(positionA.index + positionB.index, positionA.height + positionB.height);
    }
}
