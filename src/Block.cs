/*
 * Sets up a block as normal, trap or lock through its tag and a solid collider, and animates its
 * door sprites shut or open with short size tweens.
 */
using DG.Tweening;
using UnityEngine;

public class Block : MonoBehaviour
{
    public SpriteRenderer Avatar;
    public Collider2D Col2D;

    [SerializeField] private SpriteRenderer[] doors;
    [SerializeField] private Sprite avatarSprite;

    public void SetUp(BlockType type)
    {
        Col2D.enabled = true;
        Col2D.isTrigger = false;
        switch (type)
        {
            // Any other type leaves the current tag unchanged.
            case BlockType.Normal: gameObject.tag = "NormalBlock"; break;
            case BlockType.Trap: gameObject.tag = "Trap"; break;
            case BlockType.Lock: gameObject.tag = "Lock"; break;
        }
        if (doors.Length > 0)
        {
            Vector2 doorSize = Vector2.zero;
            for (int i = 0; i < doors.Length; i++)
            {
                var door = doors[i];
                // Doors close to half the stage width plus 0.1; with StageWidth 4 each door is 2.1
                // wide.
                var doorWidth = 0.1f + (GlobalManager.Instance.StageWidth / 2);
                doorSize = new Vector2(doorWidth, doors[i].size.y);
                // Killing tweens tagged with this door first keeps repeated calls from stacking,
                // and SetTarget lets the same Kill find the new tween.
                DOTween.Kill(door);
                DOTween.To(() => door.size, x => door.size = x, doorSize, 0.1f).SetTarget(door);
            }
        }
    }

    public void Unblock()
    {
        Col2D.enabled = false;
        Vector2 doorSize = Vector2.zero;
        for (int i = 0; i < doors.Length; i++)
        {
            var door = doors[i];
            doorSize = new Vector2(0, doors[i].size.y);
            DOTween.Kill(door);
            DOTween.To(() => door.size, x => door.size = x, doorSize, 0.1f).SetTarget(door);
        }
    }

}
