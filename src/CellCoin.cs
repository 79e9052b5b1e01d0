using UnityEngine;

public class CellCoin : MonoBehaviour {

    public int IntProductId = 0;
    /// <summary>
    /// String product id used by the store; purchases made here pass the int id.
    /// </summary>
    public string IABProductId; // IAB 서비스를 관리하기 위해 IAB 쪽에서 사용되는 string 형태의 ProductId

    public TextMesh TmPrice;

    public void BuyItem()
    {
        IABManager.st.PurchaseProduct(IntProductId);
    }

    public void SetPrice(string strPrice)
    {
        TmPrice.text = strPrice;
    }
}
