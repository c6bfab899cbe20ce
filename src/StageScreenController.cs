/*
 * Stores a 720 by 1280 reference resolution; Awake does nothing with it.
 */
using UnityEngine;

public class StageScreenController : MonoBehaviour
{
    [SerializeField] private Vector2 fixedResolution = new Vector2(720, 1280);

    private void Awake(){

    }
}
