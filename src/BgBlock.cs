/*
 * Places a decorative background block with a random sprite, a fixed small scale and random flips.
 */
using UnityEngine;

public class BgBlock : MonoBehaviour
{
    [SerializeField] private Sprite[] avatarSprites;
    [SerializeField] private SpriteRenderer avatar;

    public void SetUp(Vector3 pos)
    {
        avatar.sprite = avatarSprites[Random.Range(0, avatarSprites.Length)];
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Random.Range(0, 2) on ints yields 0 or 1, so each axis turns by 0 or 180 degrees.
        transform.localEulerAngles = new Vector3(Random.Range(0, 2), Random.Range(0, 2), Random.Range(0, 2)) * 180;
        transform.localPosition = pos;
    }
}
