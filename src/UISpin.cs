using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using DG.Tweening;

/// <summary>
/// The spin ui controller.
/// </summary>
public class UISpin : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The spin items
    /// </summary>
    [SerializeField]
    SpinItem[] spinItems;

    /// <summary>
    /// The select
    /// </summary>
    [SerializeField]
    Image select;

    /// <summary>
    /// The spin button
    /// </summary>
    [SerializeField]
    CanvasGroup btnSpin;

    /// <summary>
    /// The spin again button
    /// </summary>
    [SerializeField]
    CanvasGroup btnAgain;

    /// <summary>
    /// The star sprite for reward
    /// </summary>
    [SerializeField]
    Sprite starSprite;

    /// <summary>
    /// The spin effect
    /// </summary>
    [SerializeField]
    ParticleSystem effect;

    /// <summary>
    /// The SFX spin
    /// </summary>
    [SerializeField]
    AudioClip sfxSpin;

    /// <summary>
    /// The SFX spin reward
    /// </summary>
    [SerializeField]
    AudioClip sfxSpinReward;
    #endregion

    #region local editor variables
    /// <summary>
    /// The delay of each item popping in coroutine.
    /// </summary>
    float delay = 0.16f;

    /// <summary>
    /// The result of the spin.
    /// </summary>
    int spinResult = 0;

    /// <summary>
    /// The number of laps before select the item .
    /// </summary>
    int numLaps = 8;

    /// <summary>
    /// The spin-able indices list.
    /// </summary>
    List<int> spinnableIndexes = new List<int>();
    #endregion

    /// <summary>
    /// Gets or sets the list spin-able balls.
    /// </summary>
    /// <value>The list spin-able balls.</value>
    List<int> listSpinnableBalls { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is spinned again.
    /// </summary>
    /// <value><c>true</c> if this instance is spinned again; otherwise, <c>false</c>.</value>
    bool isSpinnedAgain { get; set; }

    /// <summary>
    /// Show the UI
    /// </summary>
    public override void Show()
    {
        // The list of spinnable balls must be refreshed before SetUp draws rewards from it.
        RefreshRewardableBalls();

        SetUp();
        base.Show();
        // The highlight starts on the first item before any spin.
        select.transform.localPosition = spinItems[0].transform.localPosition;

        spinResult = 0;
        isSpinnedAgain = false;

        btnAgain.blocksRaycasts = false;
        // Both buttons ignore taps until their pop-in finishes; the spin button is enabled in the
        // OnComplete below.
        btnSpin.blocksRaycasts = false;

        btnAgain.alpha = 0;
        btnSpin.alpha = 0;

        btnAgain.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        btnSpin.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        // Every item is spinnable again on each show; SpinAgain later removes the item that was
        // won.
        spinnableIndexes.Clear();

        for (int i = 0; i < spinItems.Length; i++)
        {
            spinnableIndexes.Add(i);
            spinItems[i].FadeIn();

            var trans = spinItems[i].transform;
            trans.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            trans.DOScale(1f, 0.3f)
                .SetEase(Ease.OutBack)
                .SetDelay(i * 0.05f)
                .SetUpdate(true);
        }

        btnSpin.blocksRaycasts = false;
        btnSpin.alpha = 0;
        btnSpin.gameObject.SetActive(true);
        btnSpin.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        btnSpin.DOFade(1, 0.1f)
            .SetDelay(0.2f)
            .SetUpdate(true);

        btnSpin.transform.DOScale(1, 0.2f)
            .SetEase(Ease.OutBack)
            .SetDelay(0.2f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                btnSpin.blocksRaycasts = true;
            });
    }

    /// <summary>
    /// Hide the UI
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        StopCoroutine("CoAutoHide");

        CameraController.Instance.DoBlur(false);
    }

    /// <summary>
    /// Setups the UI with data.
    /// </summary>
    public void SetUp()
    {
        List<SpinItemData> datas = new List<SpinItemData>();
        bool bIsBallOn = false;

        // Exactly four slots are filled, so spinItems needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            int num = UnityEngine.Random.Range(0, 100);

            int id = 0;
            int value = 0;

            // Only one slot per wheel may hold a ball, and a ball is chosen only with a roll of 65
            // or more and while unowned spin balls remain.
            if (bIsBallOn || num < 65 || listSpinnableBalls.Count == 0)
            {
                /// Show Star
                id = -1;
                num = UnityEngine.Random.Range(0, 100);
                // Star values come from a cumulative table: 0-14 gives 5, 15-29 gives 10, and so
                // on up to 98-99, which gives 80.
                value = num < 15 ? 5 : num < 30 ? 10 : num < 50 ? 15 : num < 65 ? 25
                    : num < 80 ? 35 : num < 88 ? 45 : num < 93 ? 50 : num < 95 ? 60
                        : num < 98 ? 75 : 80;
            }
            else
            {
                // The same ball can come up again on a later wheel because the list only shrinks
                // after a ball is won.
                id = listSpinnableBalls[UnityEngine.Random.Range(0, listSpinnableBalls.Count)];
                bIsBallOn = true;
                value = 0;
            }

            datas.Add(new SpinItemData()
            {
                ID = id,
                Value = value
            });
        }

        for (int i = 0; i < datas.Count; i++)
        {
            spinItems[i].SetUp(datas[i], starSprite);
        }
    }

    /// <summary>
    /// When the spin button pressed.
    /// </summary>
    public void Spin()
    {
        // Each spin starts with a 0.2 s step delay.
        delay = 0.2f;

        content.blocksRaycasts = false;
        btnAgain.gameObject.SetActive(false);
        btnSpin.gameObject.SetActive(false);

        int rand = UnityEngine.Random.Range(0, spinnableIndexes.Count);

        // The step count is eight full laps plus a random offset, continuing from the previous
        // result; with 4 items, a roll of 2 and spinResult 0 this gives 34.
        rand += (numLaps * spinnableIndexes.Count) + spinResult;

        SoundController.Instance.PlaySingle(sfxSpin);
        float timeDuration = 5.9f;

        // The factor is the per-step change in delay that makes the spin take about 5.9 s: the
        // delay shrinks in the first half and grows in the second.
        float factor = (-1) * ((timeDuration / 2.0f) - delay - ((delay * rand) / 2.0f)) / ((1 + (rand / 2)) * rand / 4);

        StartCoroutine(CoDoSpin(0, rand, factor));
    }

    /// <summary>
    /// Dos the spin.
    /// </summary>
    /// <returns>The spin.</returns>
    /// <param name="currentItem">Current item.</param>
    /// <param name="result">Result.</param>
    /// <param name="delayReduce">Delay reduce.</param>
    IEnumerator CoDoSpin(int currentItem, int result, float delayReduce)
    {
        // Each step moves the highlight one item and then restarts this coroutine until the step
        // count reaches result.
        if (++currentItem < result + 1)
        {
            select.DOFade(0.0f, delay / 2.0f)
                .SetUpdate(true)
                .OnComplete(new TweenCallback(() =>
                {
                    // The item index wraps by modulo, so the highlight cycles only through the
                    // items that are still spinnable.
                    select.transform.localPosition = spinItems[spinnableIndexes[currentItem % spinnableIndexes.Count]].transform.localPosition;
                    select.DOFade(1.0f, delay / 2.0f)
                        .SetUpdate(true);
                }));

            // The steps speed up until halfway through, then slow down by the same amount.
            if (currentItem < result / 2.0f)
            {
                delay -= delayReduce;
            }
            else
            {
                delay += delayReduce;
            }
            yield return new WaitForSecondsRealtime(delay);

            StartCoroutine(CoDoSpin(currentItem, result, delayReduce));
        }
        else
        {
            OnSpinComplete(result);
        }
    }

    /// <summary>
    /// Raises the spin complete event.
    /// </summary>
    /// <param name="result">Result.</param>
    public void OnSpinComplete(int result)
    {
        content.blocksRaycasts = true;

        /// If spinned again
        if (isSpinnedAgain)
        {
            btnAgain.gameObject.SetActive(false);

            // After the second spin the screen hides itself after a one-second delay.
            StartCoroutine("CoAutoHide");
        }
        /// If not spinned again
        else
        {
            btnAgain.blocksRaycasts = false;
            btnAgain.alpha = 0.0f;
            btnAgain.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            btnAgain.gameObject.SetActive(true);

            btnAgain.DOFade(1, 0.1f)
                .SetDelay(0.2f)
                .SetUpdate(true);

            btnAgain.transform.DOScale(1, 0.2f)
                .SetEase(Ease.OutBack)
                .SetDelay(0.2f)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    btnAgain.blocksRaycasts = true;
                });
        }

        // This stores an index into spinItems, but SpinAgain passes it to RemoveAt on
        // spinnableIndexes.
        spinResult = spinnableIndexes[result % spinnableIndexes.Count];
        spinItems[spinResult].avatar.transform.DORotate(new Vector3(0, 0, 20), 0.3f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                spinItems[spinResult].avatar.transform.DORotate(Vector3.zero, 0.3f)
                    .SetUpdate(true);
            });

        spinItems[spinResult].avatar.transform.DOScale(1.2f, 0.2f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                spinItems[spinResult].avatar.transform.DOScale(1.0f, 0.2f)
                    .SetDelay(0.2f)
                    .SetUpdate(true);
            });

        effect.transform.position = spinItems[spinResult].avatar.transform.position;
        effect.Play();

        if (spinItems[spinResult].Data.ID == -1)
        {
            /// It is a star
            DataController.Instance.Data.Star += spinItems[spinResult].Data.Value;
            DataController.Instance.SaveData();
            UIController.Instance.ShowStarsGain(spinItems[spinResult].Data.Value);
        }
        else
        {
            /// It is a ball
            DataController.Instance.Data.BallIDs.Add(spinItems[spinResult].Data.ID);
            AssetController.Instance.UnlockBall(spinItems[spinResult].Data.ID);

            DataController.Instance.SaveData();

            // A won ball is taken out of the spinnable list so that later wheels cannot offer it
            // again.
            RefreshRewardableBalls();
        }

        SoundController.Instance.PlaySingle(sfxSpinReward);
    }

    /// <summary>
    /// When the spin again button is pressed.
    /// </summary>
    public void SpinAgain()
    {
        isSpinnedAgain = true;

        spinItems[spinResult].FadeOut();

        // The winning item is dropped before the video, so the second spin cannot land on it.
        spinnableIndexes.RemoveAt(spinResult);

        UnityEvent onEndWatching = new UnityEvent();
        onEndWatching.AddListener(Spin);

        // Spin runs only when the rewarded video reports that watching has ended.
        GlobalManager.Instance.ShowRewardedVideo(onEndWatching);
    }

    /// <summary>
    /// Coroutines the automatic hide.
    /// </summary>
    /// <returns>The automatic hide.</returns>
    IEnumerator CoAutoHide()
    {
        yield return new WaitForSecondsRealtime(1.0f);
        UIController.Instance.HideSpinUI();
    }

    /// <summary>
    /// Refreshes the rewardable balls.
    /// </summary>
    void RefreshRewardableBalls()
    {
        // The spin ball list is built from the asset data only once, then kept in memory.
        if (listSpinnableBalls == null)
        {
            listSpinnableBalls = new List<int>();

            for (int i = 0; i < AssetController.Instance.ListBallData.Count; i++)
            {
                if (AssetController.Instance.ListBallData[i].UnlockBy == UnlockConditions.Spin)
                {
                    listSpinnableBalls.Add(AssetController.Instance.ListBallData[i].ID);
                }
            }
        }

        for (int i = 0; i < listSpinnableBalls.Count; i++)
        {
            if (DataController.Instance.Data.BallIDs.Contains(listSpinnableBalls[i]))
            {
                // The index is stepped back after a removal so the next element is not skipped.
                listSpinnableBalls.RemoveAt(i);
                --i;
            }
        }
    }
}
