/*
 * Shows a revive offer with a five-second countdown ring whose end runs the skip action. It
 * reveals a skip button after two seconds and shows one of two object groups by type. Hide and
 * ResetCountdown both stop the countdown and the pending button and then close the screen, but
 * only Hide drops the callback. Update hides the screen as soon as switchObject is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RevivalOptionUI : UIBaseScreen
{
    private System.Action callback
    {
        get;
        set;
    }

    //Private
    private int tweenID
    {
        get;
        set;
    }

    [SerializeField]
    private Image imgRevivalOption;

    [SerializeField]
    private GameObject btnSkip;

    [SerializeField]
    private GameObject btnRevive;

    [SerializeField]
    private Image avatar;

    [SerializeField]
    private GameObject[] group0;

    [SerializeField]
    private GameObject[] group1;

    [SerializeField]
    private UISimpleButton[] buttons;

    [SerializeField]
    private GameObject switchObject;

    public void Show(System.Action onSkip, int type)
    {
        // Assigning null before adding drops any earlier action, so only onSkip runs when the
        // countdown ends.
        callback = null;
        callback += onSkip;

        gameObject.SetActive(true);
        imgRevivalOption.fillAmount = 1;

        // Killing the earlier fill tween keeps a previous countdown from firing its completion.
        imgRevivalOption.DOKill();
        imgRevivalOption.DOFillAmount(0f, 5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });

        // Type 0 shows group0 and hides group1, and type 1 does the reverse; other values leave
        // both groups as they are.
        switch(type)
        {
            case 0:
                for(int i = 0; i < group0.Length; i++)
                {
                    group0[i].SetActive(true);
                }

                for (int i = 0; i < group1.Length; i++)
                {
                    group1[i].SetActive(false);
                }

                break;

            case 1:
                for (int i = 0; i < group0.Length; i++)
                {
                    group0[i].SetActive(false);
                }

                for (int i = 0; i < group1.Length; i++)
                {
                    group1[i].SetActive(true);
                }

                break;
        }

        //Show button skip after 2s
        Invoke("ShowButtonSkip", 2f);
    }

    void ShowButtonSkip()
    {
        btnSkip.SetActive(true);
    }

    public override void Hide()
    {
        callback = null;

        imgRevivalOption.DOKill();

        // The string must match the ShowButtonSkip method name for the cancel to take effect.
        CancelInvoke("ShowButtonSkip");

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].ResetState();
        }

        btnSkip.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ResetCountdown()
    {
        imgRevivalOption.DOKill();
        imgRevivalOption.fillAmount = 1;

        CancelInvoke("ShowButtonSkip");

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].ResetState();
        }

        btnSkip.SetActive(false);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (gameObject.activeSelf && switchObject.activeSelf)
        {
            Hide();
        }
    }
}
