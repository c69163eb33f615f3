/*
 * Pairs a campaign with its list of condition-action bindings. Both are set once in the
 * constructor, but the list itself can still be changed.
 */
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    public class MarketingCampaignWithBindings
    {
        public MarketingCampaignWithBindings(
            MarketingCampaign marketingCampaign,
            List<MarketingCampaignActionConditionBinding> bindings)
        {
            MarketingCampaign = marketingCampaign;
            Bindings = bindings;
        }

        public MarketingCampaign MarketingCampaign { get; }
        public List<MarketingCampaignActionConditionBinding> Bindings { get; }

    }
}
