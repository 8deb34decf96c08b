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
            CreateCharacter();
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

        // The job buttons and the halos start with the male warrior chosen; the gender panels, the dice, the
        // create button and the failure tip's close button send their messages to the panel.
        static void CreateCharacter()
        {
            GameObject prefab = SceneBuilder.BuildPrefab(typeof(CreateCharacter), "CreateCharacter");
            CreateCharacter panel = prefab.GetComponent<CreateCharacter>();
            SceneBuilder.Fill(panel, "mSelectJob", 3);
            SceneBuilder.Fill(panel, "mSelectSex", 2);
            SceneBuilder.Fill(panel, "mHalos", 2);
            SceneBuilder.Fill(panel, "mWingSpList", 4);
            string[] jobs = { "zhanshi", "fashi_1", "daoshi_1" };
            string[] jobFunctions = { "SelectJobZhanshi", "SelectJobFashi", "SelectJobDaoshi" };
            for (int i = 0; i < 3; i++)
            {
                panel.mSelectJob[i].spriteName = jobs[i];
                Button(panel.mSelectJob[i].gameObject, prefab, jobFunctions[i]);
            }
            panel.mHalos[1].SetActive(false);
            Button(panel.mNanPanel, prefab, "SelectSexNan");
            Button(panel.mNvPanel, prefab, "SelectSexNv");
            Button(Child(prefab, "Dice"), prefab, "SetRandomName");
            Button(Child(prefab, "Create"), prefab, "GotoCreateCharacter");
            panel.mTipsTextLab.transform.parent = panel.mFailCreateTips.transform;
            Button(Child(panel.mFailCreateTips, "Close"), prefab, "QuitNameExist");
            panel.mFailCreateTips.SetActive(false);
            Resources.Register(Panel + "CreateCharacter", prefab);
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        // An NGUI button that sends function to target when clicked.
        static void Button(GameObject go, GameObject target, string function)
        {
            UIButtonMessage button = go.AddComponent<UIButtonMessage>();
            button.target = target;
            button.functionName = function;
        }
    }
}
