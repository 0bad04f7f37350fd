/*
 * A contract with one method that handles a back-button press and returns a bool.
 */
namespace Connect.Helpers
{
    public interface IBackButtonHandler
    {
        bool HandleBackButton();
    }
}
