/*
 * A holder for one touch's values. Only the type is used, by a private field of FPSTouchRotation
 * that is never assigned, so the class holds nothing.
 */
using UnityEngine;

public class TouchScreenVal
{
}
