/*
 * Request and result bodies for combo pricing and optimal combos. The two price requests build a
 * cache key from their own content, so identical requests map to the same shared-cache entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GetComboPriceRequest : IPosCachedRequest
    {
        [DataMember(Name = "comboId")] public Guid ComboId { get; set; }
        [DataMember(Name = "items")] public List<OrderItem> Items { get; set; }

        /// <summary>
        /// The key is the combo id followed by each item as code/price/amount, joined with
        /// semicolons in list order, and a null list counts as empty. Example: combo G with items A
        /// (10, 2) and B (5, 1) gives "G:A/10/2;B/5/1".
        /// </summary>
        public virtual string GetCacheKey() =>
            $"{ComboId}:{string.Join(";", (Items ?? new List<OrderItem>()).Select(i => $"{i.ProductCode}/{i.Price}/{i.Amount}"))}";
    }

    [DataContract]
    public class GetComboProductPriceRequest : GetComboPriceRequest
    {
        [DataMember(Name = "productCode")] public string ProductCode { get; set; }

        /// <summary>
        /// Appending the product code gives each product of the same combo and basket its own key.
        /// A null code leaves the key ending in a colon.
        /// </summary>
        public override string GetCacheKey() => base.GetCacheKey() + ":" + ProductCode;
    }

    [DataContract]
    public class CalculateComboPriceResult
    {
        [DataMember(Name = "isComplete")] public bool IsComplete { get; set; }
        [DataMember(Name = "price")] public decimal Price { get; set; }
    }

    [DataContract]
    public class ComboInfo
    {
        [DataMember(Name = "comboId")] public Guid ComboId { get; set; }
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "price")] public decimal Price { get; set; }
        [DataMember(Name = "productCodes")] public List<string> ProductCodes { get; set; }
        [DataMember(Name = "saving")] public decimal Saving { get; set; }
    }

    [DataContract]
    public class OptimalCombosResult
    {
        [DataMember(Name = "combos")] public List<ComboInfo> Combos { get; set; }
    }
}
