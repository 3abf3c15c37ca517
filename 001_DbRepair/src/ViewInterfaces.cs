/*
 * Declares the corruption-check window's view contract and the available check modes.
 */
namespace DbRepair
{
    public interface IFormCheckView
    {
        void ShowWindow();
        string FileBeingCheckedForCorruption { set; }
    }

    public enum CorruptionCheckMode { Normal, Quick, FreeList };

}
