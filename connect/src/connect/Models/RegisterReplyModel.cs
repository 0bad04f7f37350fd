/*
 * Carries a sign-up reply: success, whether the e-mail was taken, and the new user's id and
 * Ref_Key.
 */
namespace Connect.Models
{
    public class RegisterReplyModel
    {
        public bool IsRegistered { get; set; }
        public bool EmailExist { get; set; }
        public int UserId { get; set; }
        public string Ref_Key { get; set; }
    }
}
