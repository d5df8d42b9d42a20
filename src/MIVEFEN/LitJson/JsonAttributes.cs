/*
 * JSON serializer attributes: JsonIgnore skips a field or property, JsonIgnoreMember lists member
 * names to skip on a type, and JsonInclude marks a member to include.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.LitJson {

[AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
public class JsonIgnore : Attribute {

  /// <summary>
  /// With no argument, the member is skipped both when serializing and when deserializing.
  /// </summary>
  public JsonIgnore() : this(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) {}

  public JsonIgnore(JsonIgnoreWhen usage) {
    Usage = usage;
  }

  public JsonIgnoreWhen Usage {get; private set;}
}

[AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
public class JsonIgnoreMember : Attribute {

  public JsonIgnoreMember(params string[] members) : this(new List<string>(members)) {}

  public JsonIgnoreMember(ICollection<string> members) {
    // A duplicate name is stored only once in the set.
    Members = new HashSet<string>(members);
  }

  public HashSet<string> Members {get; private set;}
}

[AttributeUsage (AttributeTargets.Field | AttributeTargets.Property)]
public class JsonInclude : Attribute {
}

}
