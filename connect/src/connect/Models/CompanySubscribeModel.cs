/*
 * Asks for a company subscription: the accounts needed, the years, a contact mobile, and whether a
 * CRM is used, with the CRM's name and website.
 */
namespace Connect.Models
{
    public class CompanySubscribeModel
    {
        public int UserId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyWebsite { get; set; }
        public int AccountsNeeded { get; set; }
        public int Years { get; set; }
        public string Mobile { get; set; }
        public bool UseCrm { get; set; }
        public string CrmName { get; set; }
        public string CrmWebsite { get; set; }
    }
}
