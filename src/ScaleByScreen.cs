/*
 * Stores a per-axis scale percentage and a reference screen width; its Start method is empty.
 */
using UnityEngine;

public class ScaleByScreen : MonoBehaviour
{
    [Tooltip("Scale Percentage that is relative to half screen width. Zero value will not be counted.")]
    [SerializeField]
    private Vector2 scalePercentage;

    [SerializeField]
    private float screenWidthToScale = 11.25f;

    // Use this for initialization
    void Start()
    {
	}
}
