/*
 * Holds the four wall-piece prefabs used to build a border.
 */
using System;
using UnityEngine;

[Serializable]
public struct BorderPrefabs
{
    public GameObject internalCorner, externalCorner, side, center;
}
