/*
 * Represents one pooled trap section. On its first enable it records the starting pose of its
 * physics pieces. Each SetUp clears leftover pickups, waits, spawns an optional reverse or
 * lucky-spin item and a star, and returns every piece to the recorded pose. Pieces stay kinematic
 * with joints off for 0.2 s before their own settings and tweeners return, so a reused group
 * starts from rest. For groups with a TutID, Update shows the tutorial hint 15 s of real time
 * after the group enters view, and hides it when the group leaves view or is disabled; a basket
 * pop after ShowTut also hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapGroup : MonoBehaviour
{
    /// <summary>
    /// Its world y is returned by GetY, which StageManager uses as the spawn y for the next group.
    /// </summary>
    [SerializeField] private Transform lowestTransform;

    [SerializeField] private Basket basket;

    [SerializeField] private Basket[] additionalBaskets;
    [SerializeField] private Transform revivePoint;

    [SerializeField] private Transform reversePoint;
    [SerializeField] private Transform tutPoint;
    [SerializeField] private Rigidbody2D[] interactiveRigids;
    [SerializeField] private Joint2D[] interactiveJoints;

    /// <summary>
    /// One entry per interactiveRigids element, in the same order; ResetAll and
    /// CoRevertRigidSettings index both arrays by the same i.
    /// </summary>
    private List<TrapGroupInteractive> cachedInteractiveTransforms = new List<TrapGroupInteractive>();
    [SerializeField] private BaseTweener[] tweeners;

    public List<Collider2D> TutColliders;
    /// <summary>
    /// -1 means the group has no tutorial hint.
    /// </summary>
    public int TutID = -1;
    [SerializeField] private GameObject basketPrefab;
    [SerializeField] private GameObject lockPrefab;

    private Transform item { get; set; }

    private Transform itemStar { get; set; }

    public List<int> TutColliderIDs { get; set; }
    private float timeEnteredView {get;set;}
    private bool isTutShown {get;set;}
    private bool isTutReady {get;set;}

    /// <summary>
    /// The snapshot is taken once per instance, on its first enable, so later enables keep the pose
    /// from before physics moved the pieces.
    /// </summary>
    private bool isCached {get;set;}

    void OnEnable()
    {
        timeEnteredView = 0f;
        isTutReady = false;
        isTutShown = false; 

        if (!isCached)
        {
            cachedInteractiveTransforms.Clear();
            for (int i = 0; i < interactiveRigids.Length; i++)
            {
                TrapGroupInteractive tempInteractive = new TrapGroupInteractive();
                tempInteractive.LocalPosition = interactiveRigids[i].transform.localPosition;
                tempInteractive.LocalEulerAngles = interactiveRigids[i].transform.localEulerAngles;
                tempInteractive.LocalScale = interactiveRigids[i].transform.localScale;
                tempInteractive.IsKinematic = interactiveRigids[i].isKinematic;
                
                cachedInteractiveTransforms.Add(tempInteractive);
            }

            isCached = true;
        }
        
        for (int i = 0; i < basket.colliders.Length; i++)
        {
            // The basket's colliders are moved to the "Ignore Raycast" layer on every enable.
            basket.colliders[i].gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }

        // Instance IDs of TutColliders are gathered only once, on the first enable.
        if (TutColliderIDs == null)
        {
            TutColliderIDs = new List<int>();
            for (int i = 0; i < TutColliders.Count; i++)
            {
                TutColliderIDs.Add(TutColliders[i].GetInstanceID());
            }
        }
    }

    /// <summary>
    /// Item code 1 spawns a reverse item and 2 a lucky spin; any other value spawns none. The spawn
    /// happens later in CoSetUp. A hint with a TutID shows at once while the tutorial is not done.
    /// </summary>
    public void SetUp(int item, bool hasStar)
    {
        // Clears the item and star left from an earlier use before spawning new ones. One that was
        // picked up may have been spawned again by another group, and is left to it.
        if (this.item != null && this.item.parent == transform)
        {
            this.item.Recycle();
        }
        if (itemStar != null && itemStar.parent == basket.transform)
        {
            itemStar.Recycle();
        }
        // Both fields are cleared even when the old object now belongs to another parent, so this
        // group never recycles it later.
        this.item = null;
        itemStar = null;

        StartCoroutine(CoSetUp(item, hasStar));

        if (TutID > -1 && !GlobalManager.IsTutDone)
        {
            ShowTut();
        }
    }

    void ShowTut()
    {
        UIController.Instance.ShowTutGroup(TutID);
        // Removing before adding keeps repeated ShowTut calls from stacking duplicate listeners on
        // the basket's pop event.
        basket.OnPop.RemoveListener(HideTutGroup);
        basket.OnPop.AddListener(HideTutGroup);
    }

    void HideTutGroup()
    {
        UIController.Instance.HideTutGroup(TutID);
    }

    /// <summary>
    /// Waits until the pose snapshot exists, then 0.1 s of scaled time. The item is placed at
    /// reversePoint's local position, and the star is placed 0.15 above the basket's centre.
    /// </summary>
    IEnumerator CoSetUp(int item, bool hasStar)
    {
        while (!isCached)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        switch (item)
        {
            case 1:
                this.item = ObjectPool.Spawn<Transform>("ItemReverse", transform);                
                break;
                
            case 2:
                this.item = ObjectPool.Spawn<Transform>("ItemLuckySpin", transform);                
                break;
        }
        if(this.item != null){
            this.item.localPosition = reversePoint.localPosition;
        }

        if (hasStar && GlobalManager.IsTutDone)
        {
            itemStar = ObjectPool.Spawn<Transform>("ItemStar", basket.transform);
            itemStar.localPosition = new Vector3(0, 0.15f);
        }

        // Pieces are frozen at the snapshot now and released 0.2 s later by CoRevertRigidSettings.
        ResetAll();

        StartCoroutine("CoRevertRigidSettings");
    }

    private void ResetAll()
    {
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Stop();
        }

        // If the snapshot has fewer entries than there are bodies, it is retaken from the current
        // pose, which keeps the indexing below in range.
        if (cachedInteractiveTransforms.Count < interactiveRigids.Length)
        {
            cachedInteractiveTransforms.Clear();
            for (int i = 0; i < interactiveRigids.Length; i++)
            {
                TrapGroupInteractive tempInteractive = new TrapGroupInteractive();
                tempInteractive.LocalPosition = interactiveRigids[i].transform.localPosition;
                tempInteractive.LocalEulerAngles = interactiveRigids[i].transform.localEulerAngles;
                tempInteractive.LocalScale = interactiveRigids[i].transform.localScale;
                tempInteractive.IsKinematic = interactiveRigids[i].isKinematic;
                
                cachedInteractiveTransforms.Add(tempInteractive);
            }
        }

        basket.SetUp();

        if (additionalBaskets != null)
        {
            for (int i = 0; i < additionalBaskets.Length; i++)
            {
                additionalBaskets[i].SetUp();
            }
        }

        for (int i = 0; i < interactiveJoints.Length; i++)
        {
            interactiveJoints[i].enabled = false;
        }

        // Zeroed velocity and kinematic bodies stop physics from carrying old motion into the
        // restored position and rotation.
        for (int i = 0; i < interactiveRigids.Length; i++)
        {
            interactiveRigids[i].velocity = Vector2.zero;
            interactiveRigids[i].angularVelocity = 0;
            interactiveRigids[i].isKinematic = true;
            interactiveRigids[i].transform.localPosition = cachedInteractiveTransforms[i].LocalPosition;
            interactiveRigids[i].transform.localEulerAngles = cachedInteractiveTransforms[i].LocalEulerAngles;
        }
    }

    /// <summary>
    /// After 0.2 s of scaled time, re-enables joints, gives each body its recorded isKinematic
    /// value and restarts the tweeners.
    /// </summary>
    IEnumerator CoRevertRigidSettings()
    {
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < interactiveJoints.Length; i++)
        {
            interactiveJoints[i].enabled = true;
        }
        for (int i = 0; i < interactiveRigids.Length; i++)
        {
            interactiveRigids[i].isKinematic = cachedInteractiveTransforms[i].IsKinematic;
        }

        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].Restart();
        }
    }

    public float GetY()
    {
        return lowestTransform.position.y;
    }

    public Vector2 GetRevivePoint()
    {
        return revivePoint.position;
    }

    /// <summary>
    /// Resets the pieces and stops the tweeners before returning this group to the pool.
    /// </summary>
    public void RecycleSelf()
    {
        ResetAll();

        this.Recycle();
    }

    /// <summary>
    /// Moves the hint to tutPoint every frame. Entering view records the real time, 15 s later the
    /// hint shows, and leaving view hides it and rearms the timer.
    /// </summary>
    void Update()
    {
        if (TutID > -1)
        {            
            UIController.Instance.UpdateTutGroupPos(TutID, new Vector3(tutPoint.position.x, tutPoint.position.y));

            if (CinemachineCameraController.Instance.IsObjectOutOfView(transform) && isTutShown)
            {
                isTutReady = false;
                isTutShown = false;

                HideTutGroup();
            }

            if (!isTutReady && !CinemachineCameraController.Instance.IsObjectOutOfView(transform))
            {
                isTutReady = true;

                timeEnteredView = Time.realtimeSinceStartup;
            }

            if (isTutReady && !isTutShown && Time.realtimeSinceStartup - timeEnteredView >= 15)
            {
                isTutShown = true;

                ShowTut();
            }
        }
    }

    /// <summary>
    /// Marks the hint as shown so Update will not raise it again while the group stays in view;
    /// leaving view clears both flags.
    /// </summary>
    public void DisableTut()
    {
        if (TutID > -1)
        {            
            HideTutGroup();

            isTutReady = false;
            isTutShown = true;
        }
    }

    void OnDisable()
    {
        if (TutID > -1)
        {            
            HideTutGroup();
            isTutReady = false;
            isTutShown = false;
        }
    }
}
