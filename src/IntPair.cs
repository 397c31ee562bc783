/*
 * A plain value type holding two integers, a and b.
 */
using UnityEngine;

public struct IntPair
{
    public IntPair(int a, int b)
    {
        this.a = a;
        this.b = b;
    }
    public int a;
    public int b;
}
