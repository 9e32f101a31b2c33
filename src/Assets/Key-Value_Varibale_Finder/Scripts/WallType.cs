/*
 * Names four wall sides as an enum for use elsewhere.
 */
using UnityEngine;

/// <summary>
/// Values start at 1, so default(WallType) is 0 and matches no named side.
/// </summary>
public enum WallType { Top=1, Left=2, Bottom=3, Right=4};
