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
            TitlePanel();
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
    
        // The titles: rows in a clipped, draggable list whose scroll bar the arrows follow, three worn-title
        // slots, the spinner, and the buttons of the all-bonuses panel.
        static void TitlePanel()
        {
            TitleItem row = SceneBuilder.BuildPrefab<TitleItem>("TitleItem");
            row.gameObject.AddComponent<UIButtonMessage>().functionName = "OnItemClick";
            row.gameObject.AddComponent<UIDragPanelContents>();
            new GameObject("Bg").AddComponent<UISprite>().transform.parent = row.transform;
            row.transform.Find("Bg").localScale = new Vector3(300, 60, 1);

            TitlePanel panel = SceneBuilder.BuildPrefab<TitlePanel>("TitlePanel");
            Object.DestroyImmediate(panel.itemPrefab.gameObject);
            panel.itemPrefab = row;
            SceneBuilder.Fill(panel, "usedTitleList", 3);
            panel.itemGrid.arrangement = UIGrid.Arrangement.Vertical;
            panel.itemGrid.cellHeight = 60;
            UIDraggablePanel list = new GameObject("ItemPanel").AddComponent<UIDraggablePanel>();
            list.transform.parent = panel.transform;
            list.gameObject.AddComponent<UIPanel>().clipRange = new Vector4(0, -70, 300, 200);
            list.scale = new Vector3(0, 1, 0);
            list.verticalScrollBar = panel.itemScrollBar;
            panel.itemGrid.transform.parent = list.transform;
            panel.objLoading.AddComponent<AFLoading>();
            panel.objLoading.SetActive(false);
            Button(panel.transform, "BtnAllAttribute", panel.gameObject, "OnShowAllAttribute");
            Button(panel.attributePanel.transform, "BtnClose", panel.gameObject, "OnHideAllAttribute");
            panel.attributePanel.SetActive(false);
            Resources.Register(Panel + "TitlePanel", panel.gameObject);
        }

        static void Button(Transform parent, string name, GameObject target, string function)
        {
            UIButtonMessage button = new GameObject(name).AddComponent<UIButtonMessage>();
            button.transform.parent = parent;
            button.target = target;
            button.functionName = function;
        }
    }
}
