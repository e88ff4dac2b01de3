using UnityEngine;

/// <summary>
/// Extension of split objects, actually designated for trees, which spawn different debris and have different destruction points.
/// </summary>
public class TreeObject : SplitObject
{

}
