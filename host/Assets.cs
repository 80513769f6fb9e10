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

		// ---- Scene02 ----

		// A piece per colour id: its sprite, and above it a canvas with the health change it shows.
		for (int i = 0; i < 6; i++)
		{
			string name = "player_" + i;
			Engine.RegisterAsset(name, Engine.MakeAsset(() => {
				GameObject piece = new GameObject(name);
				piece.AddComponent<SpriteRenderer>();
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
	}
}
