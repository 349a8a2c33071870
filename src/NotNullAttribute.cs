using System;

/// <summary>
/// Marks a serialized reference that must be assigned in the inspector (or by the host that builds
/// the object).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class NotNullAttribute : Attribute {
}
