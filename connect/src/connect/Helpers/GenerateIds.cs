using System;

namespace Connect.Helpers
{
    /// <summary>
    /// Ids for rows made on the phone before the server knows them: a unique key, and a positive
    /// number (callers negate it to tell local rows apart).
    /// </summary>
    public static class GenerateIds
    {
        static readonly Random random = new Random();

        public static string GetUniqueid()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static int Getnumid()
        {
            lock (random)
                return random.Next(1, int.MaxValue);
        }
    }
}
