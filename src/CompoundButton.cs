using UnityEngine;

/// <summary>
/// A button made of several parts.
/// </summary>
public class CompoundButton : MonoBehaviour
{
}
