/*
 * Builds a scrolling list of unrewarded offers from OfferWall.instance. Each row is a clone of a
 * template row, and each clone is placed lower by the gap between the template and its nextPos
 * marker. FillOfferItems runs on every enable and after each install or reward; it destroys the
 * old rows, rebuilds them and resizes the MUI_Scroll on anchorItems. Buttons receive their row
 * index through MUI_SetParam and pass it back to OnClickInstall and OnClickShowDescription. Icons
 * download asynchronously, and Update swaps them in once the texture arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;

/// <summary>
/// In the inspector this holds the template's parts; for each row it holds the clone's parts, found
/// by the template names, plus its offer.
/// </summary>
[System.Serializable]
public class OfferWallItemObject {
	public GameObject group;
	public GameObject button;
	public GameObject icon;
	
	public TextMesh name;
	public TextMesh installInfo;

	public GameObject descriptionButton;
	
	public GameObject nextPos;
	
	[NonSerialized]
	[HideInInspector]
	public OfferWallItem offer;
}

[System.Serializable]
public class OfferWall_List : MonoBehaviour {

	public OfferWallItemObject itemPrefab;

	public GameObject descriptionGroup = null;
	public TextMesh descriptionText = null;

	public GameObject anchorItems = null;
	public GameObject anchorCenter = null;
	
	public GameObject buttonBack = null;

	/// <summary>
	/// Rows in display order; the list index is the idx sent to that row's buttons.
	/// </summary>
	protected List<OfferWallItemObject> itemsObjects = new List<OfferWallItemObject>();

	/// <summary>
	/// posAnchorStart still being zero marks that InitAnchorItems has not run yet.
	/// </summary>
	protected Vector3 posAnchorStart = Vector3.zero;
	protected Vector3 posAnchorLocalStart = Vector3.zero;

	/// <summary>
	/// Set on enable so the first rebuild scrolls to the top; later rebuilds only clamp.
	/// </summary>
	protected bool resetScrollPos = false;

	public virtual void Start()
	{
		// The template stays hidden; only its clones are shown.
		itemPrefab.group.SetActive(false);
		itemPrefab.nextPos.SetActive(false);
		if (descriptionGroup) descriptionGroup.SetActive(false);
	}
	
	public virtual void OnEnable()
	{
		anchorItems.SetActive(true);
		if (descriptionGroup) descriptionGroup.SetActive(false);
		resetScrollPos = true;

		FillOfferItems();
	}
	/// <summary>
	/// Rows are destroyed on disable and rebuilt on the next enable.
	/// </summary>
	public virtual void OnDisable()
	{
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			GameObject.Destroy(itemsObjects[i].group);
		}
		itemsObjects.Clear();
	}
	public virtual void DestroyAllItems()
	{
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			GameObject.Destroy(itemsObjects[i].group);
		}
		itemsObjects.Clear();		
	}
	public virtual void Update()
	{
		CheckDownloadedTextures();
	}

	public virtual void InitAnchorItems()
	{
		// One row's step with depth ignored; e.g. template at y 2 and nextPos at y 1.5 give an
		// offset y of 0.5.
		Vector3 offset = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
		offset.z = 0;
		
		posAnchorStart = anchorItems.transform.position;
		// Moves the anchor half a step against offset (down 0.25 in that example). posAnchorStart
		// keeps the pre-shift position, while posAnchorLocalStart keeps the shifted one that
		// becomes the scroll origin.
		anchorItems.transform.position = anchorItems.transform.position - offset / 2f;
		posAnchorLocalStart = anchorItems.transform.localPosition;
	}

	public virtual void FillOfferItems()
	{
		int i;
		Vector3 pos;
		Vector3 offset;
		GameObject go = null;
		// Anchor setup runs only on the first fill; an anchor that truly starts at the world
		// origin would be shifted again on every fill.
		if (posAnchorStart == Vector3.zero) InitAnchorItems();
		
		for (i = 0; i < itemsObjects.Count; i++)
		{
			GameObject.Destroy(itemsObjects[i].group);
		}
		itemsObjects.Clear();
		// Scale is reset before cloning so positions are laid out unscaled until UpdateScale is
		// sent.
		anchorItems.transform.localScale = new Vector3(1, 1, 1);
	
		// The first clone sits exactly where the template is, and each next one is placed one
		// offset lower.
		pos = itemPrefab.group.transform.position;

		offset = itemPrefab.group.transform.position - itemPrefab.nextPos.transform.position;
		offset.z = 0;

		if (!OfferWall.instance)
		{
			Debug.LogError("no OfferWall.instance");
		}
		else
		{
			OfferWallItem[] offers = OfferWall.instance.GetOfferItems();
			for (i = 0; i < offers.Length; i++)
			{
				// Rewarded offers get no row, so row indexes can differ from indexes in the offers
				// array.
				if (offers[i].rewarded)
				{
					continue;
				}
				OfferWallItemObject item = new OfferWallItemObject();
				itemsObjects.Add(item);
				item.offer = offers[i];
				
				item.group = (GameObject)UnityEngine.Object.Instantiate(itemPrefab.group, pos, itemPrefab.group.transform.rotation);
				pos -= offset;
				item.group.SetActive(true);
				item.group.transform.parent = anchorItems.transform;
				
				// Parts are found by the template parts' names among the clone's direct children,
				// so those names must be unique there.
				item.button = item.group.transform.Find(itemPrefab.button.gameObject.name).gameObject;
				item.icon = item.group.transform.Find(itemPrefab.icon.gameObject.name).gameObject;
				go = item.group.transform.Find(itemPrefab.name.gameObject.name).gameObject;
				item.name = go.GetComponent<TextMesh>();
				go = item.group.transform.Find(itemPrefab.installInfo.gameObject.name).gameObject;
				item.installInfo = go.GetComponent<TextMesh>();
				item.descriptionButton = item.group.transform.Find(itemPrefab.descriptionButton.gameObject.name).gameObject;

				// Count - 1 is the index of the row just added.
				UpdateItem(item, itemsObjects.Count - 1);
			}
			pos += offset;

			anchorItems.SendMessage("UpdateScale");

			MUI_Scroll scroll = anchorItems.GetComponent<MUI_Scroll>();
			scroll.ResetOrgPos(posAnchorLocalStart);

			// resize scrollview (slightly more)
			if (itemsObjects.Count > 1)
			{
				Vector2 size = scroll.size;
				
				// Row pitch is measured from the first two clones as placed.
				offset.y = itemsObjects[0].group.transform.position.y - itemsObjects[1].group.transform.position.y;
				// Span from the first row to the last plus one pitch; e.g. 5 rows with pitch 0.5
				// give 2 + 0.5 = 2.5.
				float dist = itemsObjects[0].group.transform.position.y - itemsObjects[itemsObjects.Count - 1].group.transform.position.y + offset.y;
				
				// Visible height is taken as twice the distance from the anchor's start to
				// anchorCenter.
				float distVisible = (posAnchorStart.y - anchorCenter.transform.position.y) * 2;
				
				// Scroll range is content minus visible height plus two pitches of margin, never
				// negative; e.g. 2.5 - 2 + 1 = 1.5. Dividing by the anchor's scale converts it to
				// anchor-local units.
				size.y = Mathf.Max(dist - distVisible + offset.y * 2, 0);
				size.y = size.y / anchorItems.transform.localScale.y;
				

				scroll.SetSize(size);
			}

			scroll.SetSizeMinY(0f);
			if (resetScrollPos)
			{
				resetScrollPos = false;
				scroll.ResetScroll();
			}
			else
			{
				scroll.Clamp();
			}
			
			if (descriptionGroup) descriptionGroup.SetActive(false);
		}
	}
	
	/// <summary>
	/// Installed offers show the reward-claim text; other offers show an open-web or install
	/// prompt. Each text is formatted with the gold reward.
	/// </summary>
	public virtual void UpdateItem(OfferWallItemObject item, int idx)
	{
		item.name.text = item.offer.name;
		if (item.offer.installed)
		{
			item.installInfo.text = Trl.GetFormat("tOfferWallInfoGetReward", item.offer.goldReward.ToString());
		}
		else
		{
			if (item.offer.wwwClick)
			{
				item.installInfo.text = Trl.GetFormat("tOfferWallInfoOpenWWW", item.offer.goldReward.ToString());
			}
			else
			{
				item.installInfo.text = Trl.GetFormat("tOfferWallInfoInstall", item.offer.goldReward.ToString());
			}
		}

		// setting button text
		string buttonName = null;
		if (item.offer.installed)
		{
			buttonName = "tOfferWallButtonGetReward";
		}
		else
		{
			if (item.offer.wwwClick)
			{
				buttonName = "tOfferWallButtonOpenWWW";
			}
			else
			{
				buttonName = "tOfferWallButtonInstall";
			}
		}
		TextMesh buttonTextMesh = (TextMesh)item.button.GetComponentInChildren(typeof(TextMesh));
		if (buttonTextMesh)
		{
			buttonTextMesh.text = Trl.Get(buttonName);
		}

		// Both buttons get the row index so their clicks come back with it.
		item.button.SendMessage("MUI_SetParam", idx, SendMessageOptions.DontRequireReceiver);
		item.descriptionButton.SendMessage("MUI_SetParam", idx, SendMessageOptions.DontRequireReceiver);
		if (item.offer.iconTexture)
		{
			item.icon.GetComponent<Renderer>().material.mainTexture = item.offer.iconTexture;
		}
		else
		{
			// The icon stays hidden until its texture exists; CheckDownloadedTextures shows it
			// later.
			item.icon.GetComponent<Renderer>().enabled = false;
			// if failed to download, don't try to download again
			if (OfferWall.instance && !item.offer.iconTextureDownloadFailed)
			{
				StartCoroutine(OfferWall.instance.DownloadIconTexture(item.offer));
			}
		}
	}

	protected virtual void CheckDownloadedTextures()
	{
		for (int i = 0; i < itemsObjects.Count; i++)
		{
			// Only hidden icons are checked, so each arrived texture is applied once.
			if (!itemsObjects[i].icon.GetComponent<Renderer>().enabled
			    && itemsObjects[i].offer.iconTexture)
			{
				itemsObjects[i].icon.GetComponent<Renderer>().material.mainTexture = itemsObjects[i].offer.iconTexture;
				itemsObjects[i].icon.GetComponent<Renderer>().enabled = true;
			}
		}
	}

	public virtual void OnClickShowDescription(int idx)
	{
		// Indexes outside the current rows are ignored.
		if (idx < 0 || idx >= itemsObjects.Count)
		{
			return;
		}
		OfferWallItemObject item = itemsObjects[idx];
		if (item == null) return;
		if (!descriptionGroup) return;

		descriptionText.text = item.offer.description;
		descriptionGroup.SetActive(true);
		descriptionText.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);

		// Aligns the description panel vertically with the clicked row, keeping its x and z.
		float distY = item.group.transform.position.y;
		Vector3 spos = descriptionGroup.transform.position;
		spos.y = distY;
		descriptionGroup.transform.position = spos;
	}
	public virtual void OnClickCloseDescription()
	{
		if (descriptionGroup && descriptionGroup.activeSelf) descriptionGroup.SetActive(false);
	}

	public virtual void OnClickInstall(int idx)
	{
		if (idx < 0 || idx >= itemsObjects.Count)
		{
			return;
		}
		OfferWallItemObject item = itemsObjects[idx];
		if (item == null) return;

		// Installed offers are paid out at once; other offers start the install coroutine, which
		// is given RefreshItems to call.
		if (item.offer.installed)
		{
			if (OfferWall.instance)
			{
				OfferWall.instance.GiveAppReward(item.offer, true);
				RefreshItems();
			}
		}
		else if (OfferWall.instance)
		{
			StartCoroutine(OfferWall.instance.InstallApp(item.offer, RefreshItems));
		}
	}

	public virtual void RefreshItems()
	{
		FillOfferItems();
		// With no rows left, the list closes itself by clicking the back button.
		if(itemsObjects.Count == 0)
			buttonBack.SendMessage("Click");
	}
}
