/*
 * Draws one shop ball entry from a BallData: the selection sprite, a label, the avatar and an
 * unlock icon. Refresh reruns SetUp, OnSelect passes the item to the shop, and OnUnlocked pops the
 * avatar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class ShopBallItem : MonoBehaviour
{
    [SerializeField]
    private Text txtLabel;

    [SerializeField]
    private Image avatar;

    [SerializeField]
    private Sprite unknownSprite;

    [SerializeField]
    private GameObject missionIcon;

    [SerializeField]
    private GameObject starIcon;

    [SerializeField]
    private GameObject videoIcon;

    [SerializeField]
    private Image imgState;

    [SerializeField]
    private Animator animSpin;

    [SerializeField]
    private Sprite[] stateSprites;

    public UIThemeCustomize Shop { get; set; }

    public BallData Data { get; set; }

    public UnityEvent OnMission;

    public void SetUp(BallData data)
    {
        Data = data;

        missionIcon.SetActive(false);
        starIcon.SetActive(false);
        videoIcon.SetActive(false);

        // The entry is selected when its ID equals the saved BallID; stateSprites index 0 marks
        // unselected and index 1 selected.
        bool isSelected = (Data.ID == DataController.Instance.Data.BallID);
        imgState.sprite = (!isSelected) ? stateSprites[0] : stateSprites[1];
        animSpin.enabled = false;

        // Unlocked balls show their real sprite and a use label, and spin only while selected.
        if(Data.IsUnlocked)
        {
            txtLabel.text = (!isSelected) ? "使用" : "使用中";
            animSpin.enabled = isSelected;
            avatar.sprite = data.AvatarSprite;
        }
        else
        {
            // Locked balls show the icon for UnlockBy. Video balls show progress such as 2/5, star
            // balls show their cost, and both use the unknown sprite; mission, daily login and
            // spin balls show a mission label with their real sprite.
            switch (Data.UnlockBy)
            {
                case UnlockConditions.VideoReward:
                    videoIcon.SetActive(true);
                    txtLabel.text = data.UCCurrent + "/" + data.UCTotal;
                    avatar.sprite = unknownSprite;
                    break;

                case UnlockConditions.Star:
                    starIcon.SetActive(true);
                    txtLabel.text = data.UCTotal.ToString();
                    avatar.sprite = unknownSprite;
                    break;

                case UnlockConditions.Mission:
                case UnlockConditions.DailyLogin:
                case UnlockConditions.Spin:
                    missionIcon.SetActive(true);
                    txtLabel.text = "任务";
                    avatar.sprite = data.AvatarSprite;
                    break;
            }
        }
    }

    public void Refresh()
    {
        SetUp(Data);
    }

    public void OnSelect()
    {
        Shop.OnBallSelect(this);
    }

    public void OnUnlocked()
    {
        // SetUpdate(true) runs the pop on unscaled time, so it still plays while the time scale is
        // 0.
        avatar.transform.DOScale(1.2f, 0.2f).OnComplete(() =>
        {
            avatar.transform.DOScale(1f, 0.3f);
        }).SetUpdate(true);
    }
}
