// Stand-in for Plugin.StoreReview, for running on the stand-in phone: the review request is
// printed on the console.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();

        public Task RequestReview(bool testMode)
        {
            Console.WriteLine("[review] store review requested" + (testMode ? " (test mode)" : ""));
            return Task.CompletedTask;
        }
    }
}
