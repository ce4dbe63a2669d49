/*
 * Product names passed to CElabController.PurchaseProduct, as OnClick_BuyNow does with
 * PRODUCT_YEARLY.
 */
using UnityEngine;

public class IAPPProducts
{
    public const string PRODUCT_YEARLY = "All 300+ 3D Models";
    public const string PRODUCT_MONTHLY = "All 300+ Models - Monthly";
}
