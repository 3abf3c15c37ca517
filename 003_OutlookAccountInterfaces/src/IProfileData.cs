/*
 * Declares a profile's name and whether it is the default.
 */
namespace OutlookAccountInterfaces {
  public interface IProfileData {
    bool IsDefault { get; set; }
    string ProfileName { get; set; }
  }
}
