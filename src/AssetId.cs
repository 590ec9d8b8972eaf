using System;

/// <summary>
/// The id of a game asset (a prefab of the prefab database); Nill is no asset.
/// </summary>
[Serializable]
public struct AssetId
{
    public static readonly AssetId Nill = new AssetId(0);

    public long Id;

    public AssetId(long id)
    {
        Id = id;
    }

    public override bool Equals(object obj)
    {
        return obj is AssetId && ((AssetId)obj).Id == Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public override string ToString()
    {
        return Id.ToString();
    }

    public static bool operator ==(AssetId a, AssetId b)
    {
        return a.Id == b.Id;
    }

    public static bool operator !=(AssetId a, AssetId b)
    {
        return a.Id != b.Id;
    }
}
