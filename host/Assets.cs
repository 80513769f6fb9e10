using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The prefabs and the art that the scripts load by name from Resources. The art is blank: a sheet
/// gives as many frames as the scripts index.
/// </summary>
public static class Assets
{
	public static void Register()
	{
		// Board tiles, one per colour id 0..5; the board adds their TileObjectMethod and collider.
		for (int i = 0; i < 6; i++)
		{
			string name = "tile_" + i;
			Engine.RegisterAsset(name, Engine.MakeAsset(() => {
				GameObject tile = new GameObject(name);
				tile.AddComponent<SpriteRenderer>();
				tile.AddComponent<Animator>();
				return tile;
			}));
		}

		Engine.RegisterSprites("tiles_161015", 6); // by colour id
		Engine.RegisterSprites("ladders", 4); // straight and inclined, one and two rows
		Engine.RegisterSprites("snakes_new", 4);
		Engine.RegisterSprites("bonus&traps3", 4); // extra turn, move backward, swap, reward or punishment
		Engine.RegisterSprites("players02_071015", 6); // by colour id
		Engine.RegisterSprites("forward_dir", 1);
		Engine.RegisterSprites("startIcon2", 1);
		Engine.RegisterSprites("finishIcon2", 1);

		// ---- List rows of the players and punishments panels (PanelListItemController.itemPrefab) ----

		// A player row: ObjectPlayerItemController finds these parts by name in its Awake.
		Engine.RegisterAsset("PlayerItem", Engine.MakeAsset(() => {
			GameObject row = Kit.Node("PlayerItem", null, typeof(ObjectPlayerItemController));
			Transform body = Kit.Node("ItemBody", row.transform, typeof(Button)).transform;
			Kit.Add<Toggle>("TogSelection", body);
			Transform image = Kit.Node("PlayerImage", body, typeof(Image)).transform;
			Kit.Add<Text>("TxtBody", Kit.Node("BackgroundName", image).transform);
			Kit.Node("TogAuto", body, typeof(Toggle), typeof(CanvasGroup));
			return row;
		}));

		// A punishment row: the plain ObjectItemController, its parts set as the prefab would.
		Engine.RegisterAsset("RewOrPunItem", Engine.MakeAsset(() => {
			GameObject row = Kit.Node("RewOrPunItem", null, typeof(ObjectItemController));
			ObjectItemController item = row.GetComponent<ObjectItemController>();
			item.button = Kit.Add<Button>("ItemBody", row.transform);
			item.togSelect = Kit.Add<Toggle>("TogSelection", item.button.transform);
			item.itemName = Kit.Add<Text>("TxtBody", item.button.transform);
			return row;
		}));

		// ---- The setup preview: its play-turn slot and its row of the selected board ----

		// A play-turn slot: the slot takes the drop, its Item is dragged; Auto marks a computer player.
		Engine.RegisterAsset("PlayerTurnSlot", Engine.MakeAsset(() => {
			GameObject slot = Kit.Node("PlayerTurnSlot", null, typeof(ObjectItemSlot));
			Kit.Add<Text>("SlotNumber", slot.transform);
			GameObject item = Kit.Node("Item", slot.transform, typeof(CanvasGroup), typeof(ObjectItemDragHandler));
			Kit.Add<Image>("Image", item.transform);
			Kit.Add<Text>("Text", item.transform);
			CanvasGroup auto = Kit.Add<CanvasGroup>("Auto", item.transform);
			Kit.Add<Text>("Text", auto.transform).text = "auto";
			return slot;
		}));

		// The preview's row of the selected board: its name; its toggle and mark are switched off there.
		Engine.RegisterAsset("PreviewGbItem", Engine.MakeAsset(() => {
			ObjectGbItemController row = Kit.Node("PreviewGbItem", null, typeof(ObjectGbItemController)).GetComponent<ObjectGbItemController>();
			row.button = Kit.Add<Button>("button", row.transform);
			row.togSelect = Kit.Add<Toggle>("togSelect", row.transform);
			row.itemName = Kit.Add<Text>("itemName", row.transform);
			row.highlight = Kit.Node("highlight", row.transform);
			return row.gameObject;
		}));
	}
}
