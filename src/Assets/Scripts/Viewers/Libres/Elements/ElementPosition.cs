using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds nothing to Element; only the type differs.
/// </summary>
public class ElementPosition : Element {
}
