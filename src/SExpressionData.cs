/*
 * An array of Node values, not strings. Copies of the struct share the array.
 */
using UnityEngine;


public struct SExpressionData
{
    public Node[] bonename;
}
