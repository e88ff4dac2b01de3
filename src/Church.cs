using UnityEngine;

/// <summary>
/// Type of building that can split in half.
/// </summary>
public class Church : House
{
}
