/*
 * Adds nothing to UITabGroupControl; it gives the root tab view its own type to reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRootTabGroupControl : UITabGroupControl
{
}
