/*
 * Holds an inspector-set KeyCode field and defines no behaviour here.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour {
    public KeyCode keyToClearAll;
}
