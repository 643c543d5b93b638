/*
 * Data for one store button; StorePanel.Purchase builds its product id from diamond and index.
 */
using UnityEngine;

public class ShopAttributes : MonoBehaviour {

	#region Variables
	public int index;
	public int amount;
	public bool diamond;
	public float realPrice;
	#endregion
}
