/*
 * Declares in-app purchase data types for products and licenses, plus a static class whose methods
 * return fixed results: a constant app ID string and no license list.
 */
using System;
using System.Collections.Generic;

namespace WP8IAP
{
    public class WP8IAP
    {
        static Action<List<Product>> LoadProductsSuccess;
        static Action<Exception> LoadProductsFail;
        static Action<string, string> PurchaseProductSuccess;
        static Action<string, Exception> PurchaseProductFail;
        static Action<string, string> GetReceiptSuccess;
        static Action<string, Exception> GetReceiptFail;
        static Action<string> ReportFulfillmentSuccess;
        static Action<string, Exception> ReportFulfillmentFail;

        /// <summary>
        /// Returns the same fixed text on every call; nothing is looked up.
        /// </summary>
        public static string GetAppId()
        {
            return "Not a windows phone";
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must null-check before iterating.
        /// </summary>
        public static List<ProductLicense> GetLicenses()
        {
            return null;
        }
    }

    public class Product
    {
        public string name;
        public string productId;
        public string formattedPrice;
        public string productType;
        public string tag;
    }

    public class ProductLicense
    {
        public DateTimeOffset expirationDate;
        public string productId;
        public bool isActive;
        public bool isConsumable;
    }
}
