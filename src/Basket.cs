/*
 * Switches a basket on and off as a target. SetUp re-arms its colliders and lock. Pop disarms it,
 * plays a pooled burst effect at its position, opens the lock and notifies OnPop listeners. Both
 * methods also show or hide the parent when that parent's name contains Basket, so
 * transform.parent must exist.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Basket : MonoBehaviour
{
    public Collider2D[] colliders;
    public Block Lock;

    [SerializeField] private SpriteRenderer avatar;
    [SerializeField] private SpriteRenderer tutPic;

    public UnityEvent OnPop;

    void OnEnable()
    {
        // Resets draw order each time the basket is shown.
        avatar.sortingOrder = 0;
    }

    public void SetUp()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        if (Lock != null)
        {
            Lock.SetUp(BlockType.Lock);
        }

        gameObject.SetActive(true);
        if (transform.parent.name.Contains("Basket"))
        {
            transform.parent.gameObject.SetActive(true);
        }
    }

    public void Pop()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }

        // ! --- IMPORTANT!!! PLEASE CALL FOR OBJECT POOL INSTEAD OF INSTANTIATE
        var ePop = ObjectPool.Spawn<ParticleSystem>("ePop", EffectController.Instance.transform);
        ePop.transform.position = transform.position;
        var ePopMain = ePop.main;
        ePopMain.startColor = Constants.ColorCode.BasketColor;

        if (Lock != null)
        {
            Lock.Unblock();
            if (tutPic != null)
            {
                // The tutorial picture fades only when the basket has a lock.
                tutPic.DOFade(0, 0.5f);
            }
        }

        gameObject.SetActive(false);
        if (transform.parent.name.Contains("Basket"))
        {
            transform.parent.gameObject.SetActive(false);
        }
        // Listeners run after the basket is already inactive.
        if (OnPop != null)
        {
            OnPop.Invoke();
        }
    }

}
