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
		// Board tiles, one per colour id 0..5, showing their colour; the board adds their
		// TileObjectMethod and collider.
		Engine.RegisterSprites("tiles_161015", 6); // by colour id
		Sprite[] colours = Resources.LoadAll<Sprite>("tiles_161015");
		for (int i = 0; i < 6; i++)
		{
			string name = "tile_" + i;
			Sprite colour = colours[i];
			Engine.RegisterAsset(name, Engine.MakeAsset(() => {
				GameObject tile = new GameObject(name);
				tile.AddComponent<SpriteRenderer>().sprite = colour;
				tile.AddComponent<Animator>();
				return tile;
			}));
		}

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

		// ---- The setup preview: its play-turn slot ----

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

		// ---- Scene02 ----

		// A piece per colour id: its sprite, and above it a canvas with the health change it shows.
		Sprite[] pieces = Resources.LoadAll<Sprite>("players02_071015");
		for (int i = 0; i < 6; i++)
		{
			string name = "player_" + i;
			Sprite art = pieces[i];
			Engine.RegisterAsset(name, Engine.MakeAsset(() => {
				GameObject piece = new GameObject(name);
				piece.AddComponent<SpriteRenderer>().sprite = art;
				GamePlayer gp = piece.AddComponent<GamePlayer>();
				Transform canvas = Kit.Node("Canvas", piece.transform, typeof(Canvas)).transform;
				gp.cgScore = Kit.Add<CanvasGroup>("cgScore", canvas);
				gp.cgScore.alpha = 0f;
				gp.txtScore = Kit.Add<Text>("txtScore", gp.cgScore.transform);
				return piece;
			}));
		}

		// An entry of the HUD queue, found by PlayerQueue by its children's names.
		Engine.RegisterAsset("PlayerQueue", Engine.MakeAsset(() => {
			GameObject item = Kit.Node("PlayerQueue", null, typeof(CanvasGroup), typeof(PlayerQueue));
			Kit.Node("Highlight", item.transform, typeof(CanvasGroup), typeof(Toggle));
			Kit.Node("Active", item.transform, typeof(CanvasGroup), typeof(Toggle));
			Kit.Add<Text>("Text", Kit.Node("Name", item.transform).transform);
			Kit.Node("BtnImage", item.transform, typeof(Image), typeof(Button));
			return item;
		}));

		// A row of the ranking panel, found by WinnerItem by its children's names.
		Engine.RegisterAsset("ItemPlayerWinner", Engine.MakeAsset(() => {
			GameObject item = Kit.Node("ItemPlayerWinner", null, typeof(WinnerItem));
			Transform body = Kit.Node("ItemBody", item.transform).transform;
			Transform image = Kit.Node("PlayerImage", body, typeof(Image)).transform;
			Kit.Add<CanvasGroup>("AutoSign", image);
			Kit.Add<CanvasGroup>("FinishSign", image);
			Transform names = Kit.Node("NameBackg", body).transform;
			Kit.Add<Text>("TxtName", names);
			Kit.Add<Text>("TxtTileNo", names);
			Kit.Add<Text>("TxtNumber", Kit.Node("Number", item.transform, typeof(Image)).transform);
			return item;
		}));

		// Found again by its tag to be cleared when the celebration ends.
		Engine.RegisterAsset("Explosion", Engine.MakeAsset(() => {
			GameObject fire = new GameObject("Explosion");
			fire.AddComponent<SpriteRenderer>();
			fire.tag = "fireworks";
			return fire;
		}));
		Engine.RegisterAsset("Blop", Engine.MakeAsset(() => new GameObject("Blop")));

		RegisterBoardPanelItems();
	}

	// ---- the game-board panels ----

	/// <summary>
	/// A row of the board lists (ObjectGbItemController), and a slot of the build order holding its
	/// item (SlotsController, ObjectItemSlot, ObjectItemDragHandler).
	/// </summary>
	static void RegisterBoardPanelItems()
	{
		Engine.RegisterAsset("ItemGameBoard", Engine.MakeAsset(() => {
			GameObject row = Kit.Node("ItemGameBoard", null);
			ObjectGbItemController item = row.AddComponent<ObjectGbItemController>();
			item.button = Kit.Add<Button>("button", row.transform);
			item.togSelect = Kit.Add<Toggle>("togSelect", row.transform);
			item.itemName = Kit.Add<Text>("itemName", row.transform);
			item.colorBoxes = Kit.Node("colorBoxes", row.transform, typeof(CanvasGroup), typeof(OnOffItemContainer)).GetComponent<OnOffItemContainer>();
			// A box per colour id, shown when the board uses the colour; its text stands for the colour.
			for (int i = 0; i < 6; i++) Kit.Add<Text>("color" + i, item.colorBoxes.transform).text = i.ToString();
			item.txtDimension = Kit.Add<Text>("txtDimension", row.transform);
			item.highlight = Kit.Node("highlight", row.transform);
			return row;
		}));

		// The item must be the slot's first child.
		Engine.RegisterAsset("BuildOrderSlot", Engine.MakeAsset(() => {
			GameObject slot = Kit.Node("BuildOrderSlot", null, typeof(CanvasGroup), typeof(ObjectItemSlot));
			GameObject item = Kit.Node("Item", slot.transform, typeof(CanvasGroup), typeof(ObjectItemDragHandler));
			Kit.Add<Image>("Image", item.transform);
			Kit.Add<Text>("Text", item.transform);
			Kit.Add<Text>("SlotNumber", slot.transform);
			return slot;
		}));
	}
}
