// The stand-in phone's address book, for running the Connect app here: contacts the app saves are
// kept in contacts.txt in the phone's data folder, one per line, and printed.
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
            if (File.Exists(file) && File.ReadAllLines(file).Contains(line))
                return;
            File.AppendAllLines(file, new[] { line });
            Console.WriteLine("[contacts] saved " + name + ", " + mobile + ", " + email);
        }
    }
}
