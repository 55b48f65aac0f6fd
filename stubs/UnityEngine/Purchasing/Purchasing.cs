// Stand-in for Unity's in-app purchasing service (a store service, not rebuilt): the store sells
// the products the game lists, at the prices the game's data gives for the stand-in, and every
// purchase answers unpaid. Only a test's own call to SetPaid changes that.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public string id;
        public ProductMetadata metadata;
        /// <summary>The store's proof of a paid purchase; null until one is paid.</summary>
        public string receipt;
    }

    public static class Store
    {
        private static readonly List<Product> Catalog = new List<Product>();
        private static bool _paid;

        public static void AddProduct(string id, decimal price, string currency)
        {
            Catalog.RemoveAll(p => p.id == id);
            Catalog.Add(new Product {id = id, metadata = new ProductMetadata {localizedPrice = price, isoCurrencyCode = currency}});
        }

        public static Product Find(string id)
        {
            return Catalog.FirstOrDefault(p => p.id == id);
        }

        /// <summary>
        /// Asks the player to pay; onPaid hears of a paid product (with its receipt), onFailed of
        /// one that was not.
        /// </summary>
        public static void Purchase(string id, Action<Product> onPaid, Action<Product, string> onFailed)
        {
            var product = Find(id);
            if (product == null || !_paid)
            {
                onFailed(product, product == null ? "unknown product" : "not paid");
                return;
            }

            product.receipt = "stand-in:" + id + ":" + Guid.NewGuid().ToString("N");
            onPaid(product);
        }

        /// <summary>Not part of the store: a test makes purchases paid.</summary>
        public static void SetPaid(bool paid)
        {
            _paid = paid;
        }
    }
}
