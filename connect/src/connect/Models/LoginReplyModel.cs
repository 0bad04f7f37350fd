/*
 * Carries a sign-in reply. It says whether the login worked and whether the e-mail is registered.
 * It then gives the user's id, names, mobile, Ref_Key and language, the subscription end, the
 * company and permission flags, and whether the e-mail is verified.
 */
using System;

namespace Connect.Models
{
    public class LoginReplyModel
    {
        public bool IsLogged { get; set; }
        public bool IsRegistered { get; set; }
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public string Ref_Key { get; set; }
        public string Language { get; set; }
        public DateTime SubscriptionEndDate { get; set; }
        public bool IsCompanyAccount { get; set; }
        public bool IsEditsAllowed { get; set; }
        public bool IsAddCardAllowed { get; set; }
        public bool IsDelConnAllowed { get; set; }
        public bool MailVerified { get; set; }
    }
}
