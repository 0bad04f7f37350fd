// The stand-in phone's address book, for running the Connect app here: contacts the app saves are
// kept in contacts.txt in the phone's data folder, one per line, and printed; a contact kept already
// is not added again.
using System;
using System.IO;
using System.Linq;

namespace Connect.Phone
{
    public class PhoneContacts : Helpers.IPhoneContacts
    {
        readonly string file;

        public PhoneContacts(string dataDir)
        {
            file = Path.Combine(dataDir, "contacts.txt");
        }

        public void SaveContact(string name, string mobile, string email)
        {
            string line = name + "\t" + mobile + "\t" + email;
            bool known = File.Exists(file) && File.ReadAllLines(file).Contains(line);
            if (!known)
                File.AppendAllLines(file, new[] { line });
            Console.WriteLine("[contacts] " + (known ? "already saved " : "saved ") + name + ", " + mobile + ", " + email);
        }
    }
}
