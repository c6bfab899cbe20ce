/*
 * Holds serialized settings (a child list, a start index and a flag) plus a fixed prefix, and runs
 * in the editor; it has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Renamer : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> children;

    [SerializeField]
    private int startIndex = 12;

    private string prefix = "TrapGroup";

    [SerializeField]
    private bool isDirty = true;
}
