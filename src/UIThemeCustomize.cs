/*
 * Runs the ball customization screen. On Show it binds each ball data entry to a shop item,
 * highlights the stored ball and shows the star balance. Item selections arrive at OnBallSelect,
 * which either equips an unlocked ball or works through its unlock condition: paying stars, one
 * rewarded video per progress step, or opening the mission panel. SelectBall is where every path
 * ends: it stores the ball ID, refreshes the new and previous items, tweens the selection marker
 * onto the new item and saves. Rewarded-video callbacks feed back through OnVideoRewarded or
 * OnMissionSocialComplete.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIThemeCustomize : UIBaseScreen
{
    [SerializeField]
    private UISimpleButton btnBack;

    [SerializeField]
    private Image imgSelect;

    [SerializeField]
    private ShopBallItem[] ballItems;

    [SerializeField]
    private UIMission missionUI;

    [SerializeField]
    private Text txtStar;

    [SerializeField]
    private int[] socialBallID;

    private ShopBallItem currentShopBall { get; set; }

    public override void Show()
    {
        // Zoom(false, 0f) is called only when this screen opens over the game screen, and it runs
        // before base.Show.
        if (UIController.Instance.CurrentScreenID == ScreenID.UIGame)
            PlayerController.Instance.Zoom(false, 0f);

        base.Show();
        SetUp();
        UpdateStar();
    }

    private void SetUp()
    {
        // ballItems is indexed with the same i as ListBallData, so it needs at least as many
        // entries or this throws. Index i is compared with the stored BallID, so the list order
        // must match ball IDs.
        for (int i = 0; i < AssetController.Instance.ListBallData.Count; i++)
        {
            ballItems[i].SetUp(AssetController.Instance.ListBallData[i]);

            if (i == DataController.Instance.Data.BallID)
                SelectBall(ballItems[i]);

            ballItems[i].Shop = this;
        }
    }

    public void UpdateStar()
    {
        txtStar.text = DataController.Instance.Data.Star.ToString();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void OnBallSelect(ShopBallItem b)
    {
        // Picking the ball that is already selected does nothing.
        if (currentShopBall == b)
            return;

        if (b.Data.IsUnlocked)
        {
            SelectBall(b);
            return;
        }

        switch (b.Data.UnlockBy)
        {
            case UnlockConditions.Star:
                // Example: Star 120 and UCTotal 100 leave Star at 20. Progress is stored as the
                // full total, and ShowStarsLoss counts the label down from 120 to 20. With too few
                // stars the star shop opens instead.
                if (DataController.Instance.Data.Star >= b.Data.UCTotal)
                {
                    DataController.Instance.Data.Star -= b.Data.UCTotal;
                    DataController.Instance.Data.BallIDs.Add(b.Data.ID);
                    AssetController.Instance.UnlockBall(b.Data.ID);
                    DataController.Instance.Data.BUCProgress[b.Data.ID] = b.Data.UCTotal;
                    SelectBall(b);
                    ShowStarsLoss(b.Data.UCTotal);
                    b.OnUnlocked();
                }
                else
                    UIController.Instance.ShowStarShopUI();
                break;
            case UnlockConditions.VideoReward:
                // Progress moves only when the rewarded listener fires, one step per watched
                // video.
                UnityEvent eRewarded = new UnityEvent();
                eRewarded.AddListener(() =>
                {
                    OnVideoRewarded(b);
                });
                GlobalManager.Instance.ShowRewardedVideo(eRewarded);
                break;

            case UnlockConditions.Mission:
            case UnlockConditions.DailyLogin:
            case UnlockConditions.Spin:
                // Mission, daily login and spin unlocks share the mission panel, which gets
                // current and total progress and b.OnMission as its callback.
                missionUI.SetUp(b.Data.AvatarSprite, b.Data.UCDesc, b.Data.UCCurrent, b.Data.UCTotal, b.OnMission);
                missionUI.Show();
                break;

            default:
                return;
        }
    }

    private void SelectBall(ShopBallItem b)
    {
        DataController.Instance.Data.BallID = b.Data.ID;
        b.SetUp(b.Data);
        b.Refresh();

        if (currentShopBall != null)
            currentShopBall.Refresh();

        currentShopBall = b;
        // DOKill(true) completes any running fade or scale, so quick repeated selections don't
        // stack tweens. SetUpdate(true) lets these tweens run while time is paused.
        imgSelect.DOKill(true);
        imgSelect.transform.DOKill(true);
        imgSelect.DOFade(0, 0.05f).OnComplete(() =>
        {
            imgSelect.DOFade(1, 0.05f).SetUpdate(true);
        }).SetUpdate(true);
        imgSelect.transform.DOScale(0.5f, 0.05f).OnComplete(() =>
        {
            // At the half-scale midpoint the marker moves under the new item. It becomes the first
            // sibling so it draws behind that item's content.
            imgSelect.transform.SetParent(b.transform);
            imgSelect.transform.SetAsFirstSibling();
            imgSelect.transform.localPosition = Vector3.zero;
            imgSelect.transform.DOScale(1f, 0.05f).SetUpdate(true);
        }).SetUpdate(true);

        PlayerController.Instance.UpdateAvatar();
        // Every selection is saved at once.
        DataController.Instance.SaveData();
    }

    private void OnVideoRewarded(ShopBallItem b)
    {
        // Example: UCCurrent 2 of UCTotal 3 becomes 3 and is stored in BUCProgress. If the data
        // then reports unlocked, the ball is equipped, which also saves. Otherwise only the
        // progress is saved.
        b.Data.UCCurrent++;
        b.Refresh();
        DataController.Instance.Data.BUCProgress[b.Data.ID] = b.Data.UCCurrent;

        if (b.Data.IsUnlocked)
        {
            SelectBall(b);
            b.OnUnlocked();
        }
        else
            DataController.Instance.SaveData();
    }

    public void AddButtonBackEvent(UnityAction e)
    {
        // Old listeners are cleared, so the back button runs only the latest action and then Hide,
        // in that order.
        btnBack.onPress.RemoveAllListeners();
        btnBack.onPress.AddListener(e);
        btnBack.onPress.AddListener(Hide);
    }

    public void ShowStarsLoss(int loss)
    {
        // Star has already been reduced, so the count starts at the old balance and tweens down to
        // the current one over 0.4 seconds.
        int animatingValue = DataController.Instance.Data.Star + loss;
        DOTween.To(() => animatingValue, x => animatingValue = x, DataController.Instance.Data.Star, 0.4f).SetUpdate(true)
            .OnUpdate(() =>
            {
                txtStar.text = animatingValue.ToString();
            });
    }

    public void OnMissionSocial(int id)
    {
        UnityEvent eRewarded = new UnityEvent();
        eRewarded.AddListener(() =>
        {
            OnMissionSocialComplete(id);
        });
        GlobalManager.Instance.ShowRewardedVideo(eRewarded);
    }

    private void OnMissionSocialComplete(int id)
    {
        // socialBallID maps a social mission id to an index in ballItems. That ball gets full
        // progress and is selected.
        DataController.Instance.Data.BallIDs.Add(ballItems[socialBallID[id]].Data.ID);
        AssetController.Instance.UnlockBall(ballItems[socialBallID[id]].Data.ID);
        DataController.Instance.Data.BUCProgress[ballItems[socialBallID[id]].Data.ID] = ballItems[socialBallID[id]].Data.UCTotal;
        SelectBall(ballItems[socialBallID[id]]);
    }

    public void OnMissionPlay()
    {
        // Starts the stage, shows the game UI, then hides this screen.
        UIController.Instance.StageManager.StartGame();
        UIController.Instance.ShowGameUI();
        UIController.Instance.HideCustomizeThemeUI();
    }
}
