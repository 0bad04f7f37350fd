using Newtonsoft.Json;

namespace Connect.Models
{
    public class PlanModel
    {
        public int PlanId { get; set; }
        public string PlanName { get; set; }
        // Costs are in cents.
        public int DiscountedCost { get; set; }
        public int OriginalCost { get; set; }
        // Set by the Balance page for display.
        [JsonIgnore]
        public string DiscountedCostView { get; set; }
        [JsonIgnore]
        public string OriginalCostView { get; set; }
    }
}
