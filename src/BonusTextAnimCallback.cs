/*
 * Animation event target that hides the bonus text with this id.
 */
using UnityEngine;

public class BonusTextAnimCallback : MonoBehaviour
{
    [SerializeField] private int id;

    public void OnAnimationFinish()
    {
        UIController.Instance.HideBonusText(id);
    }
}
