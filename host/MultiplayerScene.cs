// The multiplayer arena: the hero of the first player, built from the start trigger's inspector
// gear (the campaign's starting gladius, round shield and leather armour), walks in and the
// battle starts; no waves come. The hero has no gladiator data, so there is no portrait.
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace Host
{
    public static class MultiplayerScene
    {
        public static void Register()
        {
            Engine.RegisterScene("Arena multiplayer", Build);
        }

        public static void Build()
        {
            Managers.Ensure();
            PlayerProfile profile = VillageScene.LoadedProfile();
            profile.ActiveCampaign = null;
            ArenaScene.Objects(false);
            GameObject triggers = ArenaScene.Ground().TriggersRoot;

            PrefabDatabase database = VillageScene.Manager<GameDataManager>().PrefabDatabaseRef;
            MultiplayerWorldStartLocationTrigger start = Kit.Add<MultiplayerWorldStartLocationTrigger>("PlayerStart", triggers);
            start.transform.localPosition = new Vector3(-11, -1, 0);
            start.MoveToLocation = Kit.Add<DummyLocationTrigger>("PlayerWalksTo", triggers);
            start.MoveToLocation.transform.localPosition = new Vector3(-3, -1, 0);
            start.BaseHeroGladiatorAtlas = Kit.Tex("HeroAtlas");
            start.WeaponUsing = database.GetPrefab(131733357027471198).LoadComponentFromGameObject<EquipmentItemData>();
            start.ShieldUsing = database.GetPrefab(131733356995752264).LoadComponentFromGameObject<EquipmentItemData>();
            start.ArmorUsing = database.GetPrefab(131874508197317004).LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>();
        }
    }
}
