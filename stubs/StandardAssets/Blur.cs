// Stand-in for the Standard Assets image effects (UnityStandardAssets.ImageEffects): the blur on a
// camera, with the members the game's scripts call. Nothing is drawn: it keeps its state only.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        /// <summary>Blur passes over the picture: 0 leaves it sharp, more is blurrier.</summary>
        public int iterations = 3;
    }
}
