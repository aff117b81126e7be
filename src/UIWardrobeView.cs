/*
 * Runs a horizontal snapping carousel of accessories. PlaceItems builds a leading none tile plus
 * contentCount tiles 250 units apart under panel, and LoadImages fills in their sprites and lock
 * overlays. Each frame after that, Update finds the tile nearest center, eases it to full scale
 * and the rest to scaleSize, and glides panel so that tile is centred unless a drag is in
 * progress. When the carousel settles on a new tile, WardrobeController.ShowAccessory receives its
 * carousel index, where 0 is the none tile and accessory i sits at i + 1.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIWardrobeView : MonoBehaviour
{
    public RectTransform panel;

    /// <summary>
    /// Tile images in carousel order, so accessory i lives at slot i + 1.
    /// </summary>
    private Image[] items;
    public GameObject prefab;
    [HideInInspector]
    public bool isActive;
  
    private float[] distance;
    private bool dragging = false;
    /// <summary>
    /// Spacing between neighbouring tiles, taken once in InitializeScale. A panel x of -index *
    /// itemDistance centres tile index.
    /// </summary>
    private int itemDistance;
    private int minItemNum;
    private int index;
    /// <summary>
    /// Last index handed to the controller, so that ShowAccessory fires once per newly settled
    /// tile.
    /// </summary>
    private int setIndex;
  
    private float delta;
    private float previous;
    private bool hasSet;
    private bool isInitialized;

    public int contentCount = 10;

    private float scaleSize = 0.5f;

    public RectTransform center;
    public Sprite imgLocked;
    public Sprite noneSprite;

    public Text txtName;
    public Text txtPrice;

    public Text txtMultiplier;
    public Text txtGem;

    private WardrobeController controller;

    private void Start()
    {
        controller = GetComponent<WardrobeController>();

        previous = panel.position.x;
        panel.anchoredPosition = Vector2.zero;

        index = 0;
    }

    /// <summary>
    /// Must run before LoadImages and UnlockedItem, which read items and each tile's first child,
    /// the lock icon made here. It clears the passed list and refills it in the same order as
    /// items, and it enables Update through InitializeScale.
    /// </summary>
    public void PlaceItems(List<RectTransform> transforms)
    {
        transforms.Clear();
        transforms.Capacity = contentCount;

        items = new Image[contentCount + 1];

        RectTransform noneItem = (Instantiate(prefab)).GetComponent<RectTransform>();
        noneItem.SetParent(panel);
        noneItem.localPosition = Vector2.zero;
        items[0] = noneItem.GetComponent<Image>();
        items[0].sprite = noneSprite;
        items[0].GetComponent<Image>().color = new Color(0.2f, 0.93f, 0.71f, 1f);

        transforms.Add(noneItem);

        for (int i = 0; i < contentCount; i++)
        {
            RectTransform item = (Instantiate(prefab)).GetComponent<RectTransform>();
            // The lock overlay is a second prefab instance parented to the tile, sized 100 by 100
            // and centred on it.
            RectTransform lockIcon = (Instantiate(prefab)).GetComponent<RectTransform>();

            item.SetParent(panel);
            item.localPosition = new Vector2(250 * (i + 1), 0);

            lockIcon.SetParent(item.transform);
            lockIcon.name = "icon locked";
            lockIcon.anchoredPosition = Vector2.zero;

            lockIcon.sizeDelta = Vector2.one * 100;
            lockIcon.GetComponent<Image>().color = new Color(0.2f, 0.93f, 0.71f, 1f);
            items[i + 1] = item.GetComponent<Image>();

            transforms.Add(item);
        }

        InitializeScale();
    }

    public void LoadImages(List<GDES_AccessoryData> accessories,
        List<RectTransform> transforms)
    {
        // accessories needs at least contentCount entries, matched by position to tiles 1 to
        // contentCount.
        for (int i = 0; i < contentCount; i++)
        {
            ResourceManager resource = ResourceManager.LoadResource(accessories[i].resource_name);
            Sprite sprite = resource.Get<Sprite>(accessories[i].sprite_name);

            items[i + 1].sprite = sprite;

            if (accessories[i].unlocked == false)
            {
                items[i + 1].color = new Color(0.2f, 0.2f, 0.2f, 1f);

                transforms[i + 1].GetChild(0).gameObject.SetActive(true);
                transforms[i + 1].GetChild(0).GetComponent<Image>().sprite = imgLocked;
            }

            else
            {
                items[i + 1].color = Color.white;
                transforms[i + 1].GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void ResizeTransform(List<RectTransform> transforms, float size)
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            // The none tile keeps a fixed size of 150, and every other tile takes size.
            transforms[i].sizeDelta = i == 0 ? (Vector2.one) * 150 : (Vector2.one) * size;
        }
    }

    /// <summary>
    /// index is the accessory index, so tile index + 1 changes. It turns white with its overlay
    /// hidden when unlocked, or darkens and shows the lock sprite when locked.
    /// </summary>
    public void UnlockedItem(List<RectTransform> transforms, int index, bool unlocked)
    {
        if (unlocked == true)
        {
            items[index + 1].color = Color.white;
            transforms[index + 1].GetChild(0).gameObject.SetActive(false);
        }

        else
        {
            items[index + 1].color = new Color(0.2f, 0.2f, 0.2f, 1f);

            transforms[index + 1].GetChild(0).gameObject.SetActive(true);
            transforms[index + 1].GetChild(0).GetComponent<Image>().sprite = imgLocked;
        }
    }

    public void ToggleBonusText(bool enable)
    {
        txtMultiplier.gameObject.SetActive(enable);
    }

    public void SetMultiplier(string multiplier)
    {
        txtMultiplier.text = multiplier;
    }

    public void SetTextGem(int value)
    {
        txtGem.text = Number.FormatTruncated(value);
    }

    private void InitializeScale()
    {
        int length = items.Length;
        distance = new float[length];

        itemDistance = (int)(Mathf.Abs(items[1].GetComponent<RectTransform>().anchoredPosition.x -
            items[0].GetComponent<RectTransform>().anchoredPosition.x));

        for (int i = 0; i < items.Length; i++)
        {
            items[i].GetComponent<RectTransform>().localScale = Vector2.one * scaleSize;
        }

        isInitialized = true;
    }

    private void Update()
    {
        if (isInitialized == true)
        {
            for (int i = 0; i < items.Length; i++)
            {
                distance[i] = Mathf.Abs(center.transform.position.x - items[i].transform.position.x);
            }

            float minDistanceItem = Mathf.Min(distance);

            delta = (panel.position.x - previous);
            previous = panel.position.x;

            for (int i = 0; i < items.Length; i++)
            {
                // On an exact tie, every matching tile grows and the later one becomes the
                // selection.
                if (minDistanceItem == distance[i])
                {
                    minItemNum = i;
                    index = i;

                    Vector2 scale = items[i].GetComponent<RectTransform>().localScale;

                    items[i].GetComponent<RectTransform>().localScale =
                        Vector2.Lerp(scale, Vector2.one, Time.deltaTime * 10f);
                }

                else
                {
                    Vector2 scale = items[i].GetComponent<RectTransform>().localScale;

                    items[i].GetComponent<RectTransform>().localScale =
                        Vector2.Lerp(scale, Vector2.one * scaleSize, Time.deltaTime * 10f);
                }
            }

            if (!dragging)
            {
                // Snapping waits while dragging. For index 3 with spacing 250, the panel eases
                // toward x = -750.
                LerpToItem(minItemNum * -itemDistance, index);

                // delta is the panel's movement since the previous frame. The controller is told
                // only once delta is below 1 and the tile differs from the last one reported.
                if (delta < 1 && index != setIndex)
                {
                    controller.ShowAccessory(index);

                    setIndex = index;
                }
            }
        }
    }

    public Text txtButtonStatus;
    public GameObject lockedGo;
    public GameObject playGO;

    public void SetName(string name)
    {
        txtName.text = name;
    }

    public void SetPrice(int price)
    {
        txtPrice.text = price.ToString();
    }

    public void SetButtonStatus(bool unlocked)
    {
        lockedGo.SetActive(unlocked == false ? true : false);
        playGO.SetActive(unlocked == false ? false : true);
    }

    /// <summary>
    /// Moves the panel at once without easing. index is a carousel index, so pass accessory + 1 to
    /// land on an accessory.
    /// </summary>
    public void JumpToItem(int index)
    {
        int position = index * -itemDistance;
        panel.anchoredPosition = new Vector2(position, panel.anchoredPosition.y);
    }

    private void LerpToItem(int position, int idx)
    {
        // Each call covers a Time.deltaTime * 15 share of the remaining gap, so the panel slows as
        // it nears the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 15f);
        panel.anchoredPosition = new Vector2(newX, panel.anchoredPosition.y);

        float delta = (center.transform.position - items[idx].transform.position).sqrMagnitude;

        if (delta <= 10f)
        {

        }
    }

    /// <summary>
    /// While dragging is set, Update keeps rescaling tiles but stops snapping and reporting
    /// selections.
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
