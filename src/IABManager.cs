/*
 * Connects the game's coin shop to Google Play billing through the GoogleIAB plugin. Start
 * initializes billing, and once billingSupportedEvent fires it sets the support flag and queries
 * inventory for the four coin SKUs. Inventory results put prices on the matching CellCoin cells.
 * Owned purchases of known coin products are credited through SystemManager and then consumed, and
 * a successful purchase follows the same credit-then-consume path. Handlers are attached in
 * OnEnable and detached in OnDisable. On Android, results are shown by calling displayDialog on
 * the current Unity activity with a numeric code.
 */
using UnityEngine;
using System.Collections.Generic;

public class IABManager : MonoBehaviour
{
	#region Monobehaviour ─Լฟ๖
	/// <summary>
	/// Static handle set in Awake; if more than one instance wakes, the last one wins.
	/// </summary>
	public static IABManager st;
	/// <summary>
	/// Shop cells whose IABProductId is compared with each returned SKU to receive its price.
	/// </summary>
	public CellCoin[] scriptsCellCoin;

	/// <summary>
	/// Stays false until billingSupportedEvent fires, so QueryInventory and PurchaseProduct do
	/// nothing before billing is confirmed.
	/// </summary>
	private bool isBillingSupported = false;
	/// <summary>
	/// Same IDs, in the same order, as cases 0 to 3 in PurchaseProduct and the credit branches in
	/// the handlers.
	/// </summary>
	private string[] skusICanFly = new string[] { "icanfly.coins099", "icanfly.coins199", "icanfly.coins499", "icanfly.coins999" };

	/// <summary>
	/// Only set on Android; every jo.Call below is behind the same platform check.
	/// </summary>
	AndroidJavaObject jo;

	void Awake()
	{
		st = this;
		// Kept across scene loads so the subscribed billing handlers stay alive.
		DontDestroyOnLoad(this.gameObject);

		if (Application.platform == RuntimePlatform.Android)
			jo = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");
	}

	void Start()
	{
		GoogleIAB.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
	}

	void OnApplicationQuit()
	{
		// don't ever forget to call this or else you'll have major issues when relaunching your app
		GoogleIAB.unbindService();
	}
	#endregion

	public void QueryInventory()
	{
		if( !isBillingSupported )
			return;

		GoogleIAB.queryInventory( skusICanFly );
	}

	/// <summary>
	/// Maps a shop index to a product; for example 2 requests coins499, and any index outside 0 to
	/// 3 does nothing.
	/// </summary>
	public void PurchaseProduct( int _nId )
	{
		if( !isBillingSupported )
			return;

		switch( _nId )
		{
			case 0 : GoogleIAB.purchaseProduct( "icanfly.coins099" ); break;
			case 1 : GoogleIAB.purchaseProduct( "icanfly.coins199" ); break;
			case 2 : GoogleIAB.purchaseProduct( "icanfly.coins499" ); break;
			case 3 : GoogleIAB.purchaseProduct( "icanfly.coins999" ); break;
		}
	}

	#region Notification ───Ε─╨┬ Android ╪√┐§

	/// <summary>
	/// Paired with OnDisable so a disabled manager receives no billing callbacks.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{
		isBillingSupported = true;
		// The inventory query runs as soon as billing is confirmed, so owned but unconsumed
		// purchases are credited without user action.
		QueryInventory();
	}


	void billingNotSupportedEvent( string error )
	{
		isBillingSupported = false;
	}


	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		#region Initial Setup

		//Initial Setup
		for( int i = 0; i < skus.Count; i++ )
		{
			// Stops at the first cell whose ID matches, so only that cell gets the price when two
			// cells share an ID.
			for( int j = 0; j < scriptsCellCoin.Length; j++ )
			{
				if( skus[i].productId == scriptsCellCoin[j].IABProductId )
				{
					scriptsCellCoin[j].SetPrice( skus[i].price );
					break;
				}
			}
		}

		#endregion

		#region Process if Product Exist But Not Consumed
		// Each returned purchase with a known coin ID is credited with its amount and consumed.
		// Unknown IDs are left alone and show no dialog.
		for( int i = 0; i < purchases.Count; i++ )
		{
			bool productConsumed = false;
			if( purchases[i].productId == "icanfly.coins099" )
			{
				productConsumed = true;
				SystemManager.st.ChangeTotalStarNum( 10000 );
			}
			else if( purchases[i].productId == "icanfly.coins199" )
			{
				productConsumed = true;
				SystemManager.st.ChangeTotalStarNum( 25000 );
			}
			else if( purchases[i].productId == "icanfly.coins499" )
			{
				productConsumed = true;
				SystemManager.st.ChangeTotalStarNum( 65000 );
			}
			else if( purchases[i].productId == "icanfly.coins999" )
			{
				productConsumed = true;
				SystemManager.st.ChangeTotalStarNum( 150000 );
			}

			if( productConsumed )
			{
				GoogleIAB.consumeProduct( purchases[i].productId );

				if( Application.platform == RuntimePlatform.Android )
					jo.Call( "displayDialog", 3 );
			}
		}
		#endregion
	}


	void queryInventoryFailedEvent( string error )
	{
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}


	/// <summary>
	/// Credits 10000, 25000, 65000 or 150000 depending on the product and then consumes it. Dialog
	/// 3 is shown whether or not the ID matched.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		bool consume_Product = false;

		if( purchase.productId == "icanfly.coins099" )
		{
			consume_Product = true;
			SystemManager.st.ChangeTotalStarNum( 10000 );
		}
		else if( purchase.productId == "icanfly.coins199" )
		{
			consume_Product = true;
			SystemManager.st.ChangeTotalStarNum( 25000 );
		}
		else if( purchase.productId == "icanfly.coins499" )
		{
			consume_Product = true;
			SystemManager.st.ChangeTotalStarNum( 65000 );
		}
		else if( purchase.productId == "icanfly.coins999" )
		{
			consume_Product = true;
			SystemManager.st.ChangeTotalStarNum( 150000 );
		}

		if( consume_Product )
			GoogleIAB.consumeProduct( purchase.productId );


		if( Application.platform == RuntimePlatform.Android )
			jo.Call( "displayDialog", 3 );
	}


	/// <summary>
	/// Dialog code 4 is used for failure, and 3 for a credited purchase.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		if( Application.platform == RuntimePlatform.Android )
			jo.Call( "displayDialog", 4 );
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}


	void consumePurchaseFailedEvent( string error )
	{
	}
	#endregion
}
