/*
 * Runs the skin shop: it unlocks, selects and saves body, wing and girl skins, and slides the shop
 * panels in and out with iTween. On Start every skin list gets its first entry unlocked and
 * selected, then the string saved in PlayerPrefs overrides those defaults and pushes each saved
 * choice to JumpPlayer and HeartSpawner. Buying or selecting a skin updates the CellSkin cells,
 * applies the skin, and rewrites the save string. Panel changes are a chained tween: the current
 * root moves up, the next root drops with a small bounce, and bMoveAnim blocks the click handlers
 * until the chain ends.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour 
{
	/// <summary>
	/// Singleton reference assigned in Awake; other scripts reach the shop through it.
	/// </summary>
	public static ShopManager st;
	
	public GameObject ShopTotalRoot;
	/// <summary>
	/// Indexed by stateIndex: 0 is the category menu, 1 to 4 are the body, wing, girl and coin
	/// panels.
	/// </summary>
	public GameObject[] ShopRoots;
	public GameObject BackButton;
	public GameObject CoinNumIcon;
	public tk2dSprite SpriteSelected;

	/// <summary>
	/// Each saved skin takes three underscore-separated fields (id, unlocked flag, selected flag);
	/// the same constant sizes curSelSkinIds, one slot per skin category.
	/// </summary>
	private const int DATA_ELEMENTS_NUM = 3;

	private int curSelSkinId = 0;

	public CellSkin[] scriptsCS_Body;
	public CellSkin[] scriptsCS_Wing;
	public CellSkin[] scriptsCS_Girl;
	/// <summary>
	/// Slot index is stateIndex - 1, so 0 holds the body id, 1 the wing id and 2 the girl id.
	/// </summary>
	private int[] curSelSkinIds;


	/// <summary>
	/// Panels wait above the view at y 3.0 and rest at y -0.2.
	/// </summary>
	private const float ROOTS_START_LOCALPOS_Y = 3.0f;
	private const float ROOTS_STOP_LOCALPOS_Y = -0.2f;

	private const float BACKBUTTON_START_LOCALPOS_X = -1.5f;
	private const float BACKBUTTON_STOP_LOCALPOS_X = -0.8f;

	private const float COINNUMICON_START_LOCALPOS_X = 1.6f;
	private const float COINNUMICON_STOP_LOCALPOS_X = 0.9f;

	private int stateIndex = -1; //0:initial, 1:body, 2:wing, 3:girl, 4:coin, -1:killed
	/// <summary>
	/// The panel that is moved up and deactivated before the panel at stateIndex drops in.
	/// </summary>
	private int lastStateIndex = 0;


	private int  numItem;
	private int  arrIdx;

	private int  curItemId;
	private int  curPrice;

	private string strTemp = string.Empty;
	private char[] delimiterChars = { '_' };
	
	/// <summary>
	/// Set from the start of a move-up until the drop-down bounce finishes; every button handler
	/// returns early while it is set.
	/// </summary>
	private bool bMoveAnim = false;
	private Vector3 vecTemp = Vector3.zero;
	#region MonoBehaviour methods

	void Awake()
	{
		st = this;
		
		curSelSkinIds = new int[DATA_ELEMENTS_NUM];
	}
	
	/// <summary>
	/// Gives each category a usable default of its first cell unlocked and selected, which
	/// LoadItemData then overrides from saved data.
	/// </summary>
	void Start()
	{
		
		for( int i = 0; i < scriptsCS_Body.Length; i++ )
		{
			if( i == 0 )
			{
				curSelSkinId = scriptsCS_Body[i].ItemId;
				scriptsCS_Body[i].SetUp(true, true);
			}
			else
			{
				scriptsCS_Body[i].SetUp(false, false);
			}
		}
		for( int i = 0; i < scriptsCS_Wing.Length; i++ )
		{
			if( i == 0 )
			{
				curSelSkinId = scriptsCS_Wing[i].ItemId;
				scriptsCS_Wing[i].SetUp(true, true);
			}
			else
			{
				scriptsCS_Wing[i].SetUp(false, false);
			}
		}
		for( int i = 0; i < scriptsCS_Girl.Length; i++ )
		{
			if( i == 0 )
			{
				curSelSkinId = scriptsCS_Girl[i].ItemId;
				scriptsCS_Girl[i].SetUp(true, true);
			}
			else
			{
				scriptsCS_Girl[i].SetUp(false, false);
			}
		}
		
		LoadItemData();
	}
	#endregion 

	public void LoadItemData()
	{
		// PlayerPrefs.GetString returns an empty string when the key is missing, so a first run
		// parses zero items and keeps the Start defaults.
		string dataBuffer = PlayerPrefs.GetString("ItemSkinData");
		
		SetShopData(dataBuffer);
	}


	public void SaveItemData()
	{
		// Builds "id_unlocked_selected_" for every cell, in body, wing, girl order; for example a
		// body cell 0 that is unlocked and selected and a wing cell 1000 that is unlocked only
		// give "0_1_1_1000_1_0_".
		strTemp = string.Empty;

		for( int i = 0; i < scriptsCS_Body.Length; i++ )
		{
			strTemp += scriptsCS_Body[i].ItemId + "_";
			strTemp += (scriptsCS_Body[i].isUnlocked)? "1_" : "0_";
			strTemp += (scriptsCS_Body[i].isSelected)?   "1_" : "0_";
		}
		for( int i = 0; i < scriptsCS_Wing.Length; i++ )
		{
			strTemp += scriptsCS_Wing[i].ItemId + "_";
			strTemp += (scriptsCS_Wing[i].isUnlocked)? "1_" : "0_";
			strTemp += (scriptsCS_Wing[i].isSelected)?   "1_" : "0_";
		}
		for( int i = 0; i < scriptsCS_Girl.Length; i++ )
		{
			strTemp += scriptsCS_Girl[i].ItemId + "_";
			strTemp += (scriptsCS_Girl[i].isUnlocked)? "1_" : "0_";
			strTemp += (scriptsCS_Girl[i].isSelected)?   "1_" : "0_";
		}
			
		PlayerPrefs.SetString("ItemSkinData", strTemp);		
	}


	public void SetShopData(string dataBuffer)
	{
		string[] strSplit = dataBuffer.Split(delimiterChars);
		
		// The trailing underscore adds one empty element, which integer division drops:
		// "0_1_1_1000_1_0_" splits into 7 parts, and 7 / 3 = 2 items; an empty string splits into
		// 1 part, giving 0 items.
		numItem = strSplit.Length / DATA_ELEMENTS_NUM;

		for( int i = 0; i < numItem; i++ )
		{
			// The id range decides the category; ids outside 0 to 2999, or with no matching cell,
			// are skipped.
			int itemId = System.Convert.ToInt32(strSplit[i*DATA_ELEMENTS_NUM + 0]);

			//0 < = 1000 : Body Type
			//1000 < = 2000 : Wing Type
			//2000 ~ : Girl Type

			if( itemId >= 0 && itemId < 1000 )
			{
				for( int j = 0; j < scriptsCS_Body.Length; j++ )
				{
					if( scriptsCS_Body[j].ItemId == itemId )
					{
						// Any flag other than "0" counts as true here, but only a selected flag of
						// exactly "1" records the id and applies the skin below.
						scriptsCS_Body[j].SetUp(
							(strSplit[i*DATA_ELEMENTS_NUM + 1] == "0")? false : true, 
							(strSplit[i*DATA_ELEMENTS_NUM + 2] == "0")? false : true);

						if( (strSplit[i*DATA_ELEMENTS_NUM + 2] == "1") )
						{
							curSelSkinIds[0] = itemId;
							JumpPlayer.st.SetBodyIndex(itemId);
						}
						break;
					}

				}
			}
			else if( itemId >= 1000 && itemId < 2000 )
			{
				for( int j = 0; j < scriptsCS_Wing.Length; j++ )
				{
					if( scriptsCS_Wing[j].ItemId == itemId )
					{
						scriptsCS_Wing[j].SetUp(
							(strSplit[i*DATA_ELEMENTS_NUM + 1] == "0")? false : true, 
							(strSplit[i*DATA_ELEMENTS_NUM + 2] == "0")? false : true);

						if( (strSplit[i*DATA_ELEMENTS_NUM + 2] == "1") )
						{
							curSelSkinIds[1] = itemId;
							// Wing and girl ids are shifted to zero-based indexes, so wing 1003
							// becomes index 3 and girl 2001 becomes index 1.
							JumpPlayer.st.SetWingIndex(itemId - 1000);
						}
						break;
					}

				}
			}
			else if( itemId >= 2000 && itemId < 3000 )
			{
				for( int j = 0; j < scriptsCS_Girl.Length; j++ )
				{
					if( scriptsCS_Girl[j].ItemId == itemId )
					{
						scriptsCS_Girl[j].SetUp(
							(strSplit[i*DATA_ELEMENTS_NUM + 1] == "0")? false : true, 
							(strSplit[i*DATA_ELEMENTS_NUM + 2] == "0")? false : true);

						if( (strSplit[i*DATA_ELEMENTS_NUM + 2] == "1") )
						{
							curSelSkinIds[2] = itemId;
							HeartSpawner.st.SetGirlIndex(itemId - 2000);
						}
						break;
					}

				}
			}
		}

		// Called after parsing even when no item was read.
		SystemManager.st.SetUpAnimResources();
	}


	/// <summary>
	/// A price equal to totalStarNum is affordable; the id and price are held in fields so
	/// ConfirmBuyItem can act on them, either at once on a Unity build or from the confirm dialog
	/// path.
	/// </summary>
	public void BuyItemSkin(int itemId, int price)
	{
		if( price <= SystemManager.st.totalStarNum )
		{
			curItemId = itemId;
			curPrice = price;

			if( SystemManager.st.IsUnityBuild )
			{
				ConfirmBuyItem();
			}
			else
			{
				SystemManager.st.DisplayConfirmItemDialog();
			}
		}
		else
		{
			SystemManager.st.DisplayNotEnoughStarsDialog();
		}
	}


	public void ConfirmBuyItem()
	{
		// analytics event data
		string eventCategory = string.Empty;
		string eventAction = string.Empty;

		// Uses the open panel to choose the category slot: stateIndex 1 writes slot 0, and so on.
		curSelSkinIds[stateIndex-1] = curItemId;

		// analytics event action is "Costume", "Wing", or "Lover"
		if( stateIndex == 1 )
		{
			JumpPlayer.st.SetBodyIndex(curItemId);
			
			for( int i = 0; i < scriptsCS_Body.Length; i++ )
			{
				if( scriptsCS_Body[i].ItemId == curItemId )
				{
					scriptsCS_Body[i].UnlockAndSelect();
					eventAction = "C-" + scriptsCS_Body[i].TmItemName.text;
				}
				else
				{
					scriptsCS_Body[i].UnSelect();
				}
			}

			eventCategory = "Costume";
		}
		else if( stateIndex == 2 )
		{
			JumpPlayer.st.SetWingIndex(curItemId - 1000);
			
			for( int i = 0; i < scriptsCS_Wing.Length; i++ )
			{
				if( scriptsCS_Wing[i].ItemId == curItemId )
				{
					scriptsCS_Wing[i].UnlockAndSelect();
					eventAction = "W-" + scriptsCS_Wing[i].TmItemName.text;
				}
				else
				{
					scriptsCS_Wing[i].UnSelect();
				}
			}

			eventCategory = "Wing";
		}
		else if( stateIndex == 3 )
		{
			HeartSpawner.st.SetGirlIndex(curItemId - 2000);
			
			for( int i = 0; i < scriptsCS_Girl.Length; i++ )
			{
				if( scriptsCS_Girl[i].ItemId == curItemId )
				{
					scriptsCS_Girl[i].UnlockAndSelect();
					eventAction = "L-" + scriptsCS_Girl[i].TmItemName.text;
				}
				else
				{
					scriptsCS_Girl[i].UnSelect();
				}
			}

			eventCategory = "Lover";
		}

		// Stars are deducted only after the cell is unlocked, and SaveItemData runs afterwards so
		// the purchase persists.
		SystemManager.st.ChangeTotalStarNum(-curPrice);
		SaveItemData();

		// The action is the category letter plus the item's displayed name, for example "W-"
		// followed by the wing's name.
		SystemManager.st.SendAnalyticsEvent("BuyItem", eventCategory, eventAction, 0);
	}


	public void SelectSkin(int itemId)
	{
		// Re-selecting the current skin returns early, so nothing is reapplied or saved.
		if( curSelSkinIds[stateIndex-1] == itemId ) return;

		curItemId = itemId;
		// Unlike ConfirmBuyItem, this only changes the selection; no stars are spent and the
		// unlocked flag stays as it is.
		curSelSkinIds[stateIndex-1] = curItemId;

		if( stateIndex == 1 )
		{
			JumpPlayer.st.SetBodyIndex(curItemId);
			
			for( int i = 0; i < scriptsCS_Body.Length; i++ )
			{
				if( scriptsCS_Body[i].ItemId == curItemId )
				{
					scriptsCS_Body[i].Select();
				}
				else
				{
					scriptsCS_Body[i].UnSelect();
				}
			}
		}
		else if( stateIndex == 2 )
		{
			JumpPlayer.st.SetWingIndex(curItemId - 1000);
			
			for( int i = 0; i < scriptsCS_Wing.Length; i++ )
			{
				if( scriptsCS_Wing[i].ItemId == curItemId )
				{
					scriptsCS_Wing[i].Select();
				}
				else
				{
					scriptsCS_Wing[i].UnSelect();
				}
			}

		}
		else if( stateIndex == 3 )
		{
			HeartSpawner.st.SetGirlIndex(curItemId - 2000);
			
			for( int i = 0; i < scriptsCS_Girl.Length; i++ )
			{
				if( scriptsCS_Girl[i].ItemId == curItemId )
				{
					scriptsCS_Girl[i].Select();
				}
				else
				{
					scriptsCS_Girl[i].UnSelect();
				}
			}
		}

		SaveItemData();
	}


	public void SetSpriteSeledted(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		SpriteSelected.SetSprite(newCollection, newSpriteId);
	}


	public void SetActiveShop(bool _active)
	{
		// Returns early when the root is already in the requested state, so repeated calls start
		// no new tweens.
		if( ShopTotalRoot.activeSelf == _active ) return;

		if( _active )
		{
			ShopTotalRoot.SetActive(_active);
			lastStateIndex = 0;
			stateIndex = 0;

			// Every panel is hidden and parked at the top so that only the menu root (index 0)
			// drops in.
			for( int i = 0; i < ShopRoots.Length; i++ )
			{
				ShopRoots[i].SetActive(false);
				
				vecTemp = ShopRoots[i].transform.localPosition;
				vecTemp.y = ROOTS_START_LOCALPOS_Y;
				ShopRoots[i].transform.localPosition = vecTemp;
			}
			
			MoveDownNextShopRoot();

			vecTemp = BackButton.transform.localPosition;
			vecTemp.x = BACKBUTTON_START_LOCALPOS_X;
			BackButton.transform.localPosition = vecTemp;
			// The back button slides from x -1.5 to -0.8 and the coin icon from 1.6 to 0.9, both
			// over 0.5 s; closing plays the reverse.
			iTween.MoveTo(BackButton, 
			              iTween.Hash("islocal", true, 
			            "x", BACKBUTTON_STOP_LOCALPOS_X, 
			            "time", 0.5f, 
			            "easeType", iTween.EaseType.easeOutBack));       

			vecTemp = CoinNumIcon.transform.localPosition;
			vecTemp.x = COINNUMICON_START_LOCALPOS_X;
			CoinNumIcon.transform.localPosition = vecTemp;
			iTween.MoveTo(CoinNumIcon, 
			              iTween.Hash("islocal", true, 
			            "x", COINNUMICON_STOP_LOCALPOS_X, 
			            "time", 0.5f, 
						"easeType", iTween.EaseType.easeOutBack));  
		}
		else
		{
			lastStateIndex = stateIndex;
			// State -1 tells OnCompleteMoveUp to deactivate the whole shop instead of dropping
			// another panel.
			stateIndex = -1;	// kill myself

			MoveUpCurrentShopRoot();

			iTween.MoveTo(BackButton, 
			              iTween.Hash("islocal", true, 
			            "x", BACKBUTTON_START_LOCALPOS_X, 
			            "time", 0.5f, 
			            "easeType", iTween.EaseType.easeOutBack));               

			iTween.MoveTo(CoinNumIcon, 
			              iTween.Hash("islocal", true, 
			            "x", COINNUMICON_START_LOCALPOS_X, 
			            "time", 0.5f, 
						"easeType", iTween.EaseType.easeOutBack));  
		}		
	}
	
	
	public void BackButtonClicked()
	{
		if( bMoveAnim )	return;

		lastStateIndex = stateIndex;

		// From the menu the shop closes through SystemManager; from any panel it returns to the
		// menu.
		if( stateIndex == 0 ) // return to main menu
		{
			SystemManager.st.CloseShop();
		}
		else if( stateIndex > 0 )
		{
			lastStateIndex = stateIndex;
			stateIndex = 0;
			
			MoveUpCurrentShopRoot();
		}
	}

	
	public void BodyButtonClicked()
	{
		if( bMoveAnim )	return;

		lastStateIndex = stateIndex;
		stateIndex = 1;
  
		MoveUpCurrentShopRoot();
	}
	
	
	public void WingButtonClicked()
	{
		if( bMoveAnim )	return;

		lastStateIndex = stateIndex;
		stateIndex = 2;		
		
		MoveUpCurrentShopRoot();
	}
	

	public void GirlButtonClicked()
	{
		if( bMoveAnim )	return;			

		lastStateIndex = stateIndex;
		stateIndex = 3;		
		
		MoveUpCurrentShopRoot();
	}
	

	public void CoinButtonClicked()
	{
		if( bMoveAnim )	return;			
		
		lastStateIndex = stateIndex;
		stateIndex = 4;		
		
		MoveUpCurrentShopRoot();
	}
	
	
	#region Tween Methods

	/// <summary>
	/// iTween calls the oncomplete method by name on oncompletetarget, so renaming
	/// OnCompleteMoveUp, OnCompleteMoveDown0 or OnCompleteMoveDown breaks the chain and leaves
	/// bMoveAnim set.
	/// </summary>
	private void MoveUpCurrentShopRoot()
	{
		bMoveAnim = true;

		iTween.MoveTo( ShopRoots[lastStateIndex], iTween.Hash("islocal", true, 
		                                                      "y", ROOTS_START_LOCALPOS_Y, 
		                                                      "time", 0.3f,
		                                                      "easeType", iTween.EaseType.easeOutQuad,
		                                                      "oncomplete", "OnCompleteMoveUp",
		                                                      "oncompletetarget", gameObject) );
		
	}
	

	private void MoveDownNextShopRoot()
	{
		bMoveAnim = true;

		ShopRoots[stateIndex].SetActive(true);
		
		// Overshoots 0.1 below the resting y, landing at -0.3, so that OnCompleteMoveDown0 can
		// bounce the panel back.
		iTween.MoveTo( ShopRoots[stateIndex], iTween.Hash("islocal", true, 
		                                                      "y", ROOTS_STOP_LOCALPOS_Y-0.1f, 
		                                                      "time", 0.2f,
		                                                      "easeType", iTween.EaseType.easeOutQuad,
		                                                      "oncomplete", "OnCompleteMoveDown0",
		                                                      "oncompletetarget", gameObject) );
	}
	

	/// <summary>
	/// During a close, stateIndex is -1, so the shop root is hidden; otherwise the old panel is
	/// deactivated and the new one drops in.
	/// </summary>
	public void OnCompleteMoveUp()
	{
		if( stateIndex == -1 )	// kill myself
		{
			bMoveAnim = false;
			ShopTotalRoot.SetActive(false);
		}
		else if( stateIndex >= 0 )
		{
			ShopRoots[lastStateIndex].SetActive(false);
			
			MoveDownNextShopRoot();
		}	
	}

	
	public void OnCompleteMoveDown()
	{
		bMoveAnim = false;
	}	
	
	
	public void OnCompleteMoveDown0()
	{
		// Moves the panel up by 0.1, from -0.3 to its resting -0.2, and only then clears bMoveAnim
		// through OnCompleteMoveDown.
		iTween.MoveBy( ShopRoots[stateIndex], iTween.Hash("y", 0.1f, 
		                                                      "time", 0.1f,
		                                                      "easeType", iTween.EaseType.easeInQuad,
		                                                      "oncomplete", "OnCompleteMoveDown",
		                                                      "oncompletetarget", gameObject) );
	}
	#endregion	
}
