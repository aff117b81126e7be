/*
 * Builds, sizes and dresses a sprite monster from body-part transforms, and tracks minion objects
 * for it. Awake reads saved size ceilings and current sizes from PreviewLabs.PlayerPrefs, rolling
 * random ceilings and default sizes first if none are saved. It then loads the part sprites from a
 * ResourceManager and clears the accessory slots. Sizes flow from PlayerPrefs into
 * currentBodySize/currentLegSize, then into Resize or ResizeUpgrade, which scale the parts and
 * re-place them from anchor transforms. PlaceEyes builds new eyes from the sprite source, sorting
 * layer and material left by LoadSprite, SetSortingLayer and SetMaterial, so those should run
 * first.
 */
using GameDataEditor;
using PreviewLabs;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager : EMonoBehaviour
{
	public string resourceName;

	/// <summary>
	/// Inspector-tunable sizes that UpdateSize feeds to Resize every frame while visible. Resize
	/// and ResizeUpgrade overwrite them when asked to save.
	/// </summary>
	[RangeAttribute(1.0f, 1.5f)]
	public float bodyWidth = 1;

	[RangeAttribute(0.65f, 1.5f)]
	public float bodyHeight = 1;

	[RangeAttribute(0.5f, 1.5f)]
	public float legWidth = 1;

	[RangeAttribute(1f, 3f)]
	public float legHeight = 1;

	[HideInInspector]
	public Vector2 minBodySize;
	[HideInInspector]
	public Vector2 maxBodySize;
	[HideInInspector]
	public Vector2 minLegSize;
	[HideInInspector]
	public Vector2 maxLegSize;
	/// <summary>
	/// Per-save ceilings loaded in InitMaxMonsterSize. Resize uses them as clamp maxima, and
	/// SetModelSize divides them by maxStage to get its growth step.
	/// </summary>
	public float maxBodyWidth;
	public float maxBodyHeight;
	public float maxLegWidth;
	public float maxLegHeight;
	/// <summary>
	/// Both the divisor for each growth step and the stage period at which SetModelSize skips
	/// growth.
	/// </summary>
	public float maxStage = 150f;

	/// <summary>
	/// Added after clamping in Resize only, so a size can exceed its ceiling by this amount.
	/// </summary>
	public Vector2 bodySizeOffset;
	public Vector2 legSizeOffset;
	/// <summary>
	/// In-memory copy of the saved BodyWidth/BodyHeight and LegWidth/LegHeight values, refreshed by
	/// LoadModelSize.
	/// </summary>
	public Vector2 currentBodySize;
	public Vector2 currentLegSize;

	public Transform upperBodyParent;
	public Transform headSprite;
	public Transform hair;
	public Transform hairSprite;
	public Transform hairAnchor;
	public Transform eyes;
	public Transform face;
	public Transform mouth;
	public Transform upperBodySprite;
	public Transform upperBodyAnchor;
	public Transform lowerBodySprite;
	public Transform lowerBodyAnchor;
	public Transform butt;
	public Transform buttSprite;
	public Transform leftButtAnchor;
	public Transform rightButtAnchor;
	public Transform leftFoot;
	public Transform leftFootSprite;
	public Transform leftFootAnchor;
	public Transform leftHeelSprite;
	public Transform rightFoot;
	public Transform rightFootSprite;
	public Transform rightHeelSprite;
	public Transform topSlot;
	public Transform bodySlot;
	public Transform leftFootSlot;
	public Transform rightFootSlot;
	public Transform shadow;

	public GDES_MonsterModelData modelData;
	public GDES_EyePatternData eyePatternData;
	/// <summary>
	/// Keyed by slot name ("Top", "Body", "Feet", "Eye"), holding at most one accessory per slot.
	/// </summary>
	public Dictionary<string, GDES_AccessoryData> accessories = new Dictionary<string, GDES_AccessoryData>();

	/// <summary>
	/// Base sorting order last passed to SetSortingLayer. Child renderers keep their offset from it
	/// when the base changes.
	/// </summary>
	private int currentSortingOrder;
	private string sortingLayerName;
	private ResourceManager rm;

	public Material currentMaterial;

	public bool showShadow = false;
	public bool debugEnabled = false;
	public bool isFootEquipped = false;

	/// <summary>
	/// Holds the EyeSlot transform of each generated eye. Its parent is the "Eye" holder that is
	/// positioned and scaled.
	/// </summary>
	private List<Transform> eyeTransforms = new List<Transform>();
	/// <summary>
	/// Per-type queues of minion objects: registration appends, and unregistration takes from the
	/// front.
	/// </summary>
	private Dictionary<NMinionType, List<GameObject>> MinionMap = new Dictionary<NMinionType, List<GameObject>>();
	private Dictionary<NMinionType, List<GameObject>> MinionUpgradeMap = new Dictionary<NMinionType, List<GameObject>>();
	private int _minionCounts;

	/// <summary>
	/// Packs each queue's count into a 3-bit field in dictionary enumeration order. For example,
	/// counts 2 and 5 give 2 | (5 &lt;&lt; 3) = 42. A count above 7 overlaps the next field, and
	/// the shift is masked to 0–31, so fields wrap after the eleventh key. The setter's value is
	/// overwritten by the next get.
	/// </summary>
	public int minionCounts
	{
		get
		{
			var counts = 0;
			var idx = 0;

			foreach (KeyValuePair<NMinionType, List<GameObject>> pair in MinionMap)
			{
				counts |= pair.Value.Count << ((idx * 3) & 31);
				idx++;
			}
			_minionCounts = counts;
			return _minionCounts;
		}
		set
		{
			_minionCounts = value;
		}
	}

	/// <summary>
	/// Ceilings are loaded before sizes, though neither is applied to the sprites here.
	/// SetRenderQueue writes sharedMaterial, so the queue change reaches every renderer sharing
	/// those materials. At this point eyeTransforms is empty, so clearing "Eye" touches no sprites.
	/// </summary>
	private void Awake()
	{
		InitMaxMonsterSize();
		InitMonsterSize();
		LoadSprite (resourceName);
		SetRenderQueue(3002);
		ClearAccessories ();
	}

	/// <summary>
	/// Defaults are written only when a key is missing, so growth saved by SetModelSize survives
	/// restarts.
	/// </summary>
	private void InitMonsterSize()
	{
		if (!PreviewLabs.PlayerPrefs.HasKey("BodyWidth"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("BodyWidth", 1f);
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("BodyHeight"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("BodyHeight", 0.8f);
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("LegWidth"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("LegWidth", 1f);
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("LegHeight"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("LegHeight", 1f);
		}
		LoadModelSize();
	}

	/// <summary>
	/// Each ceiling is rolled at most once and then persisted, giving every save its own fixed
	/// maximum. Later runs just read the stored values.
	/// </summary>
	private void InitMaxMonsterSize()
	{
		if (!PreviewLabs.PlayerPrefs.HasKey("MaxBodyWidth"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("MaxBodyWidth", UnityEngine.Random.Range(1.15f, 1.25f));
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("MaxBodyHeight"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("MaxBodyHeight", UnityEngine.Random.Range(1f, 1.2f));
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("MaxLegWidth"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("MaxLegWidth", 1f);
		}
		if (!PreviewLabs.PlayerPrefs.HasKey("MaxLegHeight"))
		{
			PreviewLabs.PlayerPrefs.SetFloat("MaxLegHeight", UnityEngine.Random.Range(1f, 1.3f));
		}
		if (PreviewLabs.PlayerPrefs.HasKey("MaxBodyWidth"))
		{
			maxBodyWidth = PreviewLabs.PlayerPrefs.GetFloat("MaxBodyWidth");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("MaxBodyHeight"))
		{
			maxBodyHeight = PreviewLabs.PlayerPrefs.GetFloat("MaxBodyHeight");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("MaxLegWidth"))
		{
			maxLegWidth = PreviewLabs.PlayerPrefs.GetFloat("MaxLegWidth");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("MaxLegHeight"))
		{
			maxLegHeight = PreviewLabs.PlayerPrefs.GetFloat("MaxLegHeight");
		}
	}

	/// <summary>
	/// Gives every NMinionType value an empty list, so minionCounts reserves a field for each type.
	/// Objects held before the reset are dropped from tracking but not destroyed.
	/// </summary>
	public void InitMinionMap()
	{
		MinionMap.Clear();
		foreach (NMinionType minion in Enum.GetValues(typeof(NMinionType)))
		{
			MinionMap.Add(minion, new List<GameObject>());
		}

		MinionUpgradeMap.Clear();
		foreach (NMinionType minion in Enum.GetValues(typeof(NMinionType)))
		{
			MinionUpgradeMap.Add(minion, new List<GameObject>());
		}
	}

	/// <summary>
	/// Creates the type's list on demand, so registering does not depend on InitMinionMap.
	/// </summary>
	public void RegisterMinion(NMinionType type, GameObject go)
	{
		if (!MinionMap.ContainsKey(type))
		{
			List<GameObject> list = new List<GameObject>();
			MinionMap.Add(type, list);
		}
		MinionMap[type].Add(go);
	}

	/// <summary>
	/// Removes and returns the oldest registered object, or null when the type is absent or empty.
	/// The object itself is not destroyed.
	/// </summary>
	public GameObject UnRegisterMinion(NMinionType type)
	{
		GameObject removed = null;

		if (MinionMap.ContainsKey(type) && (MinionMap[type].Count > 0))
		{
			removed = MinionMap[type][0];
			MinionMap[type].RemoveAt(0);
		}

		return removed;
	}

	public void RegisterUpgradeMinion(NMinionType type, GameObject go)
	{
		if (!MinionUpgradeMap.ContainsKey(type))
		{
			List<GameObject> list = new List<GameObject>();
			MinionUpgradeMap.Add(type, list);
		}
		MinionUpgradeMap[type].Add(go);
	}

	public GameObject UnRegisterUpgradeMinion(NMinionType type)
	{
		GameObject removed = null;

		if (MinionUpgradeMap.ContainsKey(type) && (MinionUpgradeMap[type].Count > 0))
		{
			removed = MinionUpgradeMap[type][0];
			MinionUpgradeMap[type].RemoveAt(0);
		}

		return removed;
	}

	/// <summary>
	/// Returns the live list, so caller edits change the map. An unknown type yields a fresh empty
	/// list that is not stored.
	/// </summary>
	public List<GameObject> GetMinionMapList(NMinionType type)
	{
		if (MinionMap.ContainsKey(type))
			return MinionMap[type];

		return new List<GameObject>();
	}

	public List<GameObject> GetMinionUpgradeMapList(NMinionType type)
	{
		if (MinionUpgradeMap.ContainsKey(type))
			return MinionUpgradeMap[type];

		return new List<GameObject>();
	}

	/// <summary>
	/// Includes inactive children, so hidden parts also move to the layer.
	/// </summary>
	public void SetLayer(int layer)
    {
        Transform[] list = gameObject.GetComponentsInChildren<Transform>(true);
        gameObject.layer = layer;
        for(int i = 0; i < list.Length; i++)
        {
            list[i].gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Shifts each renderer by its offset from the previous base to keep relative order. For
    /// example, with a base of 0, an eye at 1 and a new order of 10, the eye becomes 11. Inactive
    /// renderers are included.
    /// </summary>
    public void SetSortingLayer(string name, int order)
    {
        SpriteRenderer[] list = GetComponentsInChildren<SpriteRenderer>(true);
        foreach(SpriteRenderer item in list)
        {
            if(item != null)
            {
                int offset = item.sortingOrder - currentSortingOrder;
                item.sortingOrder = order + offset;
                item.sortingLayerName = name;
                item.gameObject.layer = gameObject.layer;
            }
        }
        // The shadow is placed last and pinned to -1000 so it stays behind the body parts in the
        // new layer.
        Renderer shadowRenderer = shadow.GetComponentInChildren<Renderer>();
        if(shadowRenderer != null)
        {
            shadowRenderer.sortingLayerName = name;
            shadowRenderer.sortingOrder = -1000;
        }
        sortingLayerName = name;
        currentSortingOrder = order;
    }

    public void SetRenderQueue(int value)
    {
        // Only active renderers are found here, because no includeInactive argument is passed.
        Renderer[] list = GetComponentsInChildren<Renderer>();
        for(int i = 0; i < list.Length; i++)
        {
            list[i].sharedMaterial.renderQueue = value;
        }
    }

    public void SetTintColor(Color color)
    {
        SpriteRenderer[] images = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer item in images)
        {
            if (item != null)
            {
                item.color = color;
            }
        }
    }

    /// <summary>
    /// With saveMaterial, the material is also kept for eye renderers that PlaceEyes creates later.
    /// </summary>
    public void SetMaterial(Material material, bool saveMaterial = false)
    {
        SpriteRenderer[] images = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer item in images)
        {
            if (item != null)
            {
                item.sharedMaterial = material;
            }
        }
        if(saveMaterial)
        {
            currentMaterial = material;
        }
    }

	/// <summary>
	/// Keys that are missing leave the current component unchanged.
	/// </summary>
	private void LoadModelSize()
	{
		if (PreviewLabs.PlayerPrefs.HasKey("BodyWidth"))
		{
			currentBodySize.x = PreviewLabs.PlayerPrefs.GetFloat("BodyWidth");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("BodyHeight"))
		{
			currentBodySize.y = PreviewLabs.PlayerPrefs.GetFloat("BodyHeight");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("LegWidth"))
		{
			currentLegSize.x = PreviewLabs.PlayerPrefs.GetFloat("LegWidth");
		}
		if (PreviewLabs.PlayerPrefs.HasKey("LegHeight"))
		{
			currentLegSize.y = PreviewLabs.PlayerPrefs.GetFloat("LegHeight");
		}
	}

	/// <summary>
	/// Grows only on stages divisible by 5 that are not multiples of maxStage. For example, stage
	/// 10 grows, while 7 and 150 do not. Each step adds ceiling / maxStage, so a 1.2 ceiling adds
	/// 0.008. A component is skipped only when it is an exact multiple of maxStage, such as 0.
	/// </summary>
	public void SetModelSize(int stage)
	{
		if (stage % 5 == 0 && stage % maxStage != 0)
		{
			if (currentBodySize.x % maxStage != 0f)
			{
				currentBodySize.x += maxBodyWidth / maxStage;
			}
			if (currentBodySize.y % maxStage != 0f)
			{
				currentBodySize.y += maxBodyHeight / maxStage;
			}
			if (currentLegSize.x % maxStage != 0f)
			{
				currentLegSize.x += maxLegWidth / maxStage;
			}
			if (currentLegSize.y % maxStage != 0f)
			{
				currentLegSize.y += maxLegHeight / maxStage;
			}

			// The sizes are persisted and then read back, so the in-memory and saved sizes match
			// before they are applied.
			PreviewLabs.PlayerPrefs.SetFloat("BodyWidth", currentBodySize.x);
			PreviewLabs.PlayerPrefs.SetFloat("BodyHeight", currentBodySize.y);
			PreviewLabs.PlayerPrefs.SetFloat("LegWidth", currentLegSize.x);
			PreviewLabs.PlayerPrefs.SetFloat("LegHeight", currentLegSize.y);
			LoadModelSize();

			// ResizeUpgrade applies these values without clamping or offsets, so here the ceilings
			// only set the step size.
			ResizeUpgrade(currentBodySize, currentLegSize, true);
		}
	}

    /// <summary>
    /// Sizes come from the saved values rather than the model. Resize clamps them, and the model
    /// supplies only the eye pattern. saveModel is forwarded so the sizes and eye pattern are
    /// stored alongside the model.
    /// </summary>
    public void LoadModel(GDES_MonsterModelData model, bool saveModel = false)
    {
		LoadModelSize();
		Resize(currentBodySize, currentLegSize, saveModel);
        PlaceEyes(model.eye_pattern, saveModel);
		if (saveModel)
        {
            modelData = model;
        }
    }

    /// <summary>
    /// On failure the method logs and returns before touching any sprite, leaving rm null.
    /// PlaceEyes reads its "eye" sprite from rm when it creates eyes.
    /// </summary>
    public void LoadSprite(string path, bool savePath = false)
    {
        rm = ResourceManager.LoadResource(path);
        if(rm == null)
        {
            Debug.LogError("cannot load resource");
            return;
        }

        Sprite headImage = rm.Get<Sprite>("head");
        headSprite.GetComponent<SpriteRenderer>().sprite = headImage;

        Sprite upperBodyImage = rm.Get<Sprite>("upperbody");
        upperBodySprite.GetComponent<SpriteRenderer>().sprite = upperBodyImage;

        Sprite lowerBodyImage = rm.Get<Sprite>("lowerbody");
        lowerBodySprite.GetComponent<SpriteRenderer>().sprite = lowerBodyImage;

        Sprite buttImage = rm.Get<Sprite>("butt");
        buttSprite.GetComponent<SpriteRenderer>().sprite = buttImage;

        Sprite footImage = rm.Get<Sprite>("foot");
        leftFootSprite.GetComponent<SpriteRenderer>().sprite = footImage;

        Sprite heelImage = rm.Get<Sprite>("heel");
        leftHeelSprite.GetComponent<SpriteRenderer>().sprite = heelImage;

        // Both feet share one foot and one heel sprite. Resize mirrors the right side with a
        // negative x scale.
        rightFootSprite.GetComponent<SpriteRenderer>().sprite = footImage;
        rightHeelSprite.GetComponent<SpriteRenderer>().sprite = heelImage;
        if (savePath)
        {
            resourceName = path;
        }
    }

    /// <summary>
    /// Each Vector4 gives an eye's holder position (x, y) and scale (z, w). Eyes from earlier calls
    /// are reused, new ones are created as needed, and any beyond the pattern's count are
    /// destroyed.
    /// </summary>
    public void PlaceEyes(GDES_EyePatternData pattern, bool savePattern = false)
    {
        List<Vector4> eyeParams = pattern.eye_params;
        int idx = 0;
        for(; idx < eyeParams.Count; idx++)
        {
            if(idx >= eyeTransforms.Count)
            {
                GameObject eyeGO;
                GameObject eyeSlotGO;

                eyeGO = new GameObject("Eye");
                eyeSlotGO = new GameObject("EyeSlot");
                eyeSlotGO.transform.parent = eyeGO.transform;
                eyeGO.transform.parent = eyes;

                eyeTransforms.Add(eyeSlotGO.transform);
                // For a two-eye pattern the eye sprite goes on an existing child of eyes, and the
                // new Eye object gets no renderer. For other counts the renderer is added to the
                // new Eye object, which is left active only for two-eye patterns.
                SpriteRenderer rend = eyeParams.Count == 2 ? eyes.GetChild(idx).GetComponent<SpriteRenderer>() : eyeGO.AddComponent<SpriteRenderer>();
                rend.sprite = rm.Get<Sprite>("eye");

                rend.sortingLayerName = sortingLayerName;
                rend.sortingOrder = currentSortingOrder + 1;
                rend.sharedMaterial = currentMaterial;
                rend.gameObject.SetActive(eyeParams.Count == 2 ? true : false);

                // The slot renderer sits one order above the eye sprite. It is where "Eye"
                // accessories are drawn.
                rend = eyeSlotGO.AddComponent<SpriteRenderer>();
                rend.sortingOrder = currentSortingOrder + 2;
                rend.sharedMaterial = currentMaterial;
            }
            eyeTransforms[idx].parent.localPosition = new Vector2(eyeParams[idx].x, eyeParams[idx].y);
            eyeTransforms[idx].parent.localScale = new Vector2(eyeParams[idx].z, eyeParams[idx].w);
        }
        // RemoveAt shifts the later items down to idx, so the loop ends once the list has shrunk
        // to the pattern's count.
        while(idx < eyeTransforms.Count)
        {
            Destroy(eyeTransforms[idx].parent.gameObject);
            eyeTransforms.RemoveAt(idx);
        }
        if(savePattern)
        {
            eyePatternData = pattern;
        }
    }

    public void RemoveEyes()
    {
        // Walks backwards so that each RemoveAt leaves the indices not yet visited unchanged.
        for(int i = eyeTransforms.Count - 1; i >= 0; i--)
        {
            Destroy(eyeTransforms[i].parent.gameObject);
			eyeTransforms.RemoveAt(i);
        }
    }

    public void ShowFace(bool enabled)
    {
        face.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// The entry is recorded even when the target maps to no slots. A new resource is loaded on
    /// every call.
    /// </summary>
    public void PlaceAccessory(GDES_AccessoryData accessory)
    {
        List<Transform> targetSlots = GetTransformsByName(accessory.target);
        if (!accessories.ContainsKey(accessory.target))
        {
            accessories.Add(accessory.target, accessory);
        }
        else
        {
            accessories[accessory.target] = accessory;
        }
		if (accessory.target.Equals ("Feet")) {
			isFootEquipped = true;
		}
        ResourceManager rm = ResourceManager.LoadResource(accessory.resource_name);
        // one_eyed first clears every slot and then fills only the first. For "Eye" that is the
        // first eye slot, and for "Feet" it is the right foot.
        if (accessory.one_eyed)
        {
			if (targetSlots != null) {
				foreach (Transform trans in targetSlots) {
					var image = trans.GetComponent<SpriteRenderer> ();
					if (image != null) {
						image.sprite = null;
					}
				}
			}
			if (targetSlots != null && targetSlots.Count > 0)
				targetSlots[0].GetComponent<SpriteRenderer>().sprite = rm.Get<Sprite>(accessory.sprite_name);
        }
        else
        {
			// This branch assumes every slot has a SpriteRenderer.
			if (targetSlots != null)
			{
				foreach (Transform trans in targetSlots)
				{
					trans.GetComponent<SpriteRenderer> ().sprite = rm.Get<Sprite> (accessory.sprite_name);
					UnityEngine.Debug.Log ("acc: "+ accessory.sprite_name);
				}
			}
        }
    }

    /// <summary>
    /// An unknown target finds no slots, so only the dictionary entry and the Feet flag are
    /// affected.
    /// </summary>
    public void RemoveAccessory(string target)
    {
        List<Transform> targetSlots = GetTransformsByName(target);
		if (targetSlots != null)
		{
			foreach (Transform trans in targetSlots)
			{
				var image = trans.GetComponent<SpriteRenderer>();
				if (image != null)
				{
					image.sprite = null;
				}
			}	
		}
        if (accessories.ContainsKey(target))
        {
            accessories.Remove(target);
        }

		if (target.Equals("Feet")) {
			isFootEquipped = false;
		}

    }
	/// <summary>
	/// Covers every slot name that GetTransformsByName recognises.
	/// </summary>
	public void ClearAccessories()
	{
		RemoveAccessory("Top");
		RemoveAccessory("Body");
		RemoveAccessory("Feet");
		RemoveAccessory("Eye");
	}

    /// <summary>
    /// Returns null for any unknown name. "Eye" returns the live eyeTransforms list, not a copy, so
    /// it changes as eyes are added or removed.
    /// </summary>
    private List<Transform> GetTransformsByName(string name)
    {
        List<Transform> targetSlots = new List<Transform>();
        switch (name)
        {
            case "Top":
                {
                    targetSlots.Add(topSlot);
                    break;
                }
            case "Body":
                {
                    targetSlots.Add(bodySlot);
                    break;
                }
            case "Feet":
                {
                    targetSlots.Add(rightFootSlot);
                    targetSlots.Add(leftFootSlot);
                    break;
                }
            case "Eye":
                {
                    targetSlots = eyeTransforms;
                    break;
                }
            default:
                {
                    return null;
                }
        }
        return targetSlots;
    }
    /// <summary>
    /// Visibility drives debugEnabled, which in turn controls whether Update reapplies sizes each
    /// frame.
    /// </summary>
    private void OnBecameVisible()
    {
        debugEnabled = true;
    }

    private void OnBecameInvisible()
    {
        debugEnabled = false;
    }

	/// <summary>
	/// Applies sizes as given, with no clamp or offset. Scales are set before any positions are
	/// read, and each part is placed from anchor positions read at that moment, so reordering these
	/// steps can change where parts land.
	/// </summary>
	public void ResizeUpgrade(Vector2 bodySize, Vector2 legSize, bool saveSizes = false)
	{
		lowerBodySprite.localScale = new Vector2(bodySize.x, bodySize.y);
		buttSprite.localScale = new Vector2(bodySize.x, buttSprite.localScale.y);

		leftFootSprite.localScale = new Vector2(legSize.x, legSize.y);
		// The negative x mirrors the right foot, which shares the left foot's sprite.
		rightFootSprite.localScale = new Vector2(-legSize.x, legSize.y);

		leftHeelSprite.localScale = new Vector2(legSize.x, leftHeelSprite.localScale.y);
		rightHeelSprite.localScale = new Vector2(-legSize.x, rightHeelSprite.localScale.y);
		leftFoot.position = new Vector3(leftButtAnchor.position.x, leftFoot.position.y, 0);

		rightFoot.position = new Vector3(rightButtAnchor.position.x, rightFoot.position.y, 0);

		butt.position = new Vector3(butt.position.x, leftFootAnchor.position.y, 0);
		Vector3 bottomPosition = new Vector3(buttSprite.position.x, buttSprite.position.y, 0);
		lowerBodySprite.position = bottomPosition;

		// The head, mouth and shadow scale uniformly with body width, so body height never
		// stretches them.
		headSprite.localScale = new Vector2(bodySize.x, bodySize.x);
		upperBodySprite.localScale = new Vector2(bodySize.x, upperBodySprite.localScale.y);
		Vector3 upperPosition = new Vector3(lowerBodyAnchor.position.x, lowerBodyAnchor.position.y, 0);
		upperBodyParent.position = upperPosition;

		hair.position = hairAnchor.position;
		face.position = upperBodyAnchor.position;

		mouth.localScale = new Vector2(bodySize.x, bodySize.x);

		shadow.localScale = new Vector3(bodySize.x, bodySize.x, bodySize.x);

		if (saveSizes)
		{
			bodyWidth = bodySize.x;
			bodyHeight = bodySize.y;
			legWidth = legSize.x;
			legHeight = legSize.y;
		}
	}
    /// <summary>
    /// Clamps each size into its range and then adds the offset. For example, a width of 1.3 with a
    /// 1.2 ceiling and a 0.05 offset gives 1.25. Because maxLegWidth defaults to 1, leg width
    /// usually ends as 1 plus the offset. The values saved here already include the offset.
    /// </summary>
    public void Resize(Vector2 bodySize, Vector2 legSize, bool saveSizes = false)
    {
		bodySize.x = Mathf.Clamp (bodySize.x, 1f, maxBodyWidth) + bodySizeOffset.x;
        bodySize.y = Mathf.Clamp(bodySize.y, 0.8f, maxBodyHeight) + bodySizeOffset.y;
        legSize.x = Mathf.Clamp(legSize.x, 1f, maxLegWidth) + legSizeOffset.x;
        legSize.y = Mathf.Clamp(legSize.y, 1f, maxLegHeight) + legSizeOffset.y;
        lowerBodySprite.localScale = new Vector2(bodySize.x, bodySize.y);
        buttSprite.localScale = new Vector2(bodySize.x, buttSprite.localScale.y);

        leftFootSprite.localScale = new Vector2(legSize.x, legSize.y);
        rightFootSprite.localScale = new Vector2(-legSize.x, legSize.y);

        leftHeelSprite.localScale = new Vector2(legSize.x, leftHeelSprite.localScale.y);
        rightHeelSprite.localScale = new Vector2(-legSize.x, rightHeelSprite.localScale.y);
        leftFoot.position = new Vector3(leftButtAnchor.position.x, leftFoot.position.y, 0);

        rightFoot.position = new Vector3(rightButtAnchor.position.x, rightFoot.position.y, 0);

        butt.position = new Vector3(butt.position.x, leftFootAnchor.position.y, 0);
        Vector3 bottomPosition = new Vector3(buttSprite.position.x, buttSprite.position.y, 0);
        lowerBodySprite.position = bottomPosition;

        headSprite.localScale = new Vector2(bodySize.x, bodySize.x);
        upperBodySprite.localScale = new Vector2(bodySize.x, upperBodySprite.localScale.y);
        Vector3 upperPosition = new Vector3(lowerBodyAnchor.position.x, lowerBodyAnchor.position.y, 0);
        upperBodyParent.position = upperPosition;

        hair.position = hairAnchor.position;
        face.position = upperBodyAnchor.position;

        mouth.localScale = new Vector2(bodySize.x, bodySize.x);

        shadow.localScale = new Vector3(bodySize.x, bodySize.x, bodySize.x);

        if(saveSizes)
        {
            bodyWidth = bodySize.x;
            bodyHeight = bodySize.y;
            legWidth = legSize.x;
            legHeight = legSize.y;
        }
    }

    /// <summary>
    /// Passes no save flag, so the offset is not folded back into the inspector fields and
    /// per-frame calls do not accumulate it.
    /// </summary>
    public void UpdateSize()
    {
        Resize(new Vector2(bodyWidth, bodyHeight), new Vector2(legWidth, legHeight));
    }


    /// <summary>
    /// Reapplies the inspector sizes every frame while the monster is visible, so slider edits show
    /// up live.
    /// </summary>
    private void Update()
    {
        if(debugEnabled)
        {
            UpdateSize();
        }
    }
}
