/*
 * Contract for showing an error with a caption, or asking an error question that returns a bool.
 */
namespace RenriVel.Import.Pst
{
    public interface IMessageService
    {
        void ShowErrorMessage(string text, string caption);

        bool ShowErrorQuestion(string text, string caption);
    }
}
