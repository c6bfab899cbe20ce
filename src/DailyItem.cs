/*
 * Shows one day's entry in a daily list: SetUp fills the name, content, avatar and done marker,
 * UpdateValue changes the content text, and OnDone relabels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyItem : MonoBehaviour
{
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtContent;
    [SerializeField]
    Image avatar;
    [SerializeField]
    GameObject dailyDone;

    public int DayIndex { get; set; }

    public void SetUp(string dayName, string content, Sprite s, bool isDone)
    {
        txtName.text = dayName;
        txtContent.text = content;
        txtContent.gameObject.SetActive(!string.IsNullOrEmpty(content));

        avatar.sprite = s;
        dailyDone.SetActive(isDone);
    }

    public void OnDone()
    {
        // DayIndex must be set first, otherwise the label reads DAY 0.
        txtName.text = "DAY " + DayIndex;
        dailyDone.SetActive(true);
    }

    public void UpdateValue(string content)
    {
        txtContent.text = content;
    }
}
