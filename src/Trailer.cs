using UnityEngine;

/// <summary>
/// Trialer object has lights, extra rubble destroy prefabs, and ability to split in two.
/// </summary>
public class Trailer : House
{
}
