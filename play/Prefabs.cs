// The prefabs and assets that Unity would load from the project's Resources folder: built here with
// SceneBuilder (which infers the parts from each script's fields) and registered under their paths.
// Each prefab adds only what the builder cannot infer.
using UnityEngine;

namespace Play
{
    public static class Prefabs
    {
        public const string Panel = "GameController/Prefab/Panel/";

        public static void RegisterAll()
        {
            Fonts();
            EquipTips();
        }

        static void Fonts()
        {
            foreach (string name in new[] { "A750-14", "LiBaoMoney", "QiangHua", "ShouChong" })
                Resources.Register("GameController/Font/" + name, new UIFont { name = name });
        }

        static void EquipTips()
        {
            Resources.Register(Panel + "EquipTips", SceneBuilder.BuildPrefab(typeof(EquipTips), "EquipTips"));
        }
    }
}
