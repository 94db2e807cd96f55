/*
 * Builds a horizontal carousel of heroes and keeps it centred on one of them. In select mode Start
 * creates every hero; otherwise it creates only the stored hero and turns the ScrollRect off. Each
 * FixedUpdate then picks the item nearest the centre, scales the items by their distance and eases
 * the content toward Selected. Scrolling and the click handlers set the flags that FixedUpdate
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Scroll : MonoBehaviour
{
    private int Count;
    /// <summary>
    /// Set through Scrolling. While true, FixedUpdate leaves the content position alone.
    /// </summary>
    private bool isScrolling;
    /// <summary>
    /// Set by LClick and RClick to hold Selected fixed until the content has eased to within 6
    /// units of that item.
    /// </summary>
    private bool isPressed;

    public GameObject SC;
    public GameObject[] Heroes;
    public GameObject tName;
    GameObject[] List;
    RectTransform Content;
    /// <summary>
    /// Index into List and into the second dimension of Local.Heroes. The click handlers and the
    /// nearest-item search keep it within 0..Count-1.
    /// </summary>
    public int Selected;
    
    void Start()
    {
        isScrolling = false;
        isPressed = false;
        Content = GetComponent<RectTransform>();
        if (MemoryCard.selectMode)
        {
            Count = Heroes.Length;
            List = new GameObject[Count];
            int i = 0;
            foreach (GameObject h in Heroes)
            {
                List[i] = Instantiate(h, transform, false);
                // Heroes are placed 500 units apart along x, in array order.
                List[i].transform.position = new Vector3(i * 500, h.transform.localPosition.y + 40, -200);
                i++;
            }
        }
        else
        {
            SC.GetComponent<ScrollRect>().enabled = false;
            Count = 1;
            List = new GameObject[Count];
            GameObject h = Heroes[MemoryCard.typeH];
            List[0] = Instantiate(h, transform, false);
            List[0].transform.position = new Vector3(0, h.transform.localPosition.y + 40, -200);
            List[0].GetComponent<Hero>().Walk(false); 
        }
    }
    private void FixedUpdate()
    {
        if (MemoryCard.selectMode)
        {
            float distance = float.MaxValue;
            for (int i = 0; i < Count; i++)
            {
                // Item i's distance from the centre, which is zero when the content offset exactly
                // cancels the item's local x.
                float projectDistance = Mathf.Abs(Content.anchoredPosition.x + List[i].transform.localPosition.x);
                if (isPressed && i == Selected && projectDistance < 6f)
                    isPressed = false;
                if (projectDistance < distance && !isPressed)
                {
                    distance = projectDistance;
                    Selected = i;
                }
                // Closer items grow larger. A distance of 800 gives 0.5, and 2000 or more hits the
                // 0.2 floor. Anything under 400 caps at 1, including zero, whose infinite quotient
                // also clamps to 1.
                float scale = Mathf.Clamp(400 / projectDistance, 0.2f, 1);
                List[i].transform.localScale = new Vector2(
                    Mathf.SmoothStep(List[i].transform.localScale.x, scale, 6f * Time.fixedDeltaTime),
                    Mathf.SmoothStep(List[i].transform.localScale.y, scale, 6f * Time.fixedDeltaTime));
            }
            // Writes the label only when the name differs.
            if (tName.GetComponent<Text>().text != Local.Heroes[Local.Lang,Selected])
                tName.GetComponent<Text>().text = Local.Heroes[Local.Lang, Selected];
        }
        if (isScrolling) return;
        // Eases the content toward minus the selected item's x, so that item settles at distance
        // zero.
        float posX = Mathf.SmoothStep(Content.anchoredPosition.x, -List[Selected].transform.localPosition.x, 10f * Time.fixedDeltaTime);
        Content.anchoredPosition = new Vector2(posX, Content.anchoredPosition.y);
    }

    public void Scrolling(bool scroll)
    {
        isScrolling = scroll; 
    }
    public void LClick()
    {
        // Stops at the first item. Setting isPressed keeps the nearest-item search from switching
        // straight back.
        if (Selected > 0)
        {
            Selected--;
            isPressed = true;
            tName.GetComponent<Text>().text = Local.Heroes[Local.Lang, Selected];
        }
    }
    public void RClick()
    {
        if (Selected < Count - 1) 
        {
            Selected++;
            isPressed = true;
            tName.GetComponent<Text>().text = Local.Heroes[Local.Lang, Selected];
        }
    }
}
