/*
 * Shows the balls queued in ListBalls one at a time. SetUp takes the first ID off the queue and
 * shows its avatar and description. OnEquip makes the shown ball current, saves and hides the
 * screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIUnlock : UIBaseScreen
{
    [SerializeField]
    private Image imgAvatar;

    [SerializeField]
    private Text txtContent;

    [SerializeField]
    private ParticleSystem eStar;

    private int ID { get; set; }

    public List<int> ListBalls { get; set; }

    public override void Show()
    {
        base.Show();
        eStar.Play();
    }

    public void SetUp()
    {
        // ListBalls must be non-empty, and the ID indexes ListBallData directly.
        ID = ListBalls[0];
        imgAvatar.sprite = AssetController.Instance.ListBallData[ID].AvatarSprite;
        txtContent.text = AssetController.Instance.ListBallData[ID].UCDesc;
        ListBalls.RemoveAt(0);

        // After the last entry is taken, onHidden becomes Hide, which replaces any callback set by
        // SetOnEquip.
        if (ListBalls.Count == 0)
            onHidden = Hide;
    }

    public void OnEquip()
    {
        DataController.Instance.Data.BallID = ID;
        PlayerController.Instance.UpdateAvatar();
        DataController.Instance.SaveData();
        Hide();
    }

    public void SetOnEquip(UnityAction callback)
    {
        onHidden = callback;
    }
}
