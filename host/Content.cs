// The game content the code names, in its plainest form: the prefab database with its asset
// ids and factions.
using UnityEngine;

namespace Host
{
    public static class Content
    {
        public static PrefabDatabase Database()
        {
            PrefabDatabase database = new PrefabDatabase { name = "PrefabDatabase" };
            database.FactionsData = new FactionRelationshipData();
            return database;
        }
    }
}
