/// <summary>
/// A serializable id that wraps one uint, compares equal only by Id, and steps forward with
/// GetNextId; Nill has Id 0.
/// </summary>
[System.Serializable]
public struct SmallUniqueId : IAbstractStorageDataClass
{
    public static readonly SmallUniqueId Nill = new SmallUniqueId(0);

    [AbstractStorageField]
    public uint Id;

    public SmallUniqueId(uint id)
    {
        Id = id;
    }

    public SmallUniqueId GetNextId()
    {
        // This changes the variable it is called on and returns its new value, so 5 becomes 6; in
        // an unchecked context, uint.MaxValue wraps to 0 and then equals Nill.
        Id++;

        return this;
    }

    public override bool Equals(object obj)
    {
        bool isEqual = false;

        if(obj is SmallUniqueId)
        {
            // Null or any other type yields false.
            isEqual = Equals((SmallUniqueId)obj);
        }

        return isEqual;
    }

    public override int GetHashCode()
    {
        // Id is the only field, so equal ids give equal hashes.
        return base.GetHashCode();
    }

    public override string ToString()
    {
        return Id.ToString();
    }

    public bool Equals(SmallUniqueId other)
    {
        if (Id != other.Id)
        {
            return false;
        }

        return true;
    }

    public static bool operator ==(SmallUniqueId a, SmallUniqueId b)
    {
        if(a.Id == b.Id)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(SmallUniqueId a, SmallUniqueId b)
    {
        if (a.Id != b.Id)
        {
            return true;
        }

        return false;
    }
}
