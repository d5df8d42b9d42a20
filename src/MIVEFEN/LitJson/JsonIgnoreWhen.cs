using System;

namespace MIVEFEN.LitJson {

/// <summary>
/// When a JsonIgnore member is left out: on writing, on reading, or both.
/// </summary>
[Flags]
public enum JsonIgnoreWhen {
  Serializing = 1,
  Deserializing = 2
}

}
