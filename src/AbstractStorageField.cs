using System;

/// <summary>
/// Marks a field or property of an IAbstractStorageDataClass that AbstractStorage writes.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class AbstractStorageField : Attribute
{
}
