using System;
using System.Collections.Generic;

/// <summary>
/// Which factions fight each other: each listed pair are enemies, in either order; factions not
/// paired, a faction with itself included, are not.
/// </summary>
[Serializable]
public class FactionRelationshipData
{
    [Serializable]
    public class EnemyPair
    {
        public FactionData FactionA;
        public FactionData FactionB;
    }

    public List<EnemyPair> Enemies = new List<EnemyPair>();

    public bool AreEnemies(FactionData first, FactionData second)
    {
        for (int i = 0; i < Enemies.Count; i++)
        {
            if ((Enemies[i].FactionA == first && Enemies[i].FactionB == second) || (Enemies[i].FactionA == second && Enemies[i].FactionB == first))
            {
                return true;
            }
        }

        return false;
    }
}
