/*
 * A shop cell for one skin item: it shows the price and the buy and select controls, and keeps the
 * unlocked and selected flags in step with which of those objects are visible. Buy and select taps
 * go to ShopManager.st, while the other public methods change flags and controls together.
 */
using UnityEngine;

public class CellSkin : MonoBehaviour {
	public int ItemId;
	[HideInInspector] public int CellIndex;
	public int Price;

	public bool isUnlocked;
	public bool isSelected;

	public TextMesh TmPrice;
	public TextMesh TmItemName;

	public GameObject ButtonBuy;
	public GameObject ButtonSelect;
	public GameObject SpriteSelected;

	void Awake ()
	{
		
	}

	void Start () {
		TmPrice.text = string.Empty + Price;
		// A price of 0 makes the item free, so it is unlocked here and its buy button and price
		// are hidden. Its select controls are not changed.
		if(Price == 0)
		{
			isUnlocked = true;
			ButtonBuy.SetActive( !isUnlocked );
			TmPrice.gameObject.SetActive( !isUnlocked );
		}
	}
	
	public void SetUp(bool _isUnlocked, bool _isSelected)
	{
		isUnlocked = _isUnlocked;
		isSelected = _isSelected;
		
		ButtonBuy.SetActive( !isUnlocked );
		TmPrice.gameObject.SetActive( !isUnlocked );
		
		// A locked cell shows neither the select button nor the selected sprite, even when
		// _isSelected is true.
		if( !isUnlocked )
		{
			ButtonSelect.SetActive(false);
			SpriteSelected.SetActive(false);
		} else {
			ButtonSelect.SetActive( !isSelected );
			SpriteSelected.SetActive( isSelected );
		}
		
	}
	
	public void BuyItem()
	{
		ShopManager.st.BuyItemSkin(ItemId, Price);
	}
	
	public void SelectThis()
	{
		// Taps on a locked cell are ignored.
		if(isUnlocked)
		{
			ShopManager.st.SelectSkin(ItemId);
		}
	}
	
	public void UnlockAndSelect()
	{
		isUnlocked = true;
		isSelected = true;
		ButtonBuy.SetActive(false);
		ButtonSelect.SetActive(false);
		SpriteSelected.SetActive(true);
		TmPrice.gameObject.SetActive(false);
	}
	
	public void Unlock()
	{
		isUnlocked = true;
		ButtonBuy.SetActive(false);
		TmPrice.gameObject.SetActive(false);
	}
	
	public void Select()
	{
		isSelected = true;
		ButtonSelect.SetActive(false);
		SpriteSelected.SetActive(true);
	}
	
	public void UnSelect()
	{
		// A locked cell keeps its select controls hidden and its isSelected flag unchanged.
		if(isUnlocked)
		{
			isSelected = false;
			ButtonSelect.SetActive(true);
			SpriteSelected.SetActive(false);
		}
	}
}
