using UnityEngine;

/// <summary>
/// Base of the views opened from a prefab.
/// </summary>
public class ViewBase<T> : MonoBehaviour {
}
