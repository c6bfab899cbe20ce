/*
 * Shows one spin-wheel entry: a ball sprite from AssetController.BallSprites picked by ID, or,
 * when ID is -1, the given star sprite with its value as text. The avatar's original local Y is
 * recorded once, so SetUp can run repeatedly without shifting it. FadeIn and FadeOut tween the
 * alpha of both visuals over 0.3 seconds, even while the time scale is zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ID -1 marks a star entry that shows Value; any other ID indexes BallSprites.
/// </summary>
public class SpinItemData
{
    public int ID;
    public int Value;
}
public class SpinItem : MonoBehaviour
{
    public Image avatar;
    [SerializeField]
    private Text txtItemName = null;

    public SpinItemData Data { get; set; }
    private float originY { get; set; }
    private bool isAvatarSetUp { get; set; }

    private void Awake()
    {
        if (!isAvatarSetUp)
        {
            isAvatarSetUp = true;
            originY = avatar.transform.localPosition.y;
        }
    }

    public void SetUp(SpinItemData data, Sprite starSprite)
    {
        // SetUp can run before Awake when the object starts inactive, so whichever runs first
        // records originY.
        if (!isAvatarSetUp)
        {
            isAvatarSetUp = true;
            originY = avatar.transform.localPosition.y;
        }
        Data = data;
        var isStar = Data.ID == -1;
        txtItemName.text = !isStar ? string.Empty : Data.Value.ToString();
        avatar.sprite = !isStar ? AssetController.Instance.BallSprites[Data.ID] : starSprite;

        avatar.rectTransform.sizeDelta = new Vector2(!isStar ? 100 : 231, 232);
        // Balls are 100x232 and sit 25 units below originY; stars are 231x232 at originY. Being
        // computed from originY, repeated calls never add up offsets.
        avatar.transform.localPosition = new Vector2(avatar.transform.localPosition.x, !isStar ? originY - 25 : originY);
    }

    public void FadeOut()
    {
        // SetUpdate(true) keeps the fade running while Time.timeScale is 0.
        avatar.DOFade(0.3f, 0.3f).SetUpdate(true);
        txtItemName.DOFade(0.3f, 0.3f).SetUpdate(true);
    }

    public void FadeIn()
    {
        avatar.DOFade(1f, 0.3f).SetUpdate(true);
        txtItemName.DOFade(1f, 0.3f).SetUpdate(true);
    }
}
