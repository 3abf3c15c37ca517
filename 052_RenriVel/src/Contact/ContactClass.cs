using System;

namespace RenriVel.Contact;

/// <summary>
///   Represents privacy class of a contact object.
/// </summary>
public sealed class ContactClass
{
  /// <summary>
  ///   Gets the value of a privacy class.
  /// </summary>
  public StandardContactClass Class { get; private set; }

  /// <summary>
  ///   Gets an optional custom privacy string.
  /// </summary>
  public string CustomClass { get; private set; }

  /// <summary>
  ///   Represents an empty privacy class.
  /// </summary>
  public static ContactClass None { get; } = new(StandardContactClass.None);

  /// <summary>
  ///   Initializes a new instance of the <see cref="ContactClass"/> class from
  ///   a standard value.
  /// </summary>
  public ContactClass(StandardContactClass scheduleClass)
  {
    this.Class = scheduleClass;
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ContactClass"/> class from
  ///   a custom supplier string.
  /// </summary>
  public ContactClass(string customClass)
  {
    this.Class = StandardContactClass.None;
    // Custom values are stored upper-cased, so comparison with Equals ignores case. ToUpper uses
    // the current culture.
    this.CustomClass = customClass.ToUpper();
  }

  /// <summary>
  ///   Initializes a new instance of the <see cref="ContactClass"/> class from
  ///   another contact class.
  /// </summary>
  public ContactClass(ContactClass scheduleClass)
  {
    this.Class = scheduleClass.Class;
    this.CustomClass = scheduleClass.CustomClass;
  }

  /// <summary>
  ///   Constructs a new contact class from standard definitions.
  /// </summary>
  public static ContactClass FromString(string scheduleClassString)
  {
    // Case-insensitive: "public" and "PUBLIC" both map to Public. A null argument throws here.
    scheduleClassString = scheduleClassString.ToUpper();

    return scheduleClassString switch
    {
      "" => new ContactClass(StandardContactClass.None),
      "PUBLIC" => new ContactClass(StandardContactClass.Public),
      "PRIVATE" => new ContactClass(StandardContactClass.Private),
      "CONFIDENTIAL" => new ContactClass(StandardContactClass.Confidential),
      "DISABLED" => new ContactClass(StandardContactClass.Disabled),
      "SECRET" => new ContactClass(StandardContactClass.Secret),
      _ => new ContactClass(scheduleClassString),
    };
  }

  /// <summary>
  ///   Gets the string representation of the current object.
  /// </summary>
  public override string ToString()
  {
    return this.Class switch
    {
      StandardContactClass.Public => "PUBLIC",
      StandardContactClass.Private => "PRIVATE",
      StandardContactClass.Confidential => "CONFIDENTIAL",
      StandardContactClass.Disabled => "DISABLED",
      StandardContactClass.Secret => "SECRET",
      _ => (this.CustomClass ?? string.Empty),
    };
  }

  /// <summary>
  ///   Determines whether the specified object is equal to the current object.
  /// </summary>
  public override bool Equals(object obj)
  {
    if (obj is ContactClass other)
    {
      // A custom class that matches a standard name, built through the string constructor, is
      // still not equal to the standard instance.
      return Class == other.Class && CustomClass == other.CustomClass;
    }

    return base.Equals(obj);
  }

  /// <summary>
  ///   Serves as a hash function for this type.
  /// </summary>
  public override int GetHashCode()
  {
    return HashCode.Combine(Class, CustomClass);
  }
}
