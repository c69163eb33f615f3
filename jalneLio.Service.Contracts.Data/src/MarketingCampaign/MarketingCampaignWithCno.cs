/*
 * Pairs a marketing campaign with a corporate nutrition organization, both fixed in the
 * constructor. Neither type here is marked as a data contract.
 */
namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    public class MarketingCampaignWithCno
    {
        public MarketingCampaignWithCno(MarketingCampaign marketingCampaign, CorporateNutritionOrganization corporateNutritionOrganization)
        {
            MarketingCampaign = marketingCampaign;
            CorporateNutritionOrganization = corporateNutritionOrganization;
        }

        public MarketingCampaign MarketingCampaign { get; }
        public CorporateNutritionOrganization CorporateNutritionOrganization { get; }
    }
}
