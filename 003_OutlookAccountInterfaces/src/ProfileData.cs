/*
 * Stores a profile name and whether it is the default as a serializable IProfileData record,
 * filled by the two-argument constructor or through the properties.
 */
using System;

namespace OutlookAccountInterfaces {
  [Serializable]
  public class ProfileData : IProfileData {
    /// <summary>
    /// These public fields back the properties directly, so writing a field or setting its property
    /// changes the same value.
    /// </summary>
    public bool isDefault;
    public string profileName;
    #region IProfileData Members

    public bool IsDefault {
      get {
        return isDefault;
      }
      set {
        isDefault = value;
      }
    }

    public string ProfileName {
      get {
        return profileName;
      }
      set {
        profileName = value;
      }
    }

    #endregion
    #region - Initialization -

    /// <summary>
    /// Leaves isDefault false and profileName null.
    /// </summary>
    public ProfileData() { }

    public ProfileData(bool isDefault, string profileName) {
      this.isDefault = isDefault;
      this.profileName = profileName;
    }

    #endregion
  }
}
